/*
 * Acts as a Mackie HUI control surface for a DAW over a pair of MIDI ports. It turns the
 * IHostControl calls into HUI control changes and the DAW's HUI messages into the On* callbacks.
 * Connect opens the ports, subscribes to MidiInput.MidiBytesEvent and creates a GameObject whose
 * OnlineWatch checks the ping timer every frame. The link is online from the first ping and goes
 * offline after PingTimeout seconds without one; while offline nothing is sent and only pings are
 * read. Parsing keeps state across messages: each strip's high fader byte, the pending LED zone,
 * the focus track and the lit automation mode.
 */
using System;
using System.Text;
using ForieroEngine.MIDIUnified.Plugins;
using UnityEngine;

// Mackie HUI, the hub being the control surface (bytes in hex; s = strip 0-7, z = zone, p = port).
//
//   DAW -> surface                               surface -> DAW
//   90 00 00            ping, about once a second  90 00 7F            ping reply
//   B0 0C z, B0 2C 4p/0p  LED on/off                 B0 0F z, B0 2F 4p/0p  switch press/release
//   B0 0s hi, B0 2s lo  fader, 14 bits             B0 0s hi, B0 2s lo  fader, 14 bits
//   B0 1s v             V-Pot ring: 40 centre LED,  B0 4s 40+n / n      V-Pot n ticks clockwise /
//                       bits 4-5 mode, 0-3 position                     counter-clockwise
//   A0 s (side<<4 | level)  meter: side 0 left, 1 right; level 0-C
//   F0 00 00 66 05 00 10 s c1 c2 c3 c4 F7  4-character strip name (s c1..c4 may repeat)
//
//   zone   port 0    1        2        3       4       5       6        7
//   00-07  touch     select   mute     solo    auto    v-sel   insert   rec-arm   (zone = strip)
//   08     ctrl      shift    editmode undo    alt     option  edittool save
//   0A     chan <    bank <   chan >   bank >
//   0B     output    input    pan      send E  send D  send C  send B   send A
//   0E     talkback  rewind   fast-fwd stop    play    record
//   0F     rtz       end      online   loop    q-punch
//   18     trim      latch    read     off     write   touch            (automation mode)
namespace ForieroEngine.MIDIUnified.SysEx.HostControl
{
    public class HUIHostControl : IHostControl
    {
        public enum DAW
        {
            HUI_PROTOOLS
        }

        const byte ZoneBanks = 0x0A, ZoneAssign = 0x0B, ZoneTransport = 0x0E, ZoneTransport2 = 0x0F, ZoneKeys = 0x08, ZoneAutoMode = 0x18;
        const byte PortTouch = 0, PortSelect = 1, PortMute = 2, PortSolo = 3, PortAuto = 4, PortVSelect = 5, PortRecordReady = 7;
        /// <summary>
        /// Port numbers repeat across zones, so a port only has meaning together with its zone:
        /// port 1 is rewind in zone 0E but end in zone 0F, and port 3 is stop in 0E but undo in 08.
        /// </summary>
        const byte PortRewind = 1, PortFastForward = 2, PortStop = 3, PortPlay = 4, PortRecord = 5, PortReturnToZero = 0, PortEnd = 1, PortUndo = 3, PortPan = 2;
        /// <summary>
        /// Seconds of real time. The pings come about once a second, so if the last ping arrived at
        /// t = 2.0 the link goes offline only once the clock passes 4.5.
        /// </summary>
        const float PingTimeout = 2.5f;
        /// <summary>
        /// Incoming SysEx must match this prefix byte for byte before any strip name is read.
        /// </summary>
        static readonly byte[] stripNameHeader = { 0xF0, 0x00, 0x00, 0x66, 0x05, 0x00, 0x10 };

