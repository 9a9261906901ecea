/*
 * Holds Inspector-set OSC endpoints and hub or player role flags, plus the text names of the mute
 * and solo commands, and its one method maps true to 1 and false to 0.
 */
using UnityEngine;
using LanleVik.ScriptableObjects;
using UnityEngine.Events;

namespace LanleVik.Network
{
    public class HubOSCManager : MonoBehaviour
    {
        public OscOut oscOut;
        public OscIn oscIn;
        public OscAddressAndPort LanleVikHubAddress;
        public OscAddressAndPort localPlayerAddress;
        public OscAddressAndPort[] otherPlayersAddress;
        public bool isHub;
        public bool isPlayer;

        public const string muteVolumeCommand = "volmute";
        public const string soloCommand = "solo";


        private int ConvertBoolToInt(bool onOff)
        {
            if (onOff == true)
                return 1;

            return 0;
        }
    }
}
