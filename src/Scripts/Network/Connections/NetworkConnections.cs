/*
 * Defines the protobuf wire format of LanleVik messages, plus a base class for network nodes that
 * report status changes. A LanleVikMessage carries two integer command numbers and one payload,
 * whose concrete class travels as a protobuf subtype number. The static constructor registers each
 * class in payloadTypes, and each of their tagged members, with protobuf-net's default runtime
 * model before Serialize or Deserialize can run. Members are bound to their backing fields, so
 * payload classes with only a getter or only a setter still round-trip. NetworkNode stores a
 * status and raises its UnityEvent with name, type and status only when that status really
 * changes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

namespace BraraRio
{

    /// <summary>
    /// Contains an event of network available for use in Unity inspector.
    /// </summary>
    [System.Serializable]
    public class NetworkConnectionEvent : UnityEngine.Events.UnityEvent<string, string, NetworkNodeStatus> { }

    /// <summary>
    /// Base for network endpoints: subclasses assign NetworkStatus, and listeners subscribe to
    /// networkConnectionUpdates.
    /// </summary>
    public abstract class NetworkNode
    {
        /// <summary>
        /// The returned string is passed as the second argument of every status event, so listeners
        /// can tell node kinds apart.
        /// </summary>
        public abstract string NetworkNodeType();
        /// <summary>
        /// Defaults to an empty string, which is what status events carry until a name is assigned.
        /// </summary>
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
                // The comparison happens before storing, so assigning the same value twice raises
                // at most one event, and only real transitions reach listeners.
                bool changed = _networkStatus != value;
                _networkStatus = value;
                // The event field is public and can be set to null; the new status is stored even
                // when nobody is listening.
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
        /// <summary>
        /// Tags 1 to 3 fix the envelope layout; AddMembers binds them to backing fields rather than
        /// letting protobuf-net read the attributes itself.
        /// </summary>
        [ProtoMember(1)]
        public int CommandType { get; set; }
        [ProtoMember(2)]
        public int Command { get; set; }
        [ProtoMember(3)]
        public LanleVikMessagePayload Payload { get; set; }

        /// <summary>
        /// The payload types, each sent as the protobuf subtype numbered by its place here (from 1): append only.
        /// </summary>
        static readonly Type[] payloadTypes =
        {
            typeof(StringIntFloatPayLoad),
            typeof(PluginSuperMessagePayLoad),
            typeof(DawPluginColorMessagePayLoad),
            typeof(DawPluginTimeCodeMessagePayLoad),
            typeof(DawPluginBarsBeatsMessagePayLoad),
            typeof(DawSendPluginDetailMessagePayLoad),
            typeof(DawPluginListMessagePayLoad),
            typeof(DawPluginNormalizedValuePayLoad),
            typeof(StringBooleanPayLoad),
            typeof(StringIntPayLoad),
            typeof(StringFloatPayLoad),
            typeof(StringStringPayLoad),
            typeof(StringIntBooleanPayLoad),
            typeof(StringIntIntPayLoad),
            typeof(PluginEQMessagePayLoad),
            typeof(PluginEQSuperMessagePayLoad),
            typeof(DawPluginMeterMessagePayLoad),
            typeof(DawPluginFFTMessagePayLoad),
            typeof(DawPluginEqStatusPayLoad),
            typeof(IntPayLoad),
            typeof(StringPayLoad),
            typeof(FloatPayLoad),
            typeof(BoolPayLoad),
            typeof(IntBoolPayLoad),
            typeof(TwoIntPayLoad),
            typeof(TrackValuePayLoad),
            typeof(ConsoleTrackValuePayLoad),
            typeof(ConsoleTrackBoolPayLoad),
            typeof(ConsoleTrackEnumPayLoad),
            typeof(IncrementalPanPayLoad),
            typeof(DawTrackNameMessagePayLoad),
            typeof(DawPeakLevelMessagePayLoad),
            typeof(DawVPotLEDMessagePayLoad),
            typeof(InteractablePositionRotationPayLoad),
            typeof(ProtoBufMidiMessagePayLoad),
            typeof(ProtoBufDolbyMovementMessagePayLoad),
            typeof(ProtoBufDolbySphereDetailMessagePayLoad)
        };

        /// <summary>
        /// Tells protobuf-net the message and its payloads: each [ProtoMember] travels in the member's backing field,
        /// as payloads expose only a getter (received) or only a setter (sent).
        /// </summary>
        static LanleVikMessage()
        {
            // Passing false for applyDefaultBehaviour stops protobuf-net from configuring the type
            // from attributes, so only what AddSubType and AddMembers register gets serialized.
            MetaType payload = RuntimeTypeModel.Default.Add(typeof(LanleVikMessagePayload), false);
            for (int i = 0; i < payloadTypes.Length; i++)
            {
                // Example: index 0, StringIntFloatPayLoad, becomes subtype 1; index 19,
                // IntPayLoad, becomes 20; index 20, StringPayLoad, becomes 21. The receiver picks
                // the class from this number, not from a class name.
                payload.AddSubType(i + 1, payloadTypes[i]);
                AddMembers(payloadTypes[i]);
            }
            // The envelope is mapped last, once its Payload base type already knows all subtypes.
            AddMembers(typeof(LanleVikMessage));
        }

        /// <summary>
        /// Registers each [ProtoMember] property declared directly on the given type under its tag,
        /// pointing protobuf-net at a field when a matching one exists.
        /// </summary>
        static void AddMembers(Type type)
        {
            // DeclaredOnly keeps inherited properties out, so each class maps only its own
            // members; NonPublic is needed because backing fields are private.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MetaType meta = RuntimeTypeModel.Default.Add(type, false);
            foreach (PropertyInfo property in type.GetProperties(flags))
            {
                ProtoMemberAttribute member = property.GetCustomAttribute<ProtoMemberAttribute>();
                // Properties without the attribute are not put on the wire at all.
                if (member == null)
                    continue;
                // First looks for the auto-property's backing field name, then for a field named
                // underscore plus the property name, matched case-insensitively; for Payload, that
                // is _Payload or _payload.
                FieldInfo field = type.GetField("<" + property.Name + ">k__BackingField", flags) ?? type.GetField("_" + property.Name, flags | BindingFlags.IgnoreCase);
                // When neither field exists, the property itself is mapped by name.
                meta.Add(member.Tag, field != null ? field.Name : property.Name);
            }
        }

        /// <summary>
        /// A private parameterless constructor lets protobuf-net create instances in Deserialize,
        /// while other code must supply both command numbers.
        /// </summary>
        LanleVikMessage() { }

        /// <summary>
        /// Payload stays null until assigned; protobuf-net omits a null member from the output.
        /// </summary>
        public LanleVikMessage(int CommandType, int Command)
        {
            this.CommandType = CommandType;
            this.Command = Command;
        }

        /// <summary>
        /// Because this method is static, calling it runs the static constructor first, so the
        /// model is configured before any bytes are parsed. A null array throws from the
        /// MemoryStream constructor.
        /// </summary>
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
                // ToArray copies just the bytes written, not the stream's spare capacity.
                messageBArray = stream.ToArray();
            }
            return messageBArray;
        }

        public override string ToString()
        {
            // Each instance reuses one builder, cleared on every call; CommandType 3 and Command 7
            // give "3 / 7".
            stringbuilder.Clear();
            stringbuilder.Append(CommandType).Append(" / ").Append(Command);
            return stringbuilder.ToString();
        }
        StringBuilder stringbuilder = new StringBuilder();
    }
    /// <summary>
    /// Empty base type: the concrete subclass assigned to Payload is what the subtype number
    /// encodes.
    /// </summary>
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
        /// <summary>
        /// Getter-only: instances receive values only when Deserialize writes the backing fields.
        /// </summary>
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
        /// <summary>
        /// Public setter with a private getter: outside code fills it in before sending, and
        /// protobuf-net reads the backing field when serializing.
        /// </summary>
        [ProtoMember(1)]
        public string uid { set; private get; }
        [ProtoMember(2)]
        public int ARGB { set; private get; }
    }
    public class DawPluginTimeCodeMessagePayLoad : LanleVikMessagePayload
    {
        /// <summary>
        /// Tags here run from 2 to 4; the receiver matches members by tag, not by declaration
        /// order.
        /// </summary>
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
        /// <summary>
        /// Getter-only like PluginSuperMessagePayLoad: values come only from deserialization.
        /// </summary>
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
        /// <summary>
        /// Getter-only, so this payload is filled only from received bytes.
        /// </summary>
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
        /// <summary>
        /// All three members are getter-only and are set only by deserialization.
        /// </summary>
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
