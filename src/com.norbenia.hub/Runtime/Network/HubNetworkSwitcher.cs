/*
 * Switches the hub between an OSC and a Protobuf transport, each made of a receiver, a sender and
 * a GameObject. A switch closes the current pair's ports, deactivates the old object, activates
 * the new one, and opens its receiver on the local address and its sender on the target address.
 * Awake builds the protocol dropdown from the enum, finds the local IP, wires the dropdown and
 * applies the start protocol. The port field, indicator flashes and client registration then act
 * on whichever pair is current.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using LanleVik.Utilities;
using LanleVik.Profiles;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace LanleVik.Network
{
    public class HubNetworkSwitcher : NetworkSwitcher
    {
        /// <summary>
        /// When true, Awake hides the dropdown only after configuring it, so the start protocol is
        /// still applied.
        /// </summary>
        [SerializeField] bool HideProtocolPicker=false;
        [SerializeField] NetworkProtocol networkProtocolOnStart;
        [SerializeField] GameObject hubOSCNetworkObject;
        [SerializeField] GameObject hubUDPTCPNetworkObject;        
        [SerializeField] HubUDPTCPReceiver hubUDPTCPReceiver;
        [SerializeField] HubUDPTCPSender hubUDPTCPSender;
        [SerializeField] HubOSCReceiver hubOSCReceiver;
        [SerializeField] HubOSCSender hubOSCSender;
        [SerializeField] InputField localPortInputField;
        [SerializeField] InputField LocalIPaddressInputField;
        public HubDawProfileManager hubDawProfileMananger;
        [SerializeField] TMP_Dropdown networkProtocolPicker;
        [SerializeField] DevicePingListener devicePingListener;   
        /// <summary>
        /// Point at whichever pair was switched on last. ChangeListeningPort and the client
        /// registration methods act through them.
        /// </summary>
        [SerializeField] HubNetworkReceiver currentHubNetworkReceiver=null;
        [SerializeField] HubNetworkSender currentHubNetworkSender=null;        
        [SerializeField] NetworkProtocol currentNetworkProtocol;
        [SerializeField] string localIpProbeAddress = "8.8.8.8";

        void Awake()
        {
            FillInProtocolDropDown();
            SetLocalIpAndPort();
            LocalIPaddressInputField.text=localIP;
            currentNetworkProtocol=networkProtocolOnStart;
            // The value is set before the listener is attached, so this assignment does not
            // trigger a protocol change; the explicit call two lines down applies it. On first run
            // the current pair is null, so the early return in ChangeNetworkProtocol is skipped
            // even though the protocol already matches.
            networkProtocolPicker.value=(int)currentNetworkProtocol;
            networkProtocolPicker.onValueChanged.AddListener(delegate { ChangeNetworkProtocol(networkProtocolPicker);});
            ChangeNetworkProtocol(currentNetworkProtocol);

            if(HideProtocolPicker)
            {
                networkProtocolPicker.gameObject.SetActive(false);
            }
        }

        public void ChangeNetworkProtocol(TMP_Dropdown dropdown)
        {
            // Casts the option index straight to the enum. This matches because
            // FillInProtocolDropDown adds one option per value in Enum.GetValues order, provided
            // the values run 0, 1, 2 and so on.
            NetworkProtocol choosenNetworkProtocol = (NetworkProtocol)dropdown.value;
            ChangeNetworkProtocol(choosenNetworkProtocol);
        }

        public void ChangeNetworkProtocol(NetworkProtocol choosenNetworkProtocol)
        {
            // Reselecting the protocol already in use keeps the open ports; every other case
            // closes the current pair first.
            if(currentHubNetworkReceiver!= null && currentHubNetworkSender!=null && currentNetworkProtocol==choosenNetworkProtocol)
            {
                return;//No need to do anything 
            }
            TurnOffExistingConnection();
            switch (choosenNetworkProtocol)
            {
                case NetworkProtocol.OSC:
                    hubOSCNetworkObject.SetActive(true);
                    TurnOnOSCProtocol();
                    break;
                case NetworkProtocol.Protobuf:
                    hubUDPTCPNetworkObject.SetActive(true);
                    TurnOnProtobufProtocol();
                    break;
                // An unlisted value leaves nothing enabled or connected, yet
                // currentNetworkProtocol still records it below.
                default:
                    break;
            }
            currentNetworkProtocol=choosenNetworkProtocol;
        }
        
        void TurnOffExistingConnection()
        {
            if(currentHubNetworkReceiver!= null)
            {
                currentHubNetworkReceiver.ClosePort();
            }                        
            if(currentHubNetworkReceiver!= null)
            {
                currentHubNetworkSender.ClosePort();
            }

            // Deactivates the object of the protocol being left, before the caller activates the
            // new one.
            switch (currentNetworkProtocol)
            {
                case NetworkProtocol.OSC:
                    hubOSCNetworkObject.SetActive(false);
                    break;
                case NetworkProtocol.Protobuf:
                    hubUDPTCPNetworkObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }

        void TurnOnOSCProtocol()
        {
            currentHubNetworkReceiver = hubOSCReceiver;
            currentHubNetworkSender = hubOSCSender;
            Connect();
        }

        void TurnOnProtobufProtocol()
        {
            currentHubNetworkReceiver = hubUDPTCPReceiver;
            currentHubNetworkSender = hubUDPTCPSender;
            Connect();
        }

        void Connect()
        {
            // The receiver listens on the local port and IP set in SetLocalIpAndPort; the sender
            // targets targetPort and targetIp from the base class.
            currentHubNetworkReceiver.OpenPort(localPort,localIP);
            currentHubNetworkSender.OpenPort(targetPort,targetIp);
        }        

        private void FillInProtocolDropDown()
        {
            networkProtocolPicker.options.Clear();
            var methods = new List<string>();         
            foreach (NetworkProtocol protocol in Enum.GetValues(typeof(NetworkProtocol)))
            {
                methods.Add(protocol.ToDescription());
            }
            networkProtocolPicker.AddOptions(methods);
        }

        private string GetLocalIP()
        {            
            try
            {
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, 0))
                {
                // connect to a known IP so that local endpoint of the socket is bound
                // this IP can be anything external, but probably something close to what your device connects to
                // if using public IP or connecting to a 3rd party host IP, you may want to consider security implications
                socket.Connect(localIpProbeAddress, 65530);
                // Connecting a UDP socket sends no packet; it only makes the system choose the
                // outgoing interface, whose address LocalEndPoint then reports.
                IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint;
                localIP = endPoint.Address.ToString();
                }
            }
            catch
            {
                // Any failure, such as having no route, falls back to loopback so the input field
                // and OpenPort still get an address.
                localIP="127.0.0.1";
            }
            return localIP;
        }

        public bool IsDawReadyToReceiveCommand()
        {
            return hubDawProfileMananger.IsDawControllerConnected();
        }

        void SetLocalIpAndPort()
        {
            localPort=DefaultSettings.defaultHubOscPort;
            localPortInputField.text=localPort.ToString();
            localIP=GetLocalIP();
            LocalIPaddressInputField.text=localIP;
        }

        public void ChangeListeningPort()
        {
            // Non-numeric text is ignored and the old port is kept. A current receiver must
            // already exist, so a protocol has to have been switched on first.
            if (!System.Int32.TryParse(localPortInputField.text, out int port))
                return;
            this.localPort = port;
            currentHubNetworkReceiver.OpenPort(localPort,localIP);        
        }        

        public void FlashReceiverMessageIndicator(string senderIp)
        {
            devicePingListener.FlashInboundMessageIndicator(senderIp);
        }

        public void FlashSenderMessageIndicator(string targetIp)
        {
            devicePingListener.FlashOutboundMessageIndicator(targetIp);
        }

        public void RegisterNewClientDevice(int port, string ip)
        {
            // New client devices are registered with the sender of the protocol currently active.
            currentHubNetworkSender.CreateNewDevice(port,ip);
        }

        public void UnRegisterClientDevice(string ip)
        {
            currentHubNetworkSender.DestroyClientDeviceSocket(ip);
        }
    }
}
