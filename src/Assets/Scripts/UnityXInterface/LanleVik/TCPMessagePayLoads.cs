/*
 * Protobuf-net payload classes, each a LanleVikMessagePayload subclass that keeps its values in
 * private fields behind properties marked with ProtoMember numbers. Some classes expose only
 * getters, some only setters, and ProtoBufMidiMessagePayLoad has both on most members, so what
 * other code may read or write differs from class to class. No class here validates or converts
 * its values.
 */
using ProtoBuf;

namespace BraraRio
{
    public class IncrementalPanPayLoad : LanleVikMessagePayload
    {
        /// <summary>
        /// ProtoMember numbers are the protobuf field tags on the wire and both ends must agree on
        /// them, so renaming a property is harmless but renumbering breaks decoding of data written
        /// with the old tag.
        /// </summary>
        [ProtoMember(1)]
        public int consoleIndex
        {
            get { return _consoleIndex; }
        }
        int _consoleIndex;
        
        [ProtoMember(2)]
        public int trackId
        {
            get { return _trackID; }
        }
        int _trackID;
        
        [ProtoMember(3)]
        public int direction
        {
            get { return _direction; }
        }
        int _direction;
        
        [ProtoMember(4)]
        public int tick
        {
            get { return _tick; }
        }
        int _tick;
    }

    /// <summary>
    /// Its three members have setters but no getters, so code outside this class can fill the
    /// fields but cannot read them back through properties.
    /// </summary>
    public class DawTrackNameMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int track_index { set { _track_index = value; }}
        int _track_index;
        
        [ProtoMember(2)]
        public string track_name { set { _track_name = value; }}
        string _track_name;
        
        [ProtoMember(3)]
        public int display_position { set { _display_position = value; }}
        int _display_position;
     }
    
    public class DawPeakLevelMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int trackIndex { set { _trackIndex = value; }}
        int _trackIndex;
        
        [ProtoMember(2)]
        public int leftOrRight { set { _leftOrRight = value; }}
        int _leftOrRight;
        
        [ProtoMember(3)]
        public int peakValue { set { _peakValue = value; }}
        int _peakValue;
    }
    
    public class DawVPotLEDMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int trackIndex { set { _trackIndex = value; }}
        int _trackIndex;

        /// <summary>
        /// The only bool member among these payloads; protobuf encodes it as a varint 0 or 1.
        /// </summary>
        [ProtoMember(2)]
        public bool vPotcenterled { set { _vPotCenterLed = value; }}
        bool _vPotCenterLed;
        
        [ProtoMember(3)]
        public int vPotMode { set { _vPotMode = value; }}
        int _vPotMode;
        
        [ProtoMember(4)]
        public int vpotPosition { set { _vPotPosition = value; }}
        int _vPotPosition;
    }
    
    /// <summary>
    /// Position and rotation travel as strings rather than float fields; this class does no
    /// splitting or parsing, so readers must turn the text into numbers themselves.
    /// </summary>
    public class InteractablePositionRotationPayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int scene
        {
            get { return _scene; }
        }
        int _scene;
        
        [ProtoMember(2)]
        public int type
        {
            get { return _type; }
        }
        int _type;
        
        [ProtoMember(3)]
        public int toolIndex
        {
            get { return _toolIndex; }
        }
        int _toolIndex;
        
        [ProtoMember(4)]
        public string commaDelimitedPosition
        {
            get { return _commaDelimitedPosition; }
        }
        string _commaDelimitedPosition;
        
        [ProtoMember(5)]
        public string commaDelimitedEuler
        {
            get { return _commaDelimitedEuler; }
        }
        string _commaDelimitedEuler;
    }
    
    /// <summary>
    /// The one payload here with setters on most members, so a sender can fill type, tool index,
    /// note index and value; commandEnum has only a getter, so no code shown here can assign it.
    /// </summary>
    public class ProtoBufMidiMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        int _type;

        [ProtoMember(2)]
        public int toolIndex
        {
            get { return _toolIndex; }
            set { _toolIndex = value; }
        }
        int _toolIndex;

        [ProtoMember(3)]
        public int noteIndex
        {
            get { return _noteIndex; }
            set { _noteIndex = value; }
        }
        int _noteIndex;

        [ProtoMember(4)]
        public int commandEnum
        {
            get { return _commandEnum; }
        }
        int _commandEnum;

        /// <summary>
        /// A float uses protobuf's fixed 32-bit encoding, and this class does no clamping to any
        /// range.
        /// </summary>
        [ProtoMember(5)]
        public float normalizedValue
        {
            get { return _normalizedValue; }
            set { _normalizedValue = value; }
        }
        float _normalizedValue;
    }

    /// <summary>
    /// Five read-only members, a string uid and four floats for x, y, z and scale, with no setter
    /// on any of them.
    /// </summary>
    public class ProtoBufDolbyMovementMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid
        {
            get { return _uid; }
        }
        string _uid;

        [ProtoMember(2)]
        public float x
        {
            get { return _x; }
        }
        float _x;

        [ProtoMember(3)]
        public float y
        {
            get { return _y; }
        }
        float _y;
        
        [ProtoMember(4)]
        public float z
        {
            get { return _z; }
        }
        float _z;
        
        [ProtoMember(5)]
        public float scale
        {
            get { return _scale; }
        }
        float _scale;
    }
    
    /// <summary>
    /// Write-only like the Daw payloads: uid and trackName can be set, but this class offers no way
    /// to read them.
    /// </summary>
    public class ProtoBufDolbySphereDetailMessagePayLoad : LanleVikMessagePayload
    {
        [ProtoMember(1)]
        public string uid
        {
            set { _uid = value; }
        }
        string _uid;
        
        [ProtoMember(2)]
        public string trackName
        {
            set { _trackName = value; }
        }
        string _trackName;
    }
} //namespace