        public readonly DAW daw;
        public readonly string versionNumber;
        public readonly string midiInDeviceName;
        public readonly string midiOutDeviceName;
        /// <summary>
        /// When set, Connect opens virtual ports under the given names instead of connecting to
        /// existing devices, and Disconnect skips DisconnectDevice for them.
        /// </summary>
        public readonly bool useVirtualPorts;
        /// <summary>
        /// Only affects LogReceived; outgoing messages and state changes are logged regardless.
        /// </summary>
        public bool log;

        /// <summary>
        /// Both devices are null until Connect finds them; SendControlChange and the input filter
        /// check for null first.
        /// </summary>
        MidiDevice midiInDevice;
        MidiDevice midiOutDevice;
        OnlineWatch onlineWatch;
        /// <summary>
        /// The time of the last ping, compared by CheckPing with Time.realtimeSinceStartup.
        /// </summary>
        float lastPingTime;
        /// <summary>
        /// Holds the zone from the last CC 0C until a CC 2C names the port. It starts at 0, so a 2C
        /// arriving first is read as strip 0.
        /// </summary>
        byte ledZone;
        /// <summary>
        /// The high 7 bits of each strip's fader (index 0-7), kept until that strip's low byte
        /// arrives and completes the value.
        /// </summary>
        readonly byte[] faderHigh = new byte[8];
        /// <summary>
        /// Set by ChangeAutomationPerTrack and by a strip's select LED turning on; never cleared
        /// here.
        /// </summary>
        TrackID focusTrack = TrackID.Undefined;
        /// <summary>
        /// The automation mode whose LED the DAW last turned on, or null once that LED goes off.
        /// </summary>
        AutoMode? autoModeLit;

        /// <summary>
        /// Starts true, so nothing is sent until the first ping arrives.
        /// </summary>
        public bool isOffline { get; private set; } = true;

        public Action<bool> OnIsOffline { get; set; }
        public Action<TrackID, SwitchState> OnRecordReady { get; set; }
        public Action<TrackID, SwitchState> OnSolo { get; set; }
        public Action<TrackID, SwitchState> OnMute { get; set; }
        public Action<TrackID, SwitchState> OnAuto { get; set; }
        public Action<TrackID, float> OnFader { get; set; }
        public Action<TrackID, int> OnVPot { get; set; }
        public Action<TrackID, bool, VPOTMode, int> OnVPotLedRing { get; set; }
        public Action<Transport, SwitchState> OnTransport { get; set; }
        public Action<TrackID, AudioChannel, int> OnPeakLevel { get; set; }
        public Action<TrackID, string> OnTrackName { get; set; }
        public Action<TrackID, AutoMode, bool> OnAutoMode { get; set; }
        public Action<TrackID, AutoMode> OnAutoModeAnswer { get; set; }

        /// <summary>
        /// Only stores the settings; no port is opened until Connect.
        /// </summary>
        public HUIHostControl(DAW daw, string versionNumber, string midiInDeviceName, string midiOutDeviceName, bool useVirtualPorts = false, bool log = false)
        {
            this.daw = daw;
            this.versionNumber = versionNumber;
            this.midiInDeviceName = midiInDeviceName;
            this.midiOutDeviceName = midiOutDeviceName;
            this.useVirtualPorts = useVirtualPorts;
            this.log = log;
        }

        public void Connect()
        {
            Debug.Log($"Opening midi IN port : {midiInDeviceName}");
            midiInDevice = useVirtualPorts
                ? new MidiDevice { name = midiInDeviceName, deviceId = MidiINPlugin.OpenVirtualPort(midiInDeviceName, debug: false) }
                : MidiINPlugin.ConnectDeviceByName(midiInDeviceName, false);
            // If IN fails, nothing else is opened or subscribed. If OUT fails, the IN device stays
            // assigned but no input handler or watcher exists.
            if (midiInDevice == null)
            {
                Debug.LogError($"Midi IN port does not exists : {midiInDeviceName}");
                return;
            }

            Debug.Log($"Opening midi OUT port : {midiOutDeviceName}");
            midiOutDevice = useVirtualPorts
                ? new MidiDevice { name = midiOutDeviceName, deviceId = MidiOUTPlugin.OpenVirtualPort(midiOutDeviceName, debug: false) }
                : MidiOUTPlugin.ConnectDeviceByName(midiOutDeviceName, false);
            if (midiOutDevice == null)
            {
                Debug.LogError($"Midi OUT port does not exists : {midiOutDeviceName}");
                return;
            }

            MidiInput.MidiBytesEvent += MidiInput_MidiBytesEvent;
            // A new GameObject per connection, named after the IN port; its Update drives
            // CheckPing every frame.
            onlineWatch = new GameObject("HUI " + midiInDeviceName).AddComponent<OnlineWatch>();
            onlineWatch.host = this;
            Debug.Log("Waiting for the HUI ping from the host...");
        }

