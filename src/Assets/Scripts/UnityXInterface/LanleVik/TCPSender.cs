using UnityEngine;
using System;
using SimpleTCP;
using System.Threading;

namespace BraraRio
{
    /// <summary>
    /// Keeps one connection to a receiver that answers PING with PONG. Failed connects are retried
    /// once a second while the sender is active.
    /// </summary>
    public class TCPSender : NetworkNode 
    {
        SimpleTcpClient client;
        Thread tcpConnectThread;
        readonly byte[] TCPDelimiter = new byte[]{127};
        bool isActive;
        string receiverIP;
        int receiverPort;
        
        // Call this to open the TCP send port
        //
        public void OpenPort(int port, string ip)
        {
            // This runs on its own thread because the Join below blocks until the old loop notices
            // isActive is false. That can take up to a PING timeout, a sleep or a connect attempt.
            new System.Threading.Thread(() =>
            {
                this.receiverPort = port;
                this.receiverIP = ip;
             
                if (tcpConnectThread != null)
                {
                    // Cancel an existing TCP Connect thread prior to restarting
                    //
                    isActive = false;
                    tcpConnectThread.Join();
                }
                
                // Create a new TCP Connect thread.
                //
                isActive = true;
                tcpConnectThread = new Thread(new ThreadStart(ConnectTCP));
                tcpConnectThread.Start();
                
            }).Start();
        }

	    // Stops and closes the connection
        //
        public void Close()
        {
            Debug.Log("**** Closing connection in "+ this.name + " " + NetworkNodeType());
            isActive = false;
            NetworkStatus = NetworkNodeStatus.Closed;
            
            if (client != null)
            {
                client.Disconnect();
                client.Dispose();

                client = null;
            }
        }

        public override string NetworkNodeType()
        {
	        return "TCPSender";
        }
        
        void ConnectTCP()
        {
            while (true)
            {
                if (isActive == false)
                {
                    NetworkStatus = NetworkNodeStatus.Closed;
                    return;
                }
                
                if (Thread.CurrentThread.ManagedThreadId != tcpConnectThread.ManagedThreadId)
                {
                    // Account for situation when ThreadA net's host cancels (goes PINGing) and immediately reopens so ThreadB starts up.  ThreadA may come round to connect again
                    // but was canceled.  Check to see if we're on ThreadB and if so ignore.
                    //
                    NetworkStatus = NetworkNodeStatus.Closed;
                    return;
                }
                
                // We have a thread to attempt our connection...
                try
                {
                    // Any previous client is thrown away, so each attempt starts on a fresh
                    // socket.
                    if (client != null)
                    {
                        client.Disconnect();
                        client.Dispose();
        
                        client = null;
                    }
                    
                    client = new SimpleTcpClient();
                    // This must be the same delimiter byte the receiver splits on.
                    client.Delimiter = TCPDelimiter[0];
                    
                    client.Connect(receiverIP, receiverPort);

                    NetworkStatus = NetworkNodeStatus.Connected;
                    // PingTCPServer returns true when the connection should be reopened. On false
                    // the loop ends and no further reconnect is tried.
                    if (PingTCPServer() == false)
                    {
                        return;
                    }
                }    
                catch (Exception e)
                {
                    // Error caught while trying to connect.  Take a little breather and then, while still active and
                    // still on the same thread from whence we started, try again.
                    //
                    NetworkStatus = NetworkNodeStatus.Closed;
                    // Waits one second between failed connection attempts.
                    Thread.Sleep(1000);
                }
            }
        }
        
        // Tests the connection with a PING message every 1.5 seconds while it answers.  Returns true when a test
        // fails and the connection is to be reopened.
        //
        bool PingTCPServer()
        {
            while (true)
            {
                if (isActive == false | client == null)
                {
                    NetworkStatus = NetworkNodeStatus.Closed;
                    return false;
                }

                // Test the connectin with a PING message
                //
                try
                {
                    // A PING reply is awaited for up to 3 seconds. A null reply counts the same as
                    // a reply that does not start with PONG.
                    var response = client.WriteLineAndGetReply("PING", TimeSpan.FromSeconds(3));
                    if (response != null && response.MessageString.Length >= 4 && response.MessageString.Substring(0,4) == "PONG")
                    {
                        // Successful connection test
                        //
                        NetworkStatus = NetworkNodeStatus.Connected;
                        
                        // Keep the connection test going
                        //
                        Thread.Sleep(1500);
                    }
                    else
                    {
                        // Unsuccessful test, reopen connection
                        //
                        NetworkStatus = NetworkNodeStatus.Closed;
                        return true;
                    }
                }
                catch (Exception e)
                {
                    NetworkStatus = NetworkNodeStatus.Closed;
                    return false;
                }
            }
        }
        
        public bool SendLanleVikTCPMessage(LanleVikMessage message)
        {
            if (message == null)
                return false;
        
            // Returns false instead of throwing when there is no live connection, so the caller
            // decides whether to drop the message.
            if (client == null || client.TcpClient == null || client.TcpClient.Connected == false)
            {
                return false;
            }
            
            byte[] s = message.Serialize();
            // The payload and the delimiter go out as two writes. The receiver copes with a
            // payload that itself contains the delimiter byte.
            client.Write(s);
            client.Write(TCPDelimiter);
            return true;
        }
    }

} //namespace
