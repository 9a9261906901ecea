/*
 * Unity asset naming one OSC endpoint: a host address, empty by default, and a port.
 */
using UnityEngine;

namespace LanleVik.ScriptableObjects
{
    public class OscAddressAndPort : ScriptableObject
    {
        public string address = "";
        public int port;
    }
}
