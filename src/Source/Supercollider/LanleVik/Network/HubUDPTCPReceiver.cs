/*
 * Receives LanleVik messages on a TCP port and a UDP port and routes them during Unity's Update.
 * OpenPort builds both receivers. Their handlers only append each message to a list for that
 * protocol, and their connection status changes are logged. Update then empties both lists,
 * passing each message through ParseInboundMessage to the inherited RouteActions. ClosePort shuts
 * both receivers down and drops them.
 */
using System.Collections.Generic;
using System.Text;
using BraraRio;
using UnityEngine;

namespace LanleVik.Network
{
    public class HubUDPTCPReceiver : HubNetworkReceiver
    {

        /// <summary>
        /// Messages from the TCP receiver wait here in arrival order until Update drains them; the
        /// UDP list below works the same way.
        /// </summary>
        private List<LanleVikMessage> tcpLanleVikMessageQueue = new List<LanleVikMessage>();
        private List<LanleVikMessage> udpLanleVikMessageQueue = new List<LanleVikMessage>();
        private TCPReceiver tcpReceiver;
        private UDPReceiver udpReceiver;
        private StringBuilder stringBuilder = new StringBuilder();
        

        protected override void Awake()
        {
            base.Awake();
        }

        void Update()
        {
            // The TCP list is drained fully before the UDP list, so in a frame every queued TCP
            // message is routed ahead of any UDP one; removing index 0 after parsing keeps arrival
            // order.
            while(tcpLanleVikMessageQueue.Count>0)
            {
                ParseInboundMessage(tcpLanleVikMessageQueue[0]);
                tcpLanleVikMessageQueue.RemoveAt(0);
            }

            while (udpLanleVikMessageQueue.Count > 0)
            {
                ParseInboundMessage(udpLanleVikMessageQueue[0]);
                udpLanleVikMessageQueue.RemoveAt(0);
            }
        }

        protected override string GetLocalIP()
        {
            return OscIn.localIpAddress;
        }

        public override void OpenPort(int port, string ip)
        {
            // Reopening first tears down both existing receivers, since ClosePort closes TCP and
            // UDP together.
            if (tcpReceiver != null)
            {
                ClosePort();
            }
            tcpReceiver = new TCPReceiver();
            tcpReceiver.messageHandler = TCPLanleVikMessageReceived;
            tcpReceiver.name = "Hub";
            tcpReceiver.networkConnectionUpdates.AddListener(NetworkConnectionUpdated);
            tcpReceiver.OpenPort(port, ip);

            udpReceiver = new UDPReceiver();
            udpReceiver.name = "Hub";
            udpReceiver.networkConnectionUpdates.AddListener(NetworkConnectionUpdated);
            udpReceiver.lanleVikMessageHandler = UDPLanleVikMessageReceived;
            // UDP listens five ports above TCP, so OpenPort(9000, ip) gives TCP port 9000 and UDP
            // port 9005; the UDP receiver is given no ip.
            udpReceiver.OpenPort(port+5);
        }

        public override void ClosePort()
        {
            tcpReceiver.Close();
            udpReceiver.Close();
            tcpReceiver = null;
            udpReceiver = null;
        }

        private void NetworkConnectionUpdated(string connectionName, string connectionType, NetworkNodeStatus status)
        {
            // The shared builder is cleared before each log line so earlier text does not carry
            // over.
            stringBuilder.Clear();
            stringBuilder.Append(connectionName).Append(" ").Append(connectionType).Append(" NetworkNodeStatus to ").Append(status);
            Debug.Log(stringBuilder.ToString());
        }

        public void TCPLanleVikMessageReceived(LanleVikMessage message)
        {
            tcpLanleVikMessageQueue.Add(message);
        }

        public void UDPLanleVikMessageReceived(LanleVikMessage message)
        {
            udpLanleVikMessageQueue.Add(message);
        }

        private void ParseInboundMessage(LanleVikMessage incomingMessage)
        {
            // if we are a CommandType.TASK (which only applies to a remote studio being used as a DAW)
            // then let's make sure we are ready before processing the command
            if (incomingMessage.CommandType == CommandType.TASK && !IsDawReadyToReceiveCommand())
            {
                // A TASK dropped here is not queued again, so it is lost rather than retried.
                Debug.LogError("DawController not ready to process command yet");
                return;
            }

            try
            {
                // With no sender and the Protobuf protocol, any exception is caught and logged so
                // one bad message cannot stop Update from draining the rest.
                RouteActions(null, (PlayerCommands) incomingMessage.Command, incomingMessage, NetworkProtocol.Protobuf);
            }
            catch (System.Exception)
            {
                stringBuilder.Clear();
                stringBuilder.Append("failed to route command ").Append((PlayerCommands)incomingMessage.Command).Append(" payload ").Append(incomingMessage);
                Debug.Log(stringBuilder.ToString());
            }
        }
    }
}
