using System.IO;
using System.Text;
using ProtoBuf;
using UnityEngine;

namespace BraraRio
{

    /// <summary>
    /// Contains an event of network available for use in Unity inspector.
    /// </summary>
    [System.Serializable]
    public class NetworkConnectionEvent : UnityEngine.Events.UnityEvent<string, string, NetworkNodeStatus> { }

    public abstract class NetworkNode
    {
        public abstract string NetworkNodeType();
        public string name { get; set; } = "";

        private NetworkNodeStatus _networkStatus;
        protected NetworkNodeStatus NetworkStatus
        {
            get
            {
                return _networkStatus;
            }
            set
            {
                bool changed = _networkStatus != value;
                _networkStatus = value;
                if (changed && networkConnectionUpdates != null)
                {
                    networkConnectionUpdates.Invoke(name, NetworkNodeType(), _networkStatus);
                }
            }
        }

        /// <summary>
        /// Raised with the node's name, type and new status whenever the network status changes.
        /// </summary>
        public NetworkConnectionEvent networkConnectionUpdates = new NetworkConnectionEvent();
    }
    /// <summary>
    /// This contains the all messages as defined by the LanleVik API for Transport communications.
    /// </summary>
    public class LanleVikMessage
    {
        [ProtoMember(1)]
        public int CommandType { get; set; }
        [ProtoMember(2)]
        public int Command { get; set; }
        [ProtoMember(3)]
        public LanleVikMessagePayload Payload { get; set; }

        public LanleVikMessage(int CommandType, int Command)
        {
            this.CommandType = CommandType;
            this.Command = Command;
        }

        public static LanleVikMessage Deserialize(byte[] message)
        {
            LanleVikMessage msg;
            using (var stream = new MemoryStream(message))
            {
                msg = Serializer.Deserialize<LanleVikMessage>(stream);
            }
            return msg;
        }

        public byte[] Serialize()
        {
            byte[] messageBArray;
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, this);
                messageBArray = stream.ToArray();
            }
            return messageBArray;
        }

        public override string ToString()
        {
            stringbuilder.Clear();
            stringbuilder.Append(CommandType).Append(" / ").Append(Command);
            return stringbuilder.ToString();
        }
        StringBuilder stringbuilder = new StringBuilder();
    }
    public class LanleVikMessagePayload { }
    public class StringIntFloatPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string stringValue { get; set; }
        [ProtoMember(2)]
        public int intValue { get; set; }
        [ProtoMember(3)]
        public float floatValue { get; set; }
    }
    public class PluginSuperMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid { get; }
        [ProtoMember(2)]
        public string[] messageAddress { get; }
        [ProtoMember(3)]
        public int[] touchState { get; }
        [ProtoMember(4)]
        public float[] value { get; }
    }
    public class DawPluginColorMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid { set; private get; }
        [ProtoMember(2)]
        public int ARGB { set; private get; }
    }
    public class DawPluginTimeCodeMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(2)]
        public int hours { set; private get; }
        [ProtoMember(3)]
        public int minute { set; private get; }
        [ProtoMember(4)]
        public int second { set; private get; }
    }
    public class DawPluginBarsBeatsMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int measure { set; private get; }
        [ProtoMember(2)]
        public int beat { set; private get; }
        [ProtoMember(3)]
        public int sixteenth { set; private get; }
    }
    public class DawSendPluginDetailMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid { set; private get; }
        [ProtoMember(2)]
        public string trackName { set; private get; }
        [ProtoMember(3)]
        public int channelCount { set; private get; }
    }
    public class DawPluginListMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string seralizedList { set; private get; }
    }
    public class DawPluginNormalizedValuePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid { set; private get; }
        [ProtoMember(2)]
        public float value { set; private get; }
    }
    public class StringBooleanPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string stringValue { get; set; }
        [ProtoMember(2)]
        public bool boolValue { get; set; }
    }
    public class StringIntPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string stringValue { get; set; }
        [ProtoMember(2)]
        public int intValue { get; set; }
    }
    public class StringFloatPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string stringValue { set; private get; }
        [ProtoMember(2)]
        public float floatValue { set; private get; }
    }
    public class StringStringPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string stringValue1 { set; private get; }
        [ProtoMember(2)]
        public string stringValue2 { set; private get; }
    }
    public class StringIntBooleanPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string stringValue { get; set; }
        [ProtoMember(2)]
        public int intValue { get; set; }
        [ProtoMember(3)]
        public bool boolValue { get; set; }
    }
    public class StringIntIntPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string stringValue { get; set; }
        [ProtoMember(2)]
        public int intValue1 { get; set; }
        [ProtoMember(3)]
        public int intValue2 { get; set; }
    }
    public class PluginEQMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string pluginId { get; }
        [ProtoMember(2)]
        public int eqIndex { get; }
        [ProtoMember(3)]
        public int touchState { get; }
        [ProtoMember(4)]
        public float normalizedValue { get; }
    }
    public class PluginEQSuperMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string pluginId { get; }
        [ProtoMember(2)]
        public int eqIndex { get; }
        [ProtoMember(3)]
        public int touchState { get; }
        [ProtoMember(4)]
        public float GainOrSlopeValue { get; }
        [ProtoMember(5)]
        public float FrequencyValue { get; }
        [ProtoMember(6)]
        public float QValue { get; }
    }
    public class DawPluginMeterMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid { set; private get; }
        [ProtoMember(2)]
        public float leftValuePre { set; private get; }
        [ProtoMember(3)]
        public float rightValuePre { set; private get; }
        [ProtoMember(4)]
        public float leftValuePost { set; private get; }
        [ProtoMember(5)]
        public float rightValuePost { set; private get; }
    }
    public class DawPluginFFTMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid { set; private get; }
        [ProtoMember(2)]
        public string fftValueString { set; private get; }
    }
    public class DawPluginEqStatusPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid { set; private get; }
        [ProtoMember(2)]
        public string EqStatusJson { set; private get; }
    }
    public class IntPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int intValue { get; }
    }
    public class StringPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string stringValue { get; set; }
    }
    public class FloatPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public float floatValue { get; set; }
    }
    public class BoolPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public bool boolValue { get; set; }
    }
    public class IntBoolPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int intValue { get; set; }
        [ProtoMember(2)]
        public bool boolValue { get; set; }

    }
    public class TwoIntPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int intValueOne { get; set; }
        [ProtoMember(2)]
        public int intValueTwo { get; set; }
    }
    public class TrackValuePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int consoleNeutralTrackIndex { set; private get; }
        [ProtoMember(2)]
        public float normalizedValue { set; private get; }
    }
    public class ConsoleTrackValuePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int consoleIndex { get; set; }
        [ProtoMember(2)]
        public int trackIndex { get; set; }
        [ProtoMember(3)]
        public float normalizedValue { get; set; }
    }
    public class ConsoleTrackBoolPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int consoleIndex { get; }
        [ProtoMember(2)]
        public int trackIndex { get; }
        [ProtoMember(3)]
        public bool boolValue { get; }
    }
    public class ConsoleTrackEnumPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int consoleIndex { get; }
        [ProtoMember(2)]
        public int trackIndex { get; }
        [ProtoMember(3)]
        public int enumValue { get; }
    }
}
