/*
 * Receives OSC messages through the oscIn component and turns their addresses into player commands
 * for the base receiver's RouteActions, dropping messages with a different prefix and task
 * commands that arrive before the DAW is ready.
 */
using System;
using UnityEngine;
using BraraRio;

namespace LanleVik.Network
{
    public class HubOSCReceiver : HubNetworkReceiver
    {
        public OscIn oscIn;

        protected override void Awake()
        {
            base.Awake();

            MapOSCin();
        }

        public override void OpenPort(int port, string localIp)
        {
            oscIn.Open(port, "");
        }

        public override void ClosePort()
        {
            oscIn.Close();
        }

        protected override string GetLocalIP()
        {
            return OscIn.localIpAddress;
        }

        private void MapOSCin()
        {
            oscIn.MapAnyMessage(ParseOSCIn);
        }

        private void ParseOSCIn(OscMessage incomingMessage)
        {
            // A leading slash leaves element 0 empty, so an address like /p/1/3/ip yields the
            // prefix at 1, command type at 2, player command at 3 and optional sender IP at 4.
            string[] command = incomingMessage.address.Split('/');

            if (command[1] != companyPrefix)
                return;

            if (int.Parse(command[2]) == CommandType.TASK && IsDawReadyToReceiveCommand() == false)
            {
                if (Debug.isDebugBuild)
                    Debug.LogError("DawController not ready to process command yet");

                return;
            }


            string senderIp = null;
            // Addresses with only four parts leave senderIp null.
            if (command.Length >= 5)
                senderIp = command[4];

            PlayerCommands playerCommands = (PlayerCommands) int.Parse(command[3]);
            
            RouteActions(senderIp, playerCommands, incomingMessage, NetworkProtocol.OSC);

        }


    }
}
