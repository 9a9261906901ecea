// Stand-in for OSC simpl (OSC library): OscOut, a UDP sender of OSC messages to one address and port.
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class OscOut : MonoBehaviour
{
    Action<OscMessage> anyMessage;
    Socket socket;
    IPEndPoint target;

    public string remoteIpAddress { get; private set; }

    public bool Open(int port, string remoteIpAddress = "")
    {
        Close();
        if (string.IsNullOrEmpty(remoteIpAddress)) remoteIpAddress = OscIn.localIpAddress;
        if (!IPAddress.TryParse(remoteIpAddress, out var ip))
        {
            Debug.LogError($"OscOut failed to open: '{remoteIpAddress}' is not an IP address.");
            return false;
        }
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp) { EnableBroadcast = true };
        target = new IPEndPoint(ip, port);
        this.remoteIpAddress = remoteIpAddress;
        return true;
    }

    public void Close()
    {
        socket?.Dispose();
        socket = null;
    }

    public void MapAnyMessage(Action<OscMessage> handler) => anyMessage += handler;

    public bool Send(OscMessage message)
    {
        if (socket == null)
        {
            Debug.LogWarning($"OscOut is not open; {message.address} was not sent.");
            return false;
        }
        try { socket.SendTo(message.ToBytes(), target); }
        catch (Exception e)
        {
            Debug.LogWarning($"OscOut failed to send {message.address} to {target}: {e.Message}");
            return false;
        }
        anyMessage?.Invoke(message);
        return true;
    }

    void OnDestroy() => Close();
}