        public void Disconnect()
        {
            Debug.Log("Disconnecting...");
            // Called first so OnIsOffline fires and SendControlChange stops sending before the
            // ports are closed.
            SetOffline(true);
            MidiInput.MidiBytesEvent -= MidiInput_MidiBytesEvent;
            if (onlineWatch != null) UnityEngine.Object.Destroy(onlineWatch.gameObject);
            onlineWatch = null;
            if (midiInDevice != null && !useVirtualPorts) MidiINPlugin.DisconnectDevice(midiInDevice);
            if (midiOutDevice != null && !useVirtualPorts) MidiOUTPlugin.DisconnectDevice(midiOutDevice);
            midiInDevice = null;
            midiOutDevice = null;
        }

        void SetOffline(bool offline)
        {
            // Returns early on no change, so repeated pings fire OnIsOffline only on the first
            // transition.
            if (isOffline == offline) return;
            isOffline = offline;
            Debug.Log(offline ? "OffLine..." : "OnLine...");
            OnIsOffline?.Invoke(offline);
        }

        void CheckPing()
        {
            if (!isOffline && Time.realtimeSinceStartup - lastPingTime > PingTimeout) SetOffline(true);
        }

        sealed class OnlineWatch : MonoBehaviour
        {
            public HUIHostControl host;
            void Update() => host?.CheckPing();
        }

        /// <summary>
        /// A press-and-release sends two switch messages, four control changes in all.
        /// </summary>
        public void Play() => SetSwitch(ZoneTransport, PortPlay, SwitchState.SWITCH_PRESSED_RELEASED);
        public void Stop() => SetSwitch(ZoneTransport, PortStop, SwitchState.SWITCH_PRESSED_RELEASED);
        public void Record() => SetSwitch(ZoneTransport, PortRecord, SwitchState.SWITCH_PRESSED_RELEASED);
        /// <summary>
        /// Fast forward and rewind send a press or a release on its own, so the switch can be held
        /// between calls.
        /// </summary>
        public void FastForward(bool onOff) => SetSwitch(ZoneTransport, PortFastForward, onOff ? SwitchState.SWITCH_PRESSED : SwitchState.SWITCH_RELEASED);
        public void Rewind(bool onOff) => SetSwitch(ZoneTransport, PortRewind, onOff ? SwitchState.SWITCH_PRESSED : SwitchState.SWITCH_RELEASED);
        public void ReturnToBeginning() => SetSwitch(ZoneTransport2, PortReturnToZero, SwitchState.SWITCH_PRESSED_RELEASED);
        public void ReturnToEnd() => SetSwitch(ZoneTransport2, PortEnd, SwitchState.SWITCH_PRESSED_RELEASED);
        public void Undo() => SetSwitch(ZoneKeys, PortUndo, SwitchState.SWITCH_PRESSED_RELEASED);

        public void ChannelMoveLeft() => SetSwitch(ZoneBanks, 0, SwitchState.SWITCH_PRESSED_RELEASED);
        public void BankLeft() => SetSwitch(ZoneBanks, 1, SwitchState.SWITCH_PRESSED_RELEASED);
        public void ChannelMoveRight() => SetSwitch(ZoneBanks, 2, SwitchState.SWITCH_PRESSED_RELEASED);
        public void BankRight() => SetSwitch(ZoneBanks, 3, SwitchState.SWITCH_PRESSED_RELEASED);

