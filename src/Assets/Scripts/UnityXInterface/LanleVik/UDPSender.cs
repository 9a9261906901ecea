/*
 * Sends each serialized LanleVikMessage as a single UDP datagram to the endpoint set by OpenPort.
 * NetworkStatus gates sending, so messages go out only between OpenPort and Close.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace BraraRio
{
    public class UDPSender : NetworkNode
    {
        string receiverIP;
        int receiverPort;
        IPEndPoint remoteEndPoint;
        UdpClient client;
        
        // Call this to open the send port
        public void OpenPort(int port, string ip) 
        {
            receiverPort = port;
            receiverIP = ip;
            // IPAddress.Parse throws FormatException on bad text, which leaves the status
            // unchanged even though receiverIP and receiverPort already hold the new values.
            remoteEndPoint = new IPEndPoint(IPAddress.Parse(receiverIP), receiverPort);
            // Left unbound; each Send names the endpoint, so no Connect is needed.
            client = new UdpClient();
            
            NetworkStatus = NetworkNodeStatus.Connected;
        }

        // Stops and closes the client
        public void Close()
        { 
            try
            {
                client.Close();
            }
            catch (Exception e)
            {
                Debug.LogError(this.name + " " + NetworkNodeType() + " experienced error when closing connection " + e);
            }
            
            NetworkStatus = NetworkNodeStatus.Closed;
        }
        
        public override string NetworkNodeType()
        {
            return "UDPSender";
        }
        
        public bool SendLanleVikMessage(LanleVikMessage message)
        {
            if (NetworkStatus != NetworkNodeStatus.Connected)
                return false;

            byte[] byte_message = message.Serialize();
            // One message per datagram: a message larger than a UDP datagram can carry makes Send
            // throw, and this method does not catch it.
            client.Send(byte_message, byte_message.Length, remoteEndPoint);
            return true;
        }
    }
}
