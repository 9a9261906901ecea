/*
 * Listens for TCP clients with SimpleTcpServer, splits each client's byte stream on a one-byte
 * delimiter and answers PING frames with PONG. Every other frame is deserialized into a
 * LanleVikMessage and passed to messageHandler. Because a message's own bytes can contain the
 * delimiter, a frame that fails to deserialize is parked for its client and joined to the next
 * frame from that client.
 */
using UnityEngine;
using SimpleTCP;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace BraraRio
{
    public class TCPReceiver : NetworkNode
    {
        public delegate void MessageReceived(LanleVikMessage message);
        
        public MessageReceived messageHandler;
        
        SimpleTcpServer server;
        /// <summary>
        /// Frames are separated by this single byte in both directions, and the PONG reply appends
        /// it too so the connecting client can split off the reply.
        /// </summary>
        readonly byte[] TCPDelimiter = new byte[]{127};
        /// <summary>
        /// Keyed by client connection so that partial frames from two clients never mix; the
        /// concurrent dictionary stays usable if callbacks for different clients arrive on
        /// different threads.
        /// </summary>
        readonly ConcurrentDictionary<TcpClient, byte[]> partialMessages = new ConcurrentDictionary<TcpClient, byte[]>();
        int receivingPort;
        IPAddress localIp;
        
        // Call this to open the listening port
        //
        public void OpenPort(int port, string ip)
        {
            // Reopening stops the current server before a new one is created.
            if (server != null)
            {
                Close();
            }

            receivingPort = port;
            IPAddress.TryParse(ip,out localIp);
            // TryParse leaves localIp null on failure, so an unparseable ip is logged and the
            // method returns without starting a new server.
            if (localIp == null)
            {
                Debug.LogError("Local Address is invalid");
                return;
            }
            
            server = new SimpleTcpServer();
            server.Delimiter = TCPDelimiter[0];
            server.Start(localIp, port);
            server.DelimiterDataReceived += (sender, msg) =>
            {
                if (msg.MessageString.Length >= 4 && msg.MessageString.Substring(0,4) == "PING")
                {
                    // Listener sent a PING for connection establishment.  Echo a PONG and return
                    //
                    msg.Reply("PONG" + (char)TCPDelimiter[0]);
                    return;
                }
                
                // A message's own bytes may equal the delimiter: a part that doesn't deserialize waits for the rest
                //
                byte[] data = msg.Data;
                byte[] head;
                if (partialMessages.TryRemove(msg.TcpClient, out head))
                {
                    // Example: a message whose bytes are A,127,B arrives as frames A and B; A
                    // fails to deserialize and is parked, then B is joined into A+127+B, which
                    // deserializes. Frames keep joining until one parse succeeds.
                    data = head.Concat(TCPDelimiter).Concat(data).ToArray();
                }
                
                LanleVikMessage lanleVikMessage;
                try
                {
                    lanleVikMessage = LanleVikMessage.Deserialize(data);
                }
                catch (Exception)
                {
                    partialMessages[msg.TcpClient] = data;
                    return;
                }
                // Reached only after Deserialize returned; a null handler or a null message is
                // logged rather than thrown.
                if (messageHandler != null & lanleVikMessage != null)
                {
                    messageHandler(lanleVikMessage);
                }
                else
                {
                    Debug.LogError(this.name + " " + NetworkNodeType() + " message handler not set or unable to create LanleVikMessage from TCP input: " + msg.MessageString);
                }
            };
            
            Debug.Log(this.name + " " + NetworkNodeType() + " listening on port " + port);
            
            NetworkStatus = NetworkNodeStatus.Connected;
        }
        
	    // Stops and closes listening server
        //
        public void Close()
        {
            if (server != null)
            {
                server.Stop();
                NetworkStatus = NetworkNodeStatus.Closed;
            }
        }
        
        public override string NetworkNodeType()
        {
	        return "TCPReceiver";
        }
    }

} //namespace