        /// <summary>
        /// The track's number is used as its zone, as strips 0-7 are zones 00-07.
        /// </summary>
        public void SelectTrack(TrackID trackID) => SetSwitch((byte)trackID, PortSelect, SwitchState.SWITCH_PRESSED_RELEASED);
        public void MuteTrack(TrackID trackID) => SetSwitch((byte)trackID, PortMute, SwitchState.SWITCH_PRESSED_RELEASED);
        public void SoloTrack(TrackID trackID) => SetSwitch((byte)trackID, PortSolo, SwitchState.SWITCH_PRESSED_RELEASED);
        public void RecordReadyTrack(TrackID trackID) => SetSwitch((byte)trackID, PortRecordReady, SwitchState.SWITCH_PRESSED_RELEASED);
        /// <summary>
        /// Touch is sent pressed and released separately, so it can bracket a series of MoveFader
        /// calls.
        /// </summary>
        public void FaderPressed(TrackID trackID) => SetSwitch((byte)trackID, PortTouch, SwitchState.SWITCH_PRESSED);
        public void FaderReleased(TrackID trackID) => SetSwitch((byte)trackID, PortTouch, SwitchState.SWITCH_RELEASED);

        // V-Select on the first strip, as MCUHostControl does.
        public void GlobalVSelect() => SetSwitch(0, PortVSelect, SwitchState.SWITCH_PRESSED_RELEASED);

        public void MoveFader(TrackID trackID, float value)
        {
            // Value 0.5 gives 0.5 × 16383 = 8191.5, rounded to 8192; the high byte 8192 >> 7 = 64
            // is sent on CC s and the low byte 0 on CC 0x20 + s. Values outside 0-1 are clamped
            // first.
            int position = Mathf.RoundToInt(Mathf.Clamp01(value) * 0x3FFF);
            SendControlChange((int)trackID, position >> 7);
            SendControlChange(0x20 + (int)trackID, position & 0x7F);
        }

        public void MoveVPot(TrackID trackID, VPOTDirection direction, int tick)
        {
            // Masking keeps the tick at 0-63 so adding 0x40 stays within 7 bits: tick 70 becomes
            // 6. Clockwise 3 sends 0x43, counter-clockwise 3 sends 0x03.
            tick &= 0x3F;
            SendControlChange(0x40 + (int)trackID, direction == VPOTDirection.COUNTER_CLOCKWISE ? tick : 0x40 + tick);
        }

        // Back to the faders on the tracks' volume and the V-Pots on pan.
        public void ToggleTrackMode() => SetSwitch(ZoneAssign, PortPan, SwitchState.SWITCH_PRESSED_RELEASED);

        // HUI has no flip: the send switches (SelectSendMode) change the view themselves.
        public void ToggleSendMode()
        {
        }

        // Send A..E (1..5) are ports 7..3 of the assign zone; VOL is pan.
        public void SelectSendMode(SendMode sendMode)
        {
            // Any other SendMode value sends nothing.
            if (sendMode == SendMode.VOL) ToggleTrackMode();
            else if (sendMode >= SendMode.SendA && sendMode <= SendMode.SendE) SetSwitch(ZoneAssign, (byte)(8 - (int)sendMode), SwitchState.SWITCH_PRESSED_RELEASED);
        }

        // The strip's AUTO switch (its LED flashes), then the mode switch.
        public void ChangeAutomationPerTrack(TrackID trackId, AutoMode autoMode)
        {
            // Recorded so the automation LED that the DAW lights in reply is reported for this
            // track.
            focusTrack = trackId;
            SetSwitch((byte)trackId, PortAuto, SwitchState.SWITCH_PRESSED_RELEASED);
            SetSwitch(ZoneAutoMode, AutoModePort(autoMode), SwitchState.SWITCH_PRESSED_RELEASED);
        }

