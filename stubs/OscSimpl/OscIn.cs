// Stand-in for OSC simpl (OSC library): OscIn, a UDP receiver that hands messages to its handlers in Update on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class OscIn : MonoBehaviour
{
    public static string localIpAddress => "127.0.0.1";

    readonly ConcurrentQueue<OscMessage> received = new ConcurrentQueue<OscMessage>();
    Action<OscMessage> anyMessage;
    Socket socket;

    int port;

    public bool Open(int port, string multicastAddress = "")
    {
        Close();
        var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        try
        {
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            s.Bind(new IPEndPoint(IPAddress.Any, port));
            if (!string.IsNullOrEmpty(multicastAddress))
                s.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse(multicastAddress)));
        }
        catch (Exception e)
        {
            s.Dispose();
            Debug.LogError($"OscIn failed to open port {port}: {e.Message}");
            return false;
        }
        socket = s;
        this.port = port;
        new Thread(() => Receive(s)) { IsBackground = true, Name = "OscIn " + port }.Start();
        return true;
    }

    public void Close()
    {
        socket?.Dispose();
        socket = null;
        received.Clear();
    }

    public void MapAnyMessage(Action<OscMessage> handler) => anyMessage += handler;

    void Receive(Socket s)
    {
        var buffer = new byte[65536];
        var messages = new List<OscMessage>();
        while (true)
        {
            int n;
            try { n = s.Receive(buffer); }
            catch (Exception) { return; } // closed
            try { OscMessage.Parse(buffer, 0, n, messages); }
            catch (Exception e) { Debug.LogWarning($"OscIn on port {port} dropped a malformed packet of {n} bytes: {e.Message}"); }
            if (socket != s) return;
            foreach (var m in messages) received.Enqueue(m);
            messages.Clear();
        }
    }

    void Update()
    {
        while (received.TryDequeue(out var m)) anyMessage?.Invoke(m);
    }

    void OnDestroy() => Close();
}
