/*
 * xUnit tests of the hub's MIDI control-surface side, for Pro Tools through HUI and Logic through
 * MCU. MidiINPlugin.Feed injects raw bytes on a named input port, and hub.MidiOut lists what was
 * sent on an output port as hex strings. Some tests drive the hub through the Settings panel and
 * OSC client commands. Others use HUIHostControl or MCUHostControl directly, on their own ports,
 * and record callbacks into a list. Hosts made here are kept in fields so that Dispose can
 * disconnect them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForieroEngine.MIDIUnified.Plugins;
using ForieroEngine.MIDIUnified.SysEx.HostControl;
using LanleVik;
using LanleVik.Network;
using LanleVik.Profiles;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    public class ProToolsTests : IDisposable
    {
        /// <summary>
        /// The first console's MIDI ports, as selected in the Settings dropdowns by
        /// ConnectProTools.
        /// </summary>
        const string DawIn = "ControlRoom In 1", DawOut = "ControlRoom Out 1";
        HUIHostControl hui;
        MCUHostControl mcu;

        // Hosts made here stay on MidiInput's static event until disconnected.
        public void Dispose()
        {
            hui?.Disconnect();
            mcu?.Disconnect();
        }

        [Fact]
        public void ClientCommandsBecomeHuiSwitchesAndFaderOnTheOutPort()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            ConnectProTools(hub);
            int sent = hub.MidiOut(DawOut).Length;

            client.Command(PlayerCommands.play);
            client.Command(PlayerCommands.faderMoved, 0, 2, 0.75f);
            client.Command(PlayerCommands.mute, 0, 3, 1);

            Assert.True(hub.Until(() => hub.MidiOut(DawOut).Length >= sent + 10));
            // HUI sends a switch as a zone select (B0 0F zone) plus a port message (B0 2F port),
            // with 0x40 set on press. Play is zone 0E, port 4, pressed and then released. The
            // fader 0.75 on track 2 becomes 14 bits: 0.75 × 16383 ≈ 12287, giving MSB 0x5F on CC
            // 02 and LSB 0x7F on CC 22. Mute on track 3 is zone 03, port 2.
            Assert.Equal(new[]
            {
                "B0 0F 0E", "B0 2F 44", "B0 0F 0E", "B0 2F 04",
                "B0 02 5F", "B0 22 7F",
                "B0 0F 03", "B0 2F 42", "B0 0F 03", "B0 2F 02"
            }, hub.MidiOut(DawOut).Skip(sent));
        }

        [Fact]
        public void HuiPingsBringTheConsoleOnlineAndTheirAbsenceTakesItOffline()
        {
            using var hub = new HubRun();
            Image indicator = Widget<Image>(hub, "Console 1 Ports/Indicator");
            // Connected without a ping, which leaves the controller offline until the Feed below.
            ConnectProTools(hub, ping: false);
            Assert.False(hub.Scene.DawProfiles.IsDawControllerConnected());

            // This is the HUI ping (note on 0, velocity 0). The test then expects the reply 90 00
            // 7F on the output port.
            MidiINPlugin.Feed(DawIn, 0x90, 0x00, 0x00);

            Assert.True(hub.Until(() => hub.Scene.DawProfiles.IsDawControllerConnected()));
            Assert.Contains("90 00 7F", hub.MidiOut(DawOut));
            Assert.Equal(DefaultSettings.IndicatorPositiveColor, indicator.color);
            Assert.Equal(DefaultSettings.IndicatorPositiveColor, Widget<Image>(hub, "Master Connection").color);
            // No more pings are fed, so the test waits for the connection to lapse, with the
            // indicator turning negative.
            Assert.True(hub.Until(() => !hub.Scene.DawProfiles.IsDawControllerConnected()));
            Assert.Equal(DefaultSettings.IndicatorNegativeColor, indicator.color);
        }

        [Fact]
        public void DawFaderAndStripNameReachTheClientOnceTheConsoleToolIsOn()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            ConnectProTools(hub);
            // Turns on the console tool for this client. The test expects DAW fader and name
            // updates to be forwarded only after this.
            client.Command(PlayerCommands.onToolsBeingToggled, (int)InteractableType.console, true);
            hub.Frames(0.3);

            // The fader on track 2 is MSB 0x5F and LSB 0x7F, which is 12287/16383 ≈ 0.74998. That
            // is why the check below is on 3 decimals.
            MidiINPlugin.Feed(DawIn, 0xB0, 0x02, 0x5F, 0xB0, 0x22, 0x7F);
            // This is a HUI SysEx with sub-id 0x10 (strip names) and channel byte 01 followed by
            // four characters. The client receives it as channel 1, "Kick", 0.
            MidiINPlugin.Feed(DawIn, 0xF0, 0x00, 0x00, 0x66, 0x05, 0x00, 0x10, 0x01, (byte)'K', (byte)'i', (byte)'c', (byte)'k', 0xF7);

            Assert.True(hub.Until(() => client.Got(HubMessageType.DawVolFaderMove).Any() && client.Got(HubMessageType.DawTrackName).Any()));
            object[] fader = client.Got(HubMessageType.DawVolFaderMove).Single().Args;
            Assert.Equal(2, fader[0]);
            Assert.Equal(0.75f, (float)fader[1], 3);
            Assert.Equal(new object[] { 1, "Kick", 0 }, client.Got(HubMessageType.DawTrackName).Single().Args);
        }

        [Fact]
        public void McuTurnsAFaderMoveIntoPitchBendAndAFedSwitchAndFaderIntoTheirCallbacks()
        {
            using var hub = new HubRun();
            // MCU runs on its own third port pair, so the hub's first console ports are not
            // involved.
            mcu = new MCUHostControl(MCUHostControl.DAW.MCU_LOGIC, MCUHostControl.Model.MackieControl,
                MCUHostControl.Connection.ASSUME_SUCCESSFUL_CONNECTION, "1.0", "ControlRoom In 3", "ControlRoom Out 3", true);
            var seen = new List<string>();
            mcu.OnMute = (track, state) => seen.Add($"mute {(int)track} {state}");
            mcu.OnFader = (track, value) => seen.Add($"fader {(int)track} {value}");
            mcu.Connect();

            mcu.MoveFader((TrackID)2, 1f);
            // Note 0x12 with velocity 7F is reported as a mute press on track 2. Pitch bend E1 7F
            // 7F, at full scale on channel 1, is reported as fader 1 at 1.
            MidiINPlugin.Feed("ControlRoom In 3", 0x90, 0x12, 0x7F, 0xE1, 0x7F, 0x7F);

            // Moving the fader to 1 on track 2 goes out as pitch bend on channel 2, with LSB 00
            // and MSB 7F.
            Assert.Equal(new[] { "E2 00 7F" }, hub.MidiOut("ControlRoom Out 3"));
            Assert.True(hub.Until(() => seen.Count == 2));
            Assert.Equal(new[] { "mute 2 SWITCH_PRESSED", "fader 1 1" }, seen);
        }

        [Fact]
        public void HuiFaderEndsAndVPotDirectionsOnTheWire()
        {
            using var hub = new HubRun();
            OnlineHui(hub);
            int sent = hub.MidiOut().Length;

            hui.MoveFader((TrackID)0, 0f);
            hui.MoveFader((TrackID)7, 1f);
            hui.MoveVPot((TrackID)1, VPOTDirection.COUNTER_CLOCKWISE, 3);
            hui.MoveVPot((TrackID)1, (VPOTDirection)0, 3);

            // Faders use CC track and CC 0x20+track, so 0 gives 00 00 and 1 gives 7F 7F. V-pot 1
            // uses CC 0x41 with step count 3. Counter-clockwise sends 03, and direction 0 sets
            // 0x40 on it, giving 43.
            Assert.Equal(new[] { "B0 00 00", "B0 20 00", "B0 07 7F", "B0 27 7F", "B0 41 03", "B0 41 43" },
                hub.MidiOut().Skip(sent));
        }

        [Fact]
        public void HuiMessagesFromTheDawBecomeCallbacks()
        {
            using var hub = new HubRun();
            OnlineHui(hub);
            var seen = new List<string>();
            hui.OnFader = (track, value) => seen.Add($"fader {(int)track} {value}");
            hui.OnTrackName = (track, name) => seen.Add($"name {(int)track} {name}");
            hui.OnMute = (track, state) => seen.Add($"mute {(int)track} {state}");
            hui.OnPeakLevel = (track, side, level) => seen.Add($"meter {(int)track} {side} {level}");

            // Two faders, each as MSB then LSB: track 3 at full scale and track 4 at zero.
            MidiINPlugin.Feed("ControlRoom In 2", 0xB0, 0x03, 0x7F, 0xB0, 0x23, 0x7F, 0xB0, 0x04, 0x00, 0xB0, 0x24, 0x00);
            MidiINPlugin.Feed("ControlRoom In 2", 0xF0, 0x00, 0x00, 0x66, 0x05, 0x00, 0x10,
                0x00, (byte)'K', (byte)'i', (byte)'c', (byte)'k', 0x01, (byte)'B', (byte)'a', (byte)'s', (byte)'s', 0xF7);
            // A SysEx with sub-id 0x12 is fed here, but no callback is set for it. The six
            // expected entries show that it produces none of the recorded callbacks.
            MidiINPlugin.Feed("ControlRoom In 2", 0xF0, 0x00, 0x00, 0x66, 0x05, 0x00, 0x12, 0x00, (byte)'T', (byte)'e', (byte)'x', (byte)'t', 0xF7);
            // Zone 0C, port 2C 42 is a mute press on zone 3. In the aftertouch A0 02 1C, the level
            // is 12 in the low nibble, with the 0x10 bit reported as the right side.
            MidiINPlugin.Feed("ControlRoom In 2", 0xB0, 0x0C, 0x03, 0xB0, 0x2C, 0x42, 0xA0, 0x02, 0x1C);

            Assert.True(hub.Until(() => seen.Count >= 6));
            // After the six awaited callbacks, the hub runs on a little longer so that any extra
            // callback would show up in the comparison.
            hub.Frames(0.2);
            Assert.Equal(new[] { "fader 3 1", "fader 4 0", "name 0 Kick", "name 1 Bass", "mute 3 SWITCH_PRESSED", "meter 2 Right 12" }, seen);
        }

        [Fact]
        public void HuiIsSilentOfflineAndStaysOnlineWhilePingsKeepComing()
        {
            using var hub = new HubRun();
            hui = new HUIHostControl(HUIHostControl.DAW.HUI_PROTOOLS, "1.0", "ControlRoom In 2", "ControlRoom Out 2", true);
            var offline = new List<bool>();
            float fader = -1;
            hui.OnIsOffline = offline.Add;
            hui.OnFader = (track, value) => fader = value;
            hui.Connect();

            // Before any ping, Play sends nothing and a fed fader gives no callback. So the host
            // stays silent while offline.
            hui.Play();
            MidiINPlugin.Feed("ControlRoom In 2", 0xB0, 0x00, 0x7F, 0xB0, 0x20, 0x7F);
            hub.Frames(0.2);
            Assert.Empty(hub.MidiOut());
            Assert.Equal(-1, fader);

            MidiINPlugin.Feed("ControlRoom In 2", 0x90, 0x00, 0x00);
            // The two pings are 1.5 s apart and the host stays online. Only one false is recorded
            // after 3 s. The second offline report, true, comes only once the pings stop.
            hub.Frames(1.5);
            MidiINPlugin.Feed("ControlRoom In 2", 0x90, 0x00, 0x00);
            hub.Frames(1.5);
            Assert.Equal(new[] { false }, offline);
            Assert.True(hub.Until(() => offline.Count == 2));
            Assert.Equal(new[] { false, true }, offline);
        }

        // PROTOOLS_HUI and the first console's ports chosen in the settings, Connect clicked, then the DAW's first ping.
        static void ConnectProTools(HubRun hub, bool ping = true)
        {
            // Choosing PROTOOLS_HUI by its enum value assumes the dropdown's options are in enum
            // order.
            Widget<Dropdown>(hub, "DAW").value = (int)DAWProfile.PROTOOLS_HUI;
            Widget<Dropdown>(hub, "Console 1 Ports/In Port").Choose(DawIn);
            Widget<Dropdown>(hub, "Console 1 Ports/Out Port").Choose(DawOut);
            Widget<Button>(hub, "Connect").onClick.Invoke();
            if (!ping) return;
            MidiINPlugin.Feed(DawIn, 0x90, 0x00, 0x00);
            Assert.True(hub.Until(() => hub.Scene.DawProfiles.IsDawControllerConnected()));
        }

        void OnlineHui(HubRun hub)
        {
            // Uses the second port pair, which is separate from the first console's ports used
            // through the Settings panel.
            hui = new HUIHostControl(HUIHostControl.DAW.HUI_PROTOOLS, "1.0", "ControlRoom In 2", "ControlRoom Out 2", true);
            hui.Connect();
            MidiINPlugin.Feed("ControlRoom In 2", 0x90, 0x00, 0x00);
            // Feeds one ping and waits until the host reports online, because offline hosts
            // neither send nor call back.
            Assert.True(hub.Until(() => !hui.isOffline));
        }

        static T Widget<T>(HubRun hub, string path) => hub.Scene.Panel("Settings").Find(path).GetComponent<T>();
    }
}