        // HUI cannot be asked: answers with the mode the DAW last lit for the track in focus.
        public void GetAutoState()
        {
            // Answers nothing until a track has focus and a mode LED is lit.
            if (focusTrack != TrackID.Undefined && autoModeLit.HasValue) OnAutoModeAnswer?.Invoke(focusTrack, autoModeLit.Value);
        }

        // The automation mode switches, by their port in the auto-mode zone.
        static readonly AutoMode[] autoModeOfPort = { AutoMode.Trim, AutoMode.Latch, AutoMode.Read, AutoMode.Off, AutoMode.Write, AutoMode.Touch };

        /// <summary>
        /// The mode's index in autoModeOfPort is its port: Write gives 4.
        /// </summary>
        static byte AutoModePort(AutoMode mode) => (byte)Array.IndexOf(autoModeOfPort, mode);

        void SetSwitch(byte zone, byte port, SwitchState state)
        {
            // A press-and-release recurses into a press and then a release. Play sends B0 0F 0E,
            // B0 2F 44, then B0 0F 0E, B0 2F 04.
            if (state == SwitchState.SWITCH_PRESSED_RELEASED)
            {
                SetSwitch(zone, port, SwitchState.SWITCH_PRESSED);
                SetSwitch(zone, port, SwitchState.SWITCH_RELEASED);
                return;
            }
            SendControlChange(0x0F, zone);
            SendControlChange(0x2F, (state == SwitchState.SWITCH_PRESSED ? 0x40 : 0x00) | port);
        }

        void SendControlChange(int data1, int data2)
        {
            // Drops the message silently while offline or unconnected, so every outgoing command
            // does nothing before the first ping.
            if (isOffline || midiOutDevice == null) return;
            MidiOut.SendShortMessage(CommandEnum.CONTROL_CHANGE.ToInt(), data1, data2, midiOutDevice.deviceId);
        }

        void LogReceived(string message)
        {
            if (log) Debug.Log("HUI received : " + message);
        }

        void MidiInput_MidiBytesEvent(byte[] bytes, int deviceId)
        {
            // Only bytes from the opened IN device are handled; empty messages are ignored.
            if (midiInDevice == null || midiInDevice.deviceId != deviceId || bytes.Length == 0) return;

            if (bytes.Length == 3 && bytes[0] == 0x90 && bytes[1] == 0x00 && bytes[2] == 0x00)
            {
                lastPingTime = Time.realtimeSinceStartup;
                // The reply goes straight to MidiOut rather than through SendControlChange's
                // offline check, so even the first ping, which arrives while offline, is answered.
                if (midiOutDevice != null) MidiOut.NoteOn(0x00, 0x7F, 0, midiOutDevice.deviceId);
                SetOffline(false);
                return;
            }

            // Until the first ping, everything except pings is ignored.
            if (isOffline) return;

            // SysEx is checked before the length test because strip-name messages are longer than
            // three bytes.
            if (bytes[0] == 0xF0)
            {
                ReceiveSysEx(bytes);
                return;
            }
            if (bytes.Length < 3) return;

            switch (bytes[0].ToMidiCommand())
            {
                case CommandEnum.CONTROL_CHANGE:
                    ReceiveControlChange(bytes[1], bytes[2]);
                    break;
                case CommandEnum.AfterTouch:
                {
                    var track = (TrackID)bytes[1];
                    // The data byte packs side and level: 0x1A reads as the right side at level
                    // 10.
                    var side = (bytes[2] & 0x10) == 0 ? AudioChannel.Left : AudioChannel.Right;
                    OnPeakLevel?.Invoke(track, side, bytes[2] & 0x0F);
                    break;
                }
            }
        }

