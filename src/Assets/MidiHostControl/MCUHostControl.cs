/*
 * Drives a control-surface protocol over a pair of MIDI ports. It opens the ports, runs a SysEx
 * connection handshake, turns what the host sends into callbacks, and turns user actions into
 * switch presses, fader moves and V-pot messages. Connect opens the IN and OUT devices and
 * subscribes MidiInput_MidiBytesEvent to the shared MidiInput.MidiBytesEvent. It then sends a
 * challenge, waits for input, or goes online at once, depending on the Connection mode. Handshake
 * SysEx is answered even while offline, and everything else is dropped until isOffline turns
 * false. Switch, CC and pitch-wheel output is suppressed while offline; SendSysEx is not, so the
 * handshake can still run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ForieroEngine.Extensions;
using ForieroEngine.MIDIUnified.Plugins;
using UnityEngine;

namespace ForieroEngine.MIDIUnified.SysEx.HostControl
{
    /// <summary>
    /// One instance drives one IN/OUT port pair and keeps its own online state and its own shared
    /// send buffer.
    /// </summary>
    public class MCUHostControl : IHostControl
    {
        /// <summary>
        /// Selects the serial and challenge bytes in the constructor. MCU_OTHER matches no
        /// constructor case, so its serial, challenge and response arrays stay empty. In Challange,
        /// MCU_LIVE additionally brackets the query with select-switch presses.
        /// </summary>
        public enum DAW
        {
            [Description("Cubase")]
            MCU_CUBASE,

            [Description("Ableton Live")]
            MCU_LIVE,

            [Description("Logic Pro X")]
            MCU_LOGIC,

            [Description("Other")]
            MCU_OTHER
        }

        /// <summary>
        /// Read by Connect, GoOffLine and the input handler. CHALLANGE_RESPONSE sends a query and
        /// waits for a reply. WAIT_FOR_MIDI_DATA goes online on the first message from the IN
        /// device. ASSUME_SUCCESSFUL_CONNECTION and Undefined both take Connect's else branch and
        /// go online immediately.
        /// </summary>
        public enum Connection
        {
            [Description("Assume successful connection")]
            ASSUME_SUCCESSFUL_CONNECTION = 0x0,

            [Description("Challange / Response")]
            CHALLANGE_RESPONSE = 0x1,

            [Description("Wait for midi")]
            WAIT_FOR_MIDI_DATA = 0x2,

            Undefined = Int32.MaxValue
        }

        /// <summary>
        /// The numeric value becomes the fifth byte of the SysEx header, both when matching input
        /// through headerBytes and when writing output in SendSysEx. If the host uses a different
        /// model byte, its SysEx is rejected with "Header Sequence not Equal".
        /// </summary>
        public enum Model
        {
            [Description("Logic Control")]
            LogicControl = 0x10,

            [Description("Logic Control XT")]
            LogicControlXT = 0x11,

            [Description("Mackie Control")]
            MackieControl = 0x14,

            [Description("Mackie Control XT")]
            MackieControlXT = 0x15,

            Undefined = Int32.MaxValue
        }

        /// <summary>
        /// Note numbers used both as outgoing switch presses and as incoming LED states. Per-strip
        /// groups are a base plus a track index 0 to 7; for example, solo for track 3 is 0x08 + 3 =
        /// 0x0B. The fader-touch base 0x68 plus 8 lands on 0x70, the master fader touch id.
        /// </summary>
        public enum SwitchID
        {
            // 8 Tracks
            LED_SWITCH_CHANNEL_RECORD_READY = 0x00,

            LED_SWITCH_CHANNEL_SOLO = 0x08,

            LED_SWITCH_CHANNEL_MUTE = 0x10,

            LED_SWITCH_CHANNEL_SELECT = 0x18,

            LED_SWITCH_CHANNEL_VSELECT = 0x20,

            LED_SWITCH_ASSIGNMENT_TRACK = 0x28,

            LED_SWITCH_ASSIGNMENT_SEND = 0x29,

            LED_SWITCH_ASSIGNMENT_PAN_SURROUND = 0x2A,

            LED_SWITCH_ASSIGNMENT_PLUG_IN = 0x2B,

            LED_SWITCH_ASSIGNMENT_EQ = 0x2C,

            LED_SWITCH_ASSIGNMENT_INSTRUMENT = 0x2D,

            SWITCH_FADER_BANKS_BANK_LEFT = 0x2E,

            SWITCH_FADER_BANKS_BANK_RIGHT = 0x2F,

            SWITCH_FADER_BANKS_CHANNEL_LEFT = 0x30,

            SWITCH_FADER_BANKS_CHANNEL_RIGHT = 0x31,

            LED_SWITCH_FLIP = 0x32,

            LED_SWITCH_GLOBAL_VIEW = 0x33,

            SWITCH_NAME_VALUE = 0x34,

            SWITCH_SMPTE_BEATS = 0x35,

            SWITCH_CHANNEL_FUNCTION = 0x36,

            SWITCH_GLOBAL_VIEW_MIDI_TRACKS = 0x3E,

            SWITCH_GLOBAL_VIEW_INPUTS = 0x3F,

            SWITCH_GLOBAL_VIEW_AUDIO_TRACKS = 0x40,

            SWITCH_GLOBAL_VIEW_AUDIO_INSTRUMENTS = 0x41,

            SWITCH_GLOBAL_VIEW_AUX = 0x42,

            SWITCH_GLOBAL_VIEW_BUSSES = 0x43,

            SWITCH_GLOBAL_VIEW_OUTPUTS = 0x44,

            SWITCH_GLOBAL_VIEW_USER = 0x45,

            SWITCH_SHIFT = 0x46,

            SWITCH_OPTION = 0x47,

            SWITCH_CONTROL = 0x48,

            SWITCH_COMMAND_ALT = 0x49,

            LED_SWITCH_AUTOMATION_READ_OFF = 0x4A,

            LED_SWITCH_AUTOMATION_WRITE = 0x4B,

            LED_SWITCH_AUTOMATION_TRIM = 0x4C,

            LED_SWITCH_AUTOMATION_TOUCH = 0x4D,

            LED_SWITCH_AUTOMATION_LATCH = 0x4E,

            LED_SWITCH_GROUP = 0x4F,

            LED_SWITCH_UTILITIES_SAVE = 0x50,

            LED_SWITCH_UTILITIES_UNDO = 0x51,

            SWITCH_UTILITIES_CANCEL = 0x52,

            SWITCH_UTILITIES_ENTER = 0x53,

            LED_SWITCH_MARKER = 0x54,

            LED_SWITCH_NUDGE = 0x55,

            LED_SWITCH_CYCLE = 0x56,

            LED_SWITCH_DROP = 0x57,

            LED_SWITCH_REPLACE = 0x58,

            LED_SWITCH_CLICK = 0x59,

            LED_SWITCH_SOLO = 0x5A,

            LED_SWITCH_REWIND = 0x5B,

            LED_SWITCH_FAST_FORWARD = 0x5C,

            LED_SWITCH_STOP = 0x5D,

            LED_SWITCH_PLAY = 0x5E,

            LED_SWITCH_RECORD = 0x5F,

            SWITCH_CURSOR_UP = 0x60,

            SWITCH_CURSOR_DOWN = 0x61,

            SWITCH_CURSOR_LEFT = 0x62,

            SWITCH_CURSOR_RIGHT = 0x63,

            LED_SWITCH_ZOOM = 0x64,

            LED_SWITCH_SCRUB = 0x65,

            SWITCH_USER_SWITCH_A = 0x66,

            SWITCH_USER_SWITCH_B = 0x67,

            SWITCH_CHANNEL_FADER_TOUCH = 0x68,

            SWITCH_MASTER_FADER_TOUCH = 0x70,

            LED_SMPTE = 0x71,

            LED_BEATS = 0x72,

            LED_RUDE_SOLO = 0x73,

            LED_RELAY_CLICK = 0x76
        }

        /// <summary>
        /// When true, Connect creates virtual ports named after the device names instead of looking
        /// up existing devices. Disconnect then drops the references without calling the plugin's
        /// DisconnectDevice.
        /// </summary>
        public readonly bool useVirtualPorts;

        /// <summary>
        /// Gates LogReceived and LogSent only; the direct Debug.Log calls and LogBytes print
        /// whether or not this is set.
        /// </summary>
        public bool log;

        /// <summary>
        /// Padded with '0' to at least five characters in the constructor, then sent as ASCII in
        /// the version reply.
        /// </summary>
        public readonly string versionNumber;

        public readonly DAW daw = DAW.MCU_LOGIC;

        public readonly Model model = Model.MackieControl;

        public readonly Connection connection = Connection.Undefined;

        public readonly string midiInDeviceName = "";

        public readonly string midiOutDeviceName = "";

        /// <summary>
        /// Seven bytes for Cubase, Live and Logic. They follow the command byte in the handshake
        /// messages and are compared with bytes 6 to 12 of a host connection reply.
        /// </summary>
        private readonly byte[] serialNumberBytes = new byte[0];

        /// <summary>
        /// Appended to each host connection query; it is also the only input to the precomputed
        /// response.
        /// </summary>
        private readonly byte[] challengeBytes = new byte[0];

        /// <summary>
        /// Computed once from challengeBytes and compared with bytes 13 to 16 of the host's reply.
        /// </summary>
        private readonly byte[] responseBytes = new byte[0];

        private readonly byte[] versionNumbeBytes = new byte[0];

        /// <summary>
        /// Scratch buffer shared by the SysEx senders. A caller clears it, adds a command byte and
        /// payload, passes ToArray to SendSysEx, and SendSysEx clears it again.
        /// </summary>
        private List<byte> sendBytes = new List<byte>();

        /// <summary>
        /// Five-byte prefix of 0xF0, 0x00, 0x00, 0x66 and the model byte. It is built in the
        /// constructor and used to recognise SysEx addressed to this model.
        /// </summary>
        private readonly byte[] headerBytes = new byte[0];

        /// <summary>
        /// Matched against the two bytes after the header: command 0x00 followed directly by the
        /// 0xF7 terminator.
        /// </summary>
        private readonly byte[] deviceQueryBytes = new byte[] { 0x00, 0xF7 };

        /// <summary>
        /// Matched against bytes 6 and 7 once byte 5 is the 0x13 version request.
        /// </summary>
        private readonly byte[] versionQueryBytes = new byte[] { 0x00, 0xF7 };

        /// <summary>
        /// Matched against bytes 6 and 7 once byte 5 is 0x0F.
        /// </summary>
        private readonly byte[] goOffLineQueryBytes = new byte[] { 0x7F, 0xF7 };

        /// <summary>
        /// Its deviceId filters the shared input event. While it is null, before Connect or after
        /// Disconnect, all input is ignored.
        /// </summary>
        private MidiDevice midiInDevice;

        /// <summary>
        /// While null, every sender here returns without output.
        /// </summary>
        private MidiDevice midiOutDevice;

        private Action<int, int> _onSwitchOrLed;

        /// <summary>
        /// Receives the raw note number and a state of 0, 1 for velocity 0x7F, or 2 for velocity
        /// 0x01, for each note-on handled by the input handler while online.
        /// </summary>
        public Action<int, int> OnSwitchOrLed
        {
            get { return _onSwitchOrLed;}
        }

        private Action<int, int> _onTimeCode;

        public Action<int, int> OnTimeCode
        {
            // Receives the CC controller's low nibble when it is below 10, and the raw character
            // byte.
            get { return _onTimeCode;}
        }

        private Action<int, int> _onDisplay7Seg;

        public Action<int, int> OnDisplay7Seg
        {
            // Receives the CC controller's low nibble when it is 10 to 15, and the raw character
            // byte.
            get { return _onDisplay7Seg;}
        }

        private Action _onFadersToMinimum;

        public Action OnFadersToMinimum
        {
            // Invoked for header-prefixed command 0x61 when byte 6 is 0xF7.
            get { return _onFadersToMinimum;}
        }

        private Action _onAllLedsOff;

        public Action OnAllLedsOff
        {
            // Invoked for header-prefixed command 0x62 when byte 6 is 0xF7.
            get { return _onAllLedsOff;}
        }

        private Action _onReset;

        public Action OnReset
        {
            // Invoked for header-prefixed command 0x63 when byte 6 is 0xF7.
            get { return _onReset;}
        }

        /// <summary>
        /// Starts true, so only handshake SysEx is processed or sent until GoOnLine runs.
        /// </summary>
        bool _isOffline = true;
        
        public bool isOffline
        {
            get => _isOffline;
            // Private, so only GoOnLine and GoOffLine change the state. The callback fires on
            // every set, even when the value does not change.
            private set 
            {
                _isOffline = value;
                OnIsOffline?.Invoke(value);
            }
        }

        private Action<bool> _onIsOffline;

        public Action<bool> OnIsOffline
        {
            get { return _onIsOffline;}
            set { _onIsOffline = value;}
        }

        private Action<TrackID, SwitchState> _onRecordReady;

        /// <summary>
        /// Gets track index 0 to 7 from note numbers 0 to 7, with the velocity-derived state cast
        /// directly to SwitchState.
        /// </summary>
        public Action<TrackID, SwitchState> OnRecordReady
        {
            get { return _onRecordReady;}
            set { _onRecordReady = value;}
        }

        private Action<TrackID, SwitchState> _onSolo;

        public Action<TrackID, SwitchState> OnSolo
        {
            get { return _onSolo;}
            set { _onSolo = value;}
        }

        private Action<TrackID, SwitchState> _onMute;

        public Action<TrackID, SwitchState> OnMute
        {
            get { return _onMute;}
            set { _onMute = value;}
        }

        private Action<TrackID, SwitchState> _onSelect;

        public Action<TrackID, SwitchState> OnSelect
        {
            get { return _onSelect;}
        }

        private Action<TrackID, SwitchState> _onVSelect;

        public Action<TrackID, SwitchState> OnVSelect
        {
            get { return _onVSelect;}
        }

        private Action<TrackID, SwitchState> _onAuto;

        public Action<TrackID, SwitchState> OnAuto
        {
            get { return _onAuto;}
            set { _onAuto = value;}
        }

        private Action<TrackID, float> _onFader;

        /// <summary>
        /// The value is the 14-bit pitch-wheel value shifted right by 4 and divided by 1023, which
        /// spans 0 to 1.
        /// </summary>
        public Action<TrackID, float> OnFader
        {
            get { return _onFader;}
            set { _onFader = value; }
        }

        private Action<TrackID, int> _onVPot;

        /// <summary>
        /// Receives the whole CC data byte, including the ring flag and mode bits, not only the
        /// tick count.
        /// </summary>
        public Action<TrackID, int> OnVPot
        {
            get { return _onVPot;}
            set { _onVPot = value;}
        }

        private Action<TrackID, bool, VPOTMode, int> _onVPotLedRing;

        /// <summary>
        /// Decoded from the same CC data byte as OnVPot: bit 6 for the centre LED, bits 4 and 5 for
        /// the mode, and the low nibble for the value.
        /// </summary>
        public Action<TrackID, bool, VPOTMode, int> OnVPotLedRing
        {
            get { return _onVPotLedRing;}
            set { _onVPotLedRing = value;}
        }

        private Action<Transport, SwitchState> _onTransport;

        public Action<Transport, SwitchState> OnTransport
        {
            get { return _onTransport;}
            set { _onTransport = value;}
        }

        private Action<TrackID, AudioChannel, int> _onPeakLevel;

        /// <summary>
        /// Receives the track from bits 4 to 6 of the channel-pressure data byte, AudioChannel.All,
        /// and the level from its low nibble.
        /// </summary>
        public Action<TrackID, AudioChannel, int> OnPeakLevel
        {
            get { return _onPeakLevel;}
            set { _onPeakLevel = value;}
        }

        private Action<TrackID, string> _onTrackName;

        /// <summary>
        /// Receives one call per seven-character chunk of an LCD SysEx message, with consecutive
        /// track indexes.
        /// </summary>
        public Action<TrackID, string> OnTrackName
        {
            get { return _onTrackName;}
            set { _onTrackName = value;}
        }

        private Action<TrackID, AutoMode, bool> _onAutoMode;

        public Action<TrackID, AutoMode, bool> OnAutoMode
        {
            get { return _onAutoMode;}
            set { _onAutoMode = value;}
        }

        private Action<TrackID, AutoMode> _onAutoModeAnswer;

        public Action<TrackID, AutoMode> OnAutoModeAnswer
        {
            get { return _onAutoModeAnswer;}
            set { _onAutoModeAnswer = value;}
        }

        /// <summary>
        /// Each DoSwitchAutomation call first press-releases the track's select switch and then
        /// acts on one automation switch. Off and Read share the READ_OFF switch: Off sends only a
        /// release and Read only a press, which leaves it held. The other modes press and release.
        /// AutoMode values with no case send nothing.
        /// </summary>
        public void ChangeAutomationPerTrack(TrackID trackId, AutoMode autoMode)
        {
            switch (autoMode)
            {
                case AutoMode.Off:
                    DoSwitchAutomationReadOff(trackId, SwitchState.SWITCH_RELEASED);
                    break;
                case AutoMode.Read:
                    DoSwitchAutomationReadOff(trackId, SwitchState.SWITCH_PRESSED);
                    break;
                case AutoMode.Touch:
                    DoSwitchAutomationTouch(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
                    break;
                case AutoMode.Latch:
                    DoSwitchAutomationLatch(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
                    break;
                case AutoMode.Write:
                    DoSwitchAutomationWrite(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
                    break;
                case AutoMode.Trim:
                    DoSwitchAutomationTrim(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
                    break;
            }
        }
        
        public void ChannelMoveLeft()
        {
            DoSwitchFaderBanksChannelLeft(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        public void ChannelMoveRight()
        {
            DoSwitchFaderBanksChannelRight(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        /// <summary>
        /// Bank moves use switches 0x2E and 0x2F, while ChannelMoveLeft and ChannelMoveRight use
        /// 0x30 and 0x31.
        /// </summary>
        public void BankLeft()
        {
            DoSwitchFaderBanksBankLeft(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        public void BankRight()
        {
            DoSwitchFaderBanksBankRight(SwitchState.SWITCH_PRESSED_RELEASED);
        }

        public void RecordReadyTrack(TrackID trackID)
        {
            DoSwitchRecordReadyChannel(trackID, SwitchState.SWITCH_PRESSED_RELEASED);
        }

        public void MuteTrack(TrackID trackID)
        {
            DoSwitchMuteChannel(trackID, SwitchState.SWITCH_PRESSED_RELEASED);
        }

        public void SoloTrack(TrackID trackID)
        {
            DoSwitchSoloChannel(trackID, SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        /// <summary>
        /// Scales a 0 to 1 value to 0 to 127 with truncation and no clamp. For example, 0.5 becomes
        /// 63, which SendPitchWheelChange splits into 63 &gt;&gt; 7 = 0 and 63 &amp; 0x7F = 63.
        /// </summary>
        public void MoveFader(TrackID trackID, float value)
        {
            DoMoveFader(trackID, (int)(value * 127f));
        }
        
        /// <summary>
        /// Holds the touch switch down until FaderReleased sends the release, so the two calls are
        /// meant to be paired around a fader drag.
        /// </summary>
        public void FaderPressed(TrackID trackID)
        {
            DoSwitchFaderTouchChannel(trackID, SwitchState.SWITCH_PRESSED);
        }
        
        public void FaderReleased(TrackID trackID)
        {
            DoSwitchFaderTouchChannel(trackID, SwitchState.SWITCH_RELEASED);
        }

        public void SelectSendMode(SendMode sendMode)
        {
            
        }
        
        /// <summary>
        /// Press-releases Flip and then Send assignment. ToggleTrackMode uses the reverse order:
        /// Track assignment first, then Flip.
        /// </summary>
        public void ToggleSendMode()
        {
            DoSwitchFlip(SwitchState.SWITCH_PRESSED_RELEASED);
            DoSwitchAssignmentSend(SwitchState.SWITCH_PRESSED_RELEASED);
        }

        public void ToggleTrackMode()
        {
            DoSwitchAssignmentTrack(SwitchState.SWITCH_PRESSED_RELEASED);
            DoSwitchFlip(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        public void SelectTrack(TrackID trackID)
        {
            DoSwitchSelectChannel(trackID, SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        /// <summary>
        /// Presses the VSELECT base id 0x20 itself, with no track offset added.
        /// </summary>
        public void GlobalVSelect()
        {
            DoSwitchVSelectChannel(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        public void MoveVPot(TrackID trackID, VPOTDirection direction, int tick)
        {
            DoMoveVPot(trackID, direction, tick);
        }
        
        public void Play()
        {
            DoSwitchPlay(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        public void Stop()
        {
            DoSwitchStop(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        public void Record()
        {
            DoSwitchRecord(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        /// <summary>
        /// True sends only a press and false only a release, so the switch stays down between the
        /// two calls. Rewind behaves the same way.
        /// </summary>
        public void FastForward(bool onOff)
        {
            var switchState = SwitchState.SWITCH_RELEASED;
            if(onOff)
            {
                switchState = SwitchState.SWITCH_PRESSED;
            }
            DoSwitchFastForward(switchState);
        }
        
        public void Rewind(bool onOff)
        {
            var switchState = SwitchState.SWITCH_RELEASED;
            if(onOff)
            {
                switchState = SwitchState.SWITCH_PRESSED;
            }
            DoSwitchRewind(switchState);
        }
        
        /// <summary>
        /// Uses the cursor-left switch 0x62; ReturnToEnd uses cursor-right 0x63.
        /// </summary>
        public void ReturnToBeginning()
        {
            DoSwitchCursorLeft(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        public void ReturnToEnd()
        {
            DoSwitchCursorRight(SwitchState.SWITCH_PRESSED_RELEASED);
        }
        
        public void Undo()
        {
            DoSwitchUtilitiesUndo(SwitchState.SWITCH_PRESSED_RELEASED);
        }

        public void GetAutoState()
        {
            
        }
        
        /// <summary>
        /// Builds the header from the model once. It pads the version, so "1.2" becomes "1.200"
        /// while longer strings stay whole. It then picks the serial and challenge by DAW and
        /// precomputes the response, so checking a reply later is a plain comparison. Cubase and
        /// Logic use identical bytes.
        /// </summary>
        public MCUHostControl(DAW daw, Model mcuModel, Connection mcuConnection, string mcuVersionNumber, string mcuMidiInDeviceName, string mcuMidiOutDeviceName, bool useVirtualPorts = false, bool log = false)
        {
            this.log = log;
            this.useVirtualPorts = useVirtualPorts;
            this.daw = daw;
            model = mcuModel;
            headerBytes = new byte[] { 0xF0, 0x00, 0x00, 0x66, (byte)model };
            connection = mcuConnection;
            midiInDeviceName = mcuMidiInDeviceName;
            midiOutDeviceName = mcuMidiOutDeviceName;
            versionNumber = mcuVersionNumber.PadRight(5, '0');
            versionNumbeBytes = System.Text.Encoding.ASCII.GetBytes(versionNumber);

            switch (daw)
            {
                case DAW.MCU_CUBASE:
                    serialNumberBytes = System.Text.Encoding.ASCII.GetBytes("_c#MCU_");
                    challengeBytes = System.Text.Encoding.ASCII.GetBytes("test");
                    responseBytes = CalculateResponseFromChallenge(challengeBytes);
                    break;
                case DAW.MCU_LIVE:
                    serialNumberBytes = new byte[] { 0x74, 0x64, 0x61, 0x77, 0x31, 0x35, 0x30 };
                    challengeBytes = new byte[] { 0x4B, 0x34, 0x58, 0x47 };
                    responseBytes = CalculateResponseFromChallenge(challengeBytes);
                    break;
                case DAW.MCU_LOGIC:
                    serialNumberBytes = System.Text.Encoding.ASCII.GetBytes("_c#MCU_");
                    challengeBytes = System.Text.Encoding.ASCII.GetBytes("test");
                    responseBytes = CalculateResponseFromChallenge(challengeBytes);
                    break;
            }
        }

        /// <summary>
        /// Removes the handler from the static input event; Disconnect also does this, and removing
        /// a handler that is not subscribed has no effect.
        /// </summary>
        ~MCUHostControl()
        {
            MidiInput.MidiBytesEvent -= MidiInput_MidiBytesEvent;
        }


        /// <summary>
        /// The bytes argument is accepted but not printed.
        /// </summary>
        private void LogReceived(string message, byte[] bytes = null)
        {
            if (log)
            {
                Debug.Log("Received : " + message);
            }
        }

        private void LogSent(string message)
        {
            if (log)
            {
                Debug.Log("Sent : " + message);
            }
        }

        /// <summary>
        /// Prints uppercase hex without zero padding, separated by spaces. For example, {0xF0,
        /// 0x07} with prefix "RX" prints "RX F0 7". TrimEnd with an empty array strips trailing
        /// whitespace, so the last space goes.
        /// </summary>
        private void LogBytes(byte[] data, string prefix = "", string format = "X")
        {
            if (data == null)
                return;

            string bytesString = "";

            foreach (byte b in data)
                bytesString += b.ToString(format) + " ";

            bytesString = (string.IsNullOrEmpty(prefix) ? "" : prefix + " ") +
                          bytesString.TrimEnd(Array.Empty<char>());
            Debug.Log(bytesString);
        }

        /// <summary>
        /// Sends host connection query 0x01 followed by the serial and challenge, wrapped in the
        /// header by SendSysEx, which then clears sendBytes. For Live, the query is sandwiched
        /// between press-releases of notes 0x18 and 0x19. These are forced, so they are sent even
        /// while still offline.
        /// </summary>
        public void Challange()
        {
            sendBytes.Clear();
            sendBytes.Add(0x01);
            sendBytes.AddRange(serialNumberBytes);
            Debug.Log($"SerialNumberBytes : {serialNumberBytes.Length}");
            sendBytes.AddRange(challengeBytes);
            Debug.Log($"ChallengeBytes : {challengeBytes.Length}");
            switch (daw)
            {
                case DAW.MCU_LIVE:
                    SetSwitch(SwitchID.LED_SWITCH_CHANNEL_SELECT, SwitchState.SWITCH_PRESSED_RELEASED, true);
                    SendSysEx(sendBytes.ToArray(), true, "Sending  : Host Connection Query...");
                    SetSwitch((SwitchID)((int)SwitchID.LED_SWITCH_CHANNEL_SELECT + 1), SwitchState.SWITCH_PRESSED_RELEASED, true);
                    break;
                default:
                    SendSysEx(sendBytes.ToArray(), true, "Sending  : Host Connection Query...");
                    break;
            }
        }

        /// <summary>
        /// Opens IN before OUT. If either device comes back null, it logs an error and returns
        /// before subscribing, so no input is handled. Subscribing happens before the challenge is
        /// sent, so a reply arriving straight after the query already reaches the handler.
        /// </summary>
        public void Connect()
        {
            Debug.Log($"Opening midi IN port : {midiInDeviceName}");
            if (useVirtualPorts)
            {
                midiInDevice = new();
                midiInDevice.deviceId = MidiINPlugin.OpenVirtualPort(midiInDeviceName, debug: false);
                midiInDevice.name = midiInDeviceName;
            }
            else
            {
                midiInDevice = MidiINPlugin.ConnectDeviceByName(midiInDeviceName, false);
            }

            if (midiInDevice == null)
            {
                Debug.LogError($"Midi IN port does not exists : {midiInDeviceName}");
                return;
            }

            Debug.Log($"Opening midi OUT port : {midiOutDeviceName}");
            if (useVirtualPorts)
            {
                midiOutDevice = new();
                midiOutDevice.deviceId = MidiOUTPlugin.OpenVirtualPort(midiOutDeviceName, debug: false);
                midiOutDevice.name = midiOutDeviceName;
            }
            else
            {
                midiOutDevice = MidiOUTPlugin.ConnectDeviceByName(midiOutDeviceName, debug: false);
            }
            
            if (midiOutDevice == null)
            {
                Debug.LogError($"Midi OUT port does not exists : {midiOutDeviceName}");
                return;
            }

            MidiInput.MidiBytesEvent += MidiInput_MidiBytesEvent;
            if (connection == Connection.CHALLANGE_RESPONSE)
            {
                Challange();
            }
            else if (connection == Connection.WAIT_FOR_MIDI_DATA)
            {
                Debug.Log("Waiting for MIDI input from host...");
            }
            else
            {
                GoOnLine();
            }
        }

        /// <summary>
        /// Calls GoOffLine first, while the OUT device is still set, so the challenge-mode error
        /// SysEx can still go out. It then unsubscribes and releases the ports; virtual ports are
        /// only dropped, not passed to DisconnectDevice.
        /// </summary>
        public void Disconnect()
        {
            Debug.Log("Disconnecting...");
            GoOffLine();
            MidiInput.MidiBytesEvent -= MidiInput_MidiBytesEvent;
            if (midiInDevice != null)
            {
                Debug.Log($"Closing midi IN Port : {midiInDevice.name}");
                if (!useVirtualPorts)
                {
                    MidiINPlugin.DisconnectDevice(midiInDevice);
                }
                midiInDevice = null;
            }

            if (midiOutDevice != null)
            {
                Debug.Log($"Closing midi OUT Port : {midiOutDevice.name}");
                if (!useVirtualPorts)
                {
                    MidiOUTPlugin.DisconnectDevice(midiOutDevice);
                }
                midiOutDevice = null;
            }
        }

        /// <summary>
        /// Called from Connect, from a version request, from a matching host reply, and from the
        /// first input in wait mode; each call raises OnIsOffline(false).
        /// </summary>
        public void GoOnLine()
        {
            isOffline = false;
            Debug.Log("OnLine...");
        }

        /// <summary>
        /// Marks offline before sending. SendSysEx ignores isOffline, so the 0x04 error message
        /// with the serial still goes out in challenge mode.
        /// </summary>
        public void GoOffLine()
        {
            isOffline = true;

            if (connection == Connection.CHALLANGE_RESPONSE)
            {
                sendBytes.Clear();
                sendBytes.Add(0x04);
                sendBytes.AddRange(serialNumberBytes);
                SendSysEx(sendBytes.ToArray(), true, "Sending : Host Connection Error...");
            }
            Debug.Log("OffLine...");
        }

        
        /// <summary>
        /// Needs at least four challenge bytes, and any extra bytes are ignored. Each result is
        /// masked with 0x7F so it remains a valid SysEx data byte. For example, {1,2,3,4} gives
        /// {5,5,123,47}: r1 = 1 + (2^0x0A=8) − 4 = 5; r3 = (4 − 12) ^ 3 = −5, &amp; 0x7F = 123; r4
        /// = (2 − 3) + (0x40 ^ 0xF0 = 176) = 175, &amp; 0x7F = 47. The local list shadows the field
        /// of the same name.
        /// </summary>
        private byte[] CalculateResponseFromChallenge(byte[] challengeBytes)
        {
            List<byte> responseBytes = new List<byte>();

            byte response1 = (byte)(((challengeBytes[0] + (challengeBytes[1] ^ 0x0A) - challengeBytes[3]) & 0x7F));
            byte response2 = (byte)((((challengeBytes[2] >> 4) ^ (challengeBytes[0] + challengeBytes[3])) & 0x7F));
            byte response3 = (byte)(((challengeBytes[3] - (challengeBytes[2] << 2)) ^ (challengeBytes[0] | challengeBytes[1])) & 0x7F);
            byte response4 = (byte)((((challengeBytes[1] - challengeBytes[2]) + ((challengeBytes[3] << 4) ^ 0xF0)) & 0x7F));

            responseBytes.Add(response1);
            responseBytes.Add(response2);
            responseBytes.Add(response3);
            responseBytes.Add(response4);

            return responseBytes.ToArray();
        }


        /// <summary>
        /// Handles every message from the shared input event but returns at once for other devices.
        /// </summary>
        private void MidiInput_MidiBytesEvent(byte[] bytes, int deviceId)
        {
            if (midiInDevice == null || midiInDevice.deviceId != deviceId)
                return;

            // In wait mode, any message from the IN device, even an empty one, brings the instance
            // online before its content is checked.
            if (connection == Connection.WAIT_FOR_MIDI_DATA && isOffline)
            {
                GoOnLine();
            }

            if (bytes == null || bytes.Length == 0) return;

            // This handshake section runs whether or not the instance is online. A SysEx with a
            // different header is logged next to the expected header and dropped without further
            // processing.
            if (bytes[0] == 0xF0 && bytes.Length >= 5)
            {
                if (!bytes.TakeOrDefault(headerBytes.Length).SequenceEqual(headerBytes))
                {
                    Debug.LogError("Header Sequence not Equal");
                    LogBytes(bytes);
                    LogBytes(headerBytes);
                    return;
                }

                // Answers a device query with the same host connection query Challange sends, but
                // without Live's select presses.
                if (bytes.Skip(5).TakeOrDefault(deviceQueryBytes.Length).SequenceEqual(deviceQueryBytes))
                {
                    LogReceived("Device Query.");
                    LogSent("Host Connection Query...");
                    sendBytes.Clear();
                    sendBytes.Add(0x01);
                    sendBytes.AddRange(serialNumberBytes);
                    sendBytes.AddRange(challengeBytes);
                    SendSysEx(sendBytes.ToArray());
                    return;
                }
                else if (bytes[5] == 0x02 && bytes.Length >= 18)
                {
                    LogReceived("Host Connection Reply.");
                    if (bytes.Skip(6).Take(7).SequenceEqual(serialNumberBytes) && bytes.Skip(13).Take(4).SequenceEqual(responseBytes))
                    {
                        LogSent("Host Connection Confirmation...");
                        sendBytes.Clear();
                        sendBytes.Add(0x03);
                        sendBytes.AddRange(serialNumberBytes);
                        SendSysEx(sendBytes.ToArray());

                        GoOnLine();
                    }
                    else
                    {
                        LogSent("Host Connection Error...");
                        sendBytes.Clear();
                        sendBytes.Add(0x04);
                        sendBytes.AddRange(serialNumberBytes);
                        SendSysEx(sendBytes.ToArray());

                        LogSent("Host Connection Query...");
                        sendBytes.Clear();
                        sendBytes.Add(0x01);
                        sendBytes.AddRange(serialNumberBytes);
                        sendBytes.AddRange(challengeBytes);
                        SendSysEx(sendBytes.ToArray());
                    }
                    return;
                }
                else if (bytes[5] == 0x13 && bytes.Length >= 8 && bytes.Skip(6).Take(2).SequenceEqual(versionQueryBytes))
                {
                    LogReceived("Version Request.");
                    LogSent("Version Reply...");
                    sendBytes.Clear();
                    sendBytes.Add(0x14);
                    sendBytes.AddRange(versionNumbeBytes);
                    SendSysEx(sendBytes.ToArray());

                    GoOnLine();
                    return;
                }
                else if (bytes[5] == 0x0F && bytes.Length >= 8 && bytes.Skip(6).Take(2).SequenceEqual(goOffLineQueryBytes))
                {
                    LogReceived("Go Offline.");

                    GoOffLine();
                    return;
                }
            }

            // From here on, any message is discarded while offline.
            if (isOffline)
            {
                return;
            }

            if (bytes.TakeOrDefault(5).SequenceEqual(headerBytes))
            {
                // Byte 5 is the command for the header-prefixed host messages below.
                byte commandByte = bytes.Skip(5).TakeOrDefault(1).First();
                if (commandByte == 0x61 && bytes.Length >= 7 && bytes[6] == 0xF7)
                {
                    LogReceived("Faders To Minimum.");
                    OnFadersToMinimum?.Invoke();
                    return;
                }
                else if (commandByte == 0x62 && bytes.Length >= 7 && bytes[6] == 0xF7)
                {
                    LogReceived("All LEDs Off.");
                    OnAllLedsOff?.Invoke();
                    return;
                }
                else if (commandByte == 0x63 && bytes.Length >= 7 && bytes[6] == 0xF7)
                {
                    LogReceived("Reset.");
                    OnReset?.Invoke();
                    return;
                }
                else if (commandByte == 0x12)
                {
                    LogReceived("SET_LCD");
                    byte startByte = bytes[6];
                    IEnumerable<byte> messageBytes = bytes.Skip(7);
                    int channel = startByte / 0x07;
                    while (messageBytes.Count() >= 7)
                    {
                        IEnumerable<byte> x = messageBytes.TakeOrDefault(7);
                        string text = System.Text.Encoding.ASCII.GetString(x.ToArray());
                        messageBytes = messageBytes.Skip(7);
                        LogReceived("TRACKNAME : " + channel.ToString() + " " + text);
                        OnTrackName?.Invoke((TrackID) channel, text);
                        channel++;
                    }
                    return;
                }
            }
            
            else
            {
                // Messages without this header are read as channel messages by their status byte.
                CommandEnum command = bytes[0].ToMidiCommand();

                switch (command)
                {
                    case CommandEnum.PITCH_WHEEL_CHANGE:
                    {
                        int channel = bytes[0] & 0x0F;
                        // Builds a 14-bit value from the two data bytes, first plus second shifted
                        // by 7, and then drops 4 bits. Example: bytes 0x00 and 0x40 give 8192 >> 4
                        // = 512, which is about 0.5 after dividing by 1023.
                        int faderValue  = ((bytes[1] + (bytes[2] << 7)) >> 4);
                        LogReceived("FADER_MOVED Track : " + channel);
                        OnFader?.Invoke((TrackID)channel, faderValue / 1023f);
                        return;
                    }
                    case CommandEnum.NOTE_ON:
                    {
						byte switchId = bytes[1];
						int switchState = 0;
						// Any velocity other than 0x7F or 0x01 leaves state 0.
						if (bytes[2] == 0x7F) //Note On
						{
							switchState = 0x01;
						}
						else if (bytes[2] == 0x01) //Note Flashing
						{
							switchState = 0x02;
						}
                        LogReceived("SET_LED : " +switchId + " " + ((SwitchID) switchId) + " " + switchState); 
                        OnSwitchOrLed?.Invoke((int) switchId, switchState);

                        // Maps note groups of eight to strip callbacks, subtracting the group
                        // base. Example: note 18 falls in 16 to 23, so OnMute gets track 2. Notes
                        // 40 and above only reach OnSwitchOrLed.
                        switch (switchId)
                        {
                            case >= 0 and < 8:
                                LogReceived("OnRecordReady Track : " + switchId);
                                OnRecordReady?.Invoke((TrackID) switchId, (SwitchState) switchState);
                                break;
                            case >= 8 and < 16:
                                LogReceived("OnSolo Track : " + switchId);
                                OnSolo?.Invoke((TrackID) (switchId - 8), (SwitchState) switchState);
                                break;
                            case >= 16 and < 24:
                                LogReceived("OnMute Track : " + switchId);
                                OnMute?.Invoke((TrackID) (switchId - 16), (SwitchState) switchState);
                                break;
                            case >= 24 and < 32:
                                LogReceived("OnSelect Track : " + switchId);
                                OnSelect?.Invoke((TrackID) (switchId - 24), (SwitchState) switchState);
                                break;
                            case >= 32 and < 40:
                                LogReceived("OnVSelect Track : " + switchId);
                                OnVSelect?.Invoke((TrackID) (switchId - 32), (SwitchState) switchState);
                                break;
                        }

                        return;
                    }
                    case CommandEnum.CONTROL_CHANGE:
                    {
                        // Controllers 0x30 to 0x3F address the V-pot rings. Example: data 0x52
                        // turns the centre LED on, with mode (0x10 >> 4) = 1 and value 2.
                        if ((bytes[1] & 0xF0) == 0x30)
                        {
                            int channel = bytes[1] & 0x0F;
                            byte vpotTicks = bytes[2];
                            bool vpotLedRingCenterLedOn = (bytes[2] & 0x40) == 0x40;
                            VPOTMode mode = (VPOTMode) ((bytes[2] & 0x30) >> 4);
                            int value = bytes[2] & 0x0F;
                            LogReceived("VPOT Channel : " + channel + " " + (int) vpotTicks);
                            OnVPot?.Invoke((TrackID) channel, (int) vpotTicks);
                            LogReceived("VPOT_LED_RING Track : " + channel + " " + vpotLedRingCenterLedOn + " " + mode + " " + value);
                            OnVPotLedRing?.Invoke((TrackID) channel, vpotLedRingCenterLedOn, mode, value);
                            return;
                        }
                        else if ((bytes[1] & 0xF0) == 0x40)
                        {
                            var channel = bytes[1] & 0x0F;
                            byte displayChar = bytes[2];
                            if (channel < 10)
                            {
                                LogReceived("SET_DISPLAY_TIMECODE : " + channel + " " + System.Text.Encoding.UTF8.GetString(new byte[1] {displayChar}));
                                OnTimeCode?.Invoke(channel, displayChar);
                            }
                            else
                            {
                                LogReceived("SET_DISPLAY_7SEG : " + channel + " " + System.Text.Encoding.UTF8.GetString(new byte[1] {displayChar}));
                                OnDisplay7Seg?.Invoke(channel, displayChar);
                            }
                            return;
                        }

                        break;
                    }
                    case CommandEnum.CHANNEL_PRESSURE:
                    {
                        LogReceived("SET_PEAK_LEVEL_RAW " + bytes[1] + " " + (bytes[1] & 0xF0) + " " + (bytes[1] & 0x0F));
                        // Example: a data byte of 0x3C gives track 3 and level 12; the top bit is
                        // masked out of the track.
                        var channel = (bytes[1] & 0x70) >> 4;
                        var meterLevel = bytes[1] & 0x0F;
                        LogReceived("SET_PEAK_LEVEL " + channel + " " + meterLevel);
                        OnPeakLevel?.Invoke((TrackID) channel, AudioChannel.All, meterLevel);
                        return;
                    }
                }
            }

            // Reached by unmatched header-prefixed SysEx, by CC outside 0x30 to 0x4F, and by
            // command types with no case above.
            bytes.Log(deviceId, "MCU NOT IMPLEMENTED");
        }

        /// <summary>
        /// Adds the header built from the model unless header is false, appends 0xF7, and sends. It
        /// does not check isOffline, which lets the handshake run while offline.
        /// </summary>
        private void SendSysEx(byte[] data, bool header = true, string debugMessage = null)
        {
            if (midiOutDevice == null) return;

            if (!string.IsNullOrEmpty(debugMessage))
            {
                Debug.Log(debugMessage);
            }

            var rawBytes = new List<byte>();
            if (header)
            {
                rawBytes.AddRange(new byte[] {0xF0, 0x00, 0x00, 0x66, (byte) model});
            }
            rawBytes.AddRange(data);
            rawBytes.Add(0xF7);
            MidiOut.SendData(rawBytes.ToArray(), midiOutDevice.deviceId);
            // Clears the shared buffer even when data came from elsewhere, so callers must not
            // rely on sendBytes after a send.
            sendBytes.Clear();
        }

        /// <summary>
        /// Sends note-on on channel 0 with velocity 0x7F to press and 0 to release.
        /// PRESSED_RELEASED recurses with the same force flag. Unless force is set, nothing is sent
        /// while offline.
        /// </summary>
        private void SetSwitch(SwitchID switchId, SwitchState state, bool force = false)
        {
            if (midiOutDevice == null) return;
            if (!force && isOffline) return; /* do check outside */

            switch (state)
            {
                case SwitchState.SWITCH_RELEASED:
                    MidiOut.NoteOn((int) switchId, 0, 0, midiOutDevice.deviceId);
                    break;

                case SwitchState.SWITCH_PRESSED:
                    MidiOut.NoteOn((int) switchId, 0x7f, 0, midiOutDevice.deviceId);
                    break;

                case SwitchState.SWITCH_PRESSED_RELEASED:
                    SetSwitch(switchId, SwitchState.SWITCH_PRESSED, force);
                    SetSwitch(switchId, SwitchState.SWITCH_RELEASED, force);
                    break;

                // States other than the three handled ones are only logged.
                default:
                    Debug.LogErrorFormat("Illegal SetSwitch({0:X}, {1:X}) detected!",
                                         state, switchId);
                    break;
            }
        }

        /// <summary>
        /// Uses the plain CONTROL_CHANGE status with no channel added, so it goes out on channel 0.
        /// </summary>
        private void SendControlChange(int data1, int data2)
        {
            if (isOffline || (midiOutDevice == null)) return;
            MidiOut.SendShortMessage(CommandEnum.CONTROL_CHANGE.ToInt(), data1, data2, midiOutDevice.deviceId);
        }

        /// <summary>
        /// Adds the channel to the status byte. Example: pitch 300 sends data1 300 &gt;&gt; 7 = 2
        /// and data2 300 &amp; 0x7F = 44.
        /// </summary>
        private void SendPitchWheelChange(int channel, int pitch)
        {
            if (isOffline || (midiOutDevice == null)) return;
            MidiOut.SendShortMessage(((int)CommandEnum.PITCH_WHEEL_CHANGE) + channel, pitch >> 7, pitch & 0x7f, midiOutDevice.deviceId);
        }

        /// <summary>
        /// The track index is added to controller 0x10, and counter-clockwise sets bit 0x40.
        /// Example: track 2, counter-clockwise, 3 ticks sends controller 0x12 with value 0x43.
        /// </summary>
        public void DoMoveVPot(TrackID trackId, VPOTDirection direction, int vpotTicks)
        {
            int channel = 0x10 + (int) trackId;
            int data2 = direction == VPOTDirection.COUNTER_CLOCKWISE
                           ? vpotTicks + 0x40   // vpot decrement value
                           : vpotTicks; // vpot increment value
            SendControlChange(channel, data2);
        }

        /// <summary>
        /// The fader index is used directly as the pitch-wheel channel.
        /// </summary>
        public void DoMoveFader(TrackID faderId, int faderValue)
        {
            SendPitchWheelChange((int) faderId, faderValue); // alle Fader (Masterfader: faderId = 8)
        }

        public void DoSwitchRecordReadyChannel(TrackID trackId, SwitchState switchState)
        {
            // Adds the track index to the group's base note, and the per-track methods below
            // follow the same pattern.
            SetSwitch((SwitchID)((int)SwitchID.LED_SWITCH_CHANNEL_RECORD_READY + (int)trackId), switchState, force: false);
        }

        public void DoSwitchSoloChannel(TrackID trackId, SwitchState switchState)
        {
            SetSwitch((SwitchID)((int)SwitchID.LED_SWITCH_CHANNEL_SOLO + (int)trackId), switchState, force: false);
        }

        public void DoSwitchMuteChannel(TrackID trackId, SwitchState switchState)
        {
            SetSwitch((SwitchID)((int)SwitchID.LED_SWITCH_CHANNEL_MUTE + (int)trackId), switchState, force: false);
        }

        public void DoSwitchSelectChannel(TrackID trackId, SwitchState switchState)
        {
            SetSwitch((SwitchID)((int)SwitchID.LED_SWITCH_CHANNEL_SELECT + (int)trackId), switchState, force: false);
        }
        
        public void DoSwitchVSelectChannel(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_CHANNEL_VSELECT, switchState);
        }

        public void DoSwitchFaderTouchChannel(TrackID trackId, SwitchState switchState)
        {
            SetSwitch((SwitchID)((int)SwitchID.SWITCH_CHANNEL_FADER_TOUCH + (int)trackId), switchState, force: false);
        }

        public void DoSwitchAssignmentTrack(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_ASSIGNMENT_TRACK, switchState, force: false);
        }

        public void DoSwitchAssignmentSend(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_ASSIGNMENT_SEND, switchState, force: false);
        }

        public void DoSwitchFaderBanksBankLeft(SwitchState switchState)
        {
            SetSwitch(SwitchID.SWITCH_FADER_BANKS_BANK_LEFT, switchState, force: false);
        }

        public void DoSwitchFaderBanksBankRight(SwitchState switchState)
        {
            SetSwitch(SwitchID.SWITCH_FADER_BANKS_BANK_RIGHT, switchState, force: false);
        }

        public void DoSwitchFaderBanksChannelLeft(SwitchState switchState)
        {
            SetSwitch(SwitchID.SWITCH_FADER_BANKS_CHANNEL_LEFT, switchState, force: false);
        }

        public void DoSwitchFaderBanksChannelRight(SwitchState switchState)
        {
            SetSwitch(SwitchID.SWITCH_FADER_BANKS_CHANNEL_RIGHT, switchState, force: false);
        }

        public void DoSwitchFlip(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_FLIP, switchState, force: false);
        }

        /// <summary>
        /// The select press-release is sent regardless of switchState, so the track is selected
        /// before the automation switch is touched.
        /// </summary>
        public void DoSwitchAutomationReadOff(TrackID trackId, SwitchState switchState)
        {
            DoSwitchSelectChannel(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
            SetSwitch(SwitchID.LED_SWITCH_AUTOMATION_READ_OFF, switchState, force: false);
        }

        public void DoSwitchAutomationWrite(TrackID trackId, SwitchState switchState)
        {
            DoSwitchSelectChannel(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
            SetSwitch(SwitchID.LED_SWITCH_AUTOMATION_WRITE, switchState, force: false);
        }

        public void DoSwitchAutomationTrim(TrackID trackId, SwitchState switchState)
        {
            DoSwitchSelectChannel(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
            SetSwitch(SwitchID.LED_SWITCH_AUTOMATION_TRIM, switchState, force: false);
        }

        public void DoSwitchAutomationTouch(TrackID trackId, SwitchState switchState)
        {
            DoSwitchSelectChannel(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
            SetSwitch(SwitchID.LED_SWITCH_AUTOMATION_TOUCH, switchState, force: false);
        }

        public void DoSwitchAutomationLatch(TrackID trackId, SwitchState switchState)
        {
            DoSwitchSelectChannel(trackId, SwitchState.SWITCH_PRESSED_RELEASED);
            SetSwitch(SwitchID.LED_SWITCH_AUTOMATION_LATCH, switchState, force: false);
        }
        
        public void DoSwitchUtilitiesUndo(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_UTILITIES_UNDO, switchState, force: false);
        }

        public void DoSwitchRewind(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_REWIND, switchState, force: false);
        }

        public void DoSwitchFastForward(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_FAST_FORWARD, switchState, force: false);
        }

        public void DoSwitchStop(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_STOP, switchState, force: false);
        }

        public void DoSwitchPlay(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_PLAY, switchState, force: false);
        }

        public void DoSwitchRecord(SwitchState switchState)
        {
            SetSwitch(SwitchID.LED_SWITCH_RECORD, switchState, force: false);
        }

        public void DoSwitchCursorLeft(SwitchState switchState)
        {
            SetSwitch(SwitchID.SWITCH_CURSOR_LEFT, switchState, force: false);
        }

        public void DoSwitchCursorRight(SwitchState switchState)
        {
            SetSwitch(SwitchID.SWITCH_CURSOR_RIGHT, switchState, force: false);
        }
    }
}
