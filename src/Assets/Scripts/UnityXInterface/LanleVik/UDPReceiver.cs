/*
 * Receives UDP datagrams on a background thread and routes each one by its first byte. One marker
 * value starts a custom binary layout that is rebuilt as an OscMessage for messageHandler; any
 * other value is treated as a serialized LanleVikMessage for lanleVikMessageHandler. OpenPort
 * hands restart work to a short-lived thread that closes the old socket and joins the old receive
 * thread, so the caller never blocks. Close and ReceiveData share isActive and client: clearing
 * the flag and closing the socket breaks the blocking Receive so the loop can end.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using UnityEngine;

namespace BraraRio
{
    public class UDPReceiver : NetworkNode
    {
        public delegate void MessageReceived(OscMessage message);
        public delegate void LanleVikMessageReceived(LanleVikMessage message);
        /// <summary>
        /// Inserted between slashes at the start of every OSC address built from the binary layout,
        /// so the empty default yields addresses like "//3/10".
        /// </summary>
        public string oscAddressNamespace = "";
        public MessageReceived messageHandler;
        public LanleVikMessageReceived lanleVikMessageHandler;
        
        Thread receiveThread;
        UdpClient client;
        int receivingPort;
        /// <summary>
        /// Written by OpenPort and Close on other threads and read by the loop in ReceiveData;
        /// false ends the loop once the current Receive returns or throws.
        /// </summary>
        bool isActive;

        // Call this to open the listening port
        //
        public void OpenPort(int port)
        {
            // Avoid repeated calls
            //
            if (port == receivingPort && client != null && client.Client != null && client.Client.IsBound)
            {
                // Compares against the port of the last open, so the same port with a bound socket
                // skips the rebind, while a different port or an unbound socket goes on to
                // restart.
                Debug.Log("Aborting OpenPort because " + this.name + " " + NetworkNodeType() + " already bound to port " + port);
                NetworkStatus = NetworkNodeStatus.Connected;
                return;
            }
            
            // Runs on its own thread because the Join below waits for the old receive loop, which
            // would otherwise stall the caller.
            new System.Threading.Thread(() =>
            {
                receivingPort = port;
                
                if (receiveThread != null)
                {
                    // Closing the socket makes the blocked Receive throw; the loop then sees
                    // isActive false and exits, which lets Join return.
                    Close();    // Ends a Receive that is waiting for a datagram and frees the old port
                    Debug.Log(this.name + " " + NetworkNodeType() + " waiting for current receiveThread to finish");
                    receiveThread.Join();       // Block current thread until ReceiveData self-terminates
                    Debug.Log(this.name + " " + NetworkNodeType() + " finished joining with receiveThread");
                }
                
                // Create a new ReceiveThread
                //
                isActive = true;
                receiveThread = new Thread(new ThreadStart(ReceiveData));
                // A background thread does not keep the process alive if Close is never called.
                receiveThread.IsBackground = true;
                receiveThread.Start();
            }).Start();
        }
        
        // Stops and closes listening port
        //
        public void Close()
        {
            isActive = false;
            
            try
            {
                // Throws NullReferenceException when no receive thread has created a client yet;
                // the catch logs it and the status still becomes Closed.
                client.Close();
            }
            catch (Exception e)
            {
                Debug.Log(this.name + " " + NetworkNodeType() + " caught exception when closing: " + e);
            }
            
            
            NetworkStatus = NetworkNodeStatus.Closed;
        }
        
        public override string NetworkNodeType()
        {
            return "UDPReceiver";
        }
        
        // Handles incoming datagrams
        //
        void ReceiveData()
        {
            // The port is bound here on the receive thread and outside the try below, so a bind
            // failure such as a port already in use is not handled by the loop's catch.
            client = new UdpClient(receivingPort);

            Debug.Log(this.name + " " + NetworkNodeType() + " listening on port: " + receivingPort);

            NetworkStatus = NetworkNodeStatus.Connected;
            
            while (isActive == true)
            {
                try
                {
                    // Blocks until a datagram is recieved
                    //
                    IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);
                    // Errors, including a closed socket or a malformed datagram, are logged, and
                    // the loop goes on while isActive stays true.
                    byte[] data = client.Receive(ref anyIP);
                    
                    HandleReceivedData(data);
                } 
                catch (Exception e)
                {
                    Debug.Log(this.name + " " + NetworkNodeType() + " experienced error: " + e);
                }
            }
            client.Close();
        }

        // Converts data to an OscMessage that can invoke event handlers
        //
        void HandleReceivedData(byte[] data)
        {
            // Create a new OSCMessage to fire the messageHandlers with
            //
			int i = 0;
			
            // Any first byte other than 55 sends the whole datagram, that byte included, to
            // LanleVikMessage.Deserialize; an empty datagram throws IndexOutOfRangeException here,
            // which ReceiveData logs.
            if (data[i] != 55)
            {
                // not a LanleVikPacket so parse it as a LanleVikMessage
                //
                    try
                    {
                        LanleVikMessage lanleVikMessage = LanleVikMessage.Deserialize(data);
                        if (lanleVikMessageHandler != null)
                        {
                            lanleVikMessageHandler(lanleVikMessage);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Log(this.name + " " + NetworkNodeType() + " unable to parse message: " + e);
                    }
                    return;
            }

            // Layout after the marker, in BitConverter's native byte order: UInt16 client ID at
            // offset 1, UInt16 message constant at 3 and UInt16 parameter count at 5, then, for
            // each parameter, a UInt16 type ID followed by its value.
            i++; // start message
            
            // Header
            //


            UInt16 lanleVikClientID = System.BitConverter.ToUInt16(data, i);
            i += sizeof(UInt16);
        
            UInt16 messageConstant = System.BitConverter.ToUInt16(data, i);
            i += sizeof(UInt16);

            // Example: namespace "fx", client ID 3 and constant 10 give the address "/fx/3/10".
            OscMessage lanleVikOscMessage = new OscMessage("/"
                + oscAddressNamespace + "/" + lanleVikClientID.ToString() + "/" + messageConstant.ToString());

            // Header ends here.
            //

            // Annotations
            //
            UInt16 numberOfParameters = System.BitConverter.ToUInt16(data, i);
            i += sizeof(UInt16);
            for (int p = 0; p < numberOfParameters; p++)
            {
                UInt16 parameterTypeID = System.BitConverter.ToUInt16(data, i);
                i += sizeof(UInt16);

                // Now look at parameterTypeID and make it the propper object value in the message
                //
                switch (parameterTypeID)
                {
                    // Bytes read per type ID: 1 takes 1, 2 takes 8, 3 takes 4, 4 takes 4, and 5
                    // takes a UInt16 length plus that many UTF-8 bytes. An ID outside 1 to 5 adds
                    // no value and moves past the ID only.
                    case 1:
                        bool booleanValue = System.BitConverter.ToBoolean(data, i);
                        i += sizeof(bool);
                        lanleVikOscMessage.Add (booleanValue);
                        break;
                        
                    case 2:
                        double doubleValue = System.BitConverter.ToDouble(data, i);
                        i += sizeof(Double);
                        lanleVikOscMessage.Add (doubleValue);
                        break;
                        
                    case 3:
                        float floatValue = System.BitConverter.ToSingle(data, i);
                        i += sizeof(float);
                        lanleVikOscMessage.Add (floatValue);
                        break;
                        
                    case 4:
                        int intValue = System.BitConverter.ToInt32(data, i);
                        i += sizeof(int);
                        lanleVikOscMessage.Add (intValue);
                        break;
                        
                    case 5:
                        // Example: length 5 followed by five bytes adds a 5-character ASCII string
                        // and moves i forward 7 in total, counting from the length field.
                        UInt16 lenString = System.BitConverter.ToUInt16(data, i);
                        i += sizeof(UInt16);
                        string stringValue = System.Text.Encoding.UTF8.GetString(data, i, lenString);
                        i += lenString;
                        lanleVikOscMessage.Add (stringValue);
                        break;
                }
            }
            
            // A datagram whose bytes run out before the declared parameters end throws from
            // BitConverter or GetString before this point, so no partial message is delivered.
            if (messageHandler != null)
            {
            	messageHandler(lanleVikOscMessage);
            }
            
        }
    }
}