        /// <summary>
        /// Controllers 00-07 carry fader high bytes, 20-27 fader low bytes, 10-17 V-Pot rings, 0C
        /// the LED zone and 2C the LED port; other controllers are ignored.
        /// </summary>
        void ReceiveControlChange(byte controller, byte value)
        {
            if (controller < 0x08)
            {
                // No event fires here; OnFader waits for the low byte.
                faderHigh[controller] = value;
            }
            else if (controller >= 0x20 && controller < 0x28)
            {
                int strip = controller - 0x20;
                // With high byte 0x40 and low byte 0, this gives 8192 / 16383 ≈ 0.50003.
                float position = ((faderHigh[strip] << 7) | value) / (float)0x3FFF;
                LogReceived("FADER " + strip + " " + position);
                OnFader?.Invoke((TrackID)strip, position);
            }
            else if (controller >= 0x10 && controller < 0x18)
            {
                LogReceived("VPOT_LED_RING " + (controller - 0x10) + " " + value);
                // Value 0x5A gives the centre LED on (bit 0x40), mode (0x10 >> 4) = 1 and position
                // 0x0A = 10.
                OnVPotLedRing?.Invoke((TrackID)(controller - 0x10), (value & 0x40) != 0, (VPOTMode)((value & 0x30) >> 4), value & 0x0F);
            }
            else if (controller == 0x0C)
            {
                ledZone = value;
            }
            else if (controller == 0x2C)
            {
                // The low nibble is the port and bit 0x40 is on/off: 0x43 means port 3 lit in the
                // pending zone.
                ReceiveLed(ledZone, (byte)(value & 0x0F), (value & 0x40) != 0);
            }
        }

        void ReceiveLed(byte zone, byte port, bool on)
        {
            LogReceived("LED zone " + zone + " port " + port + " " + on);
            var state = on ? SwitchState.SWITCH_PRESSED : SwitchState.SWITCH_RELEASED;
            // Touch and V-Select LEDs on a strip, and rewind and fast forward in the transport
            // zone, are not reported.
            if (zone < 0x08)
            {
                var track = (TrackID)zone;
                switch (port)
                {
                    case PortSelect:
                        // Only a lit select LED moves the focus; an unlit one leaves it.
                        if (on) focusTrack = track;
                        break;
                    case PortMute: OnMute?.Invoke(track, state); break;
                    case PortSolo: OnSolo?.Invoke(track, state); break;
                    case PortAuto: OnAuto?.Invoke(track, state); break;
                    case PortRecordReady: OnRecordReady?.Invoke(track, state); break;
                }
            }
            else if (zone == ZoneTransport)
            {
                switch (port)
                {
                    case PortStop: OnTransport?.Invoke(Transport.Stop, state); break;
                    case PortPlay: OnTransport?.Invoke(Transport.Play, state); break;
                    case PortRecord: OnTransport?.Invoke(Transport.Record, state); break;
                }
            }
            else if (zone == ZoneAutoMode && port < autoModeOfPort.Length)
            {
                var mode = autoModeOfPort[port];
                if (on) autoModeLit = mode;
                else if (autoModeLit == mode) autoModeLit = null;
                OnAutoMode?.Invoke(focusTrack, mode, on);
                // An answer goes out only when a mode lights and a track has focus; OnAutoMode
                // fires either way.
                if (on && focusTrack != TrackID.Undefined) OnAutoModeAnswer?.Invoke(focusTrack, mode);
            }
        }

        void ReceiveSysEx(byte[] bytes)
        {
            for (int i = 0; i < stripNameHeader.Length; i++)
                if (bytes.Length <= i || bytes[i] != stripNameHeader[i]) return;

            // The names come in groups of five bytes (strip, then four characters) until F7 or
            // until fewer than five bytes remain. A seven-byte header followed by 00 'A' 'B' 'C'
            // 'D' F7 yields one name, "ABCD", for strip 0.
            for (int i = stripNameHeader.Length; i + 5 <= bytes.Length && bytes[i] != 0xF7; i += 5)
            {
                // ASCII decoding turns any byte above 0x7F into '?'.
                string name = Encoding.ASCII.GetString(bytes, i + 1, 4);
                LogReceived("TRACKNAME " + bytes[i] + " " + name);
                OnTrackName?.Invoke((TrackID)bytes[i], name);
            }
        }
    }
}
