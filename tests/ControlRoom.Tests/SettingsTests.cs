/*
 * Drives the hub through its settings screens and checks that the choice of DAW, MIDI ports,
 * console count, device connections, meter filter and fader resolution takes effect. Where a
 * setting should also return at the next start, the test runs the hub twice. The first run's
 * DataPath is passed to the second run, and GameFileManager.gameData is usually set to null in
 * between so the second start must read the saved file. Helpers reach private widgets through
 * Kit.Get by field name, simulate clicks by calling pointer-click handlers directly, and count the
 * OSC messages a connected client receives.
 */
using System.Linq;
using ForieroEngine.MIDIUnified.Plugins;
using Hub;
using LanleVik;
using LanleVik.Network;
using LanleVik.Profiles;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    public class SettingsTests
    {
        static Dropdown Dropdown(HubRun hub, string field) => Kit.Get<Dropdown>(hub.Scene.DawProfiles, field);

        /// <summary>
        /// Reads the label of the selected option, so it throws if value is outside options, for
        /// example when the list is empty.
        /// </summary>
        static string Shown(Dropdown dropdown) => dropdown.options[dropdown.value].text;

        /// <summary>A click on a widget reaches each of its pointer-click handlers, as Unity's event system sends it.</summary>
        static void Click(Component widget)
        {
            // GetComponents returns every click handler on the widget's own GameObject. The event
            // data passed is null, so these handlers must not read it.
            foreach (IPointerClickHandler handler in widget.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(null);
        }

        /// <summary>Starts the hub and runs it until the DAW profile manager has filled its dropdowns and loaded the settings,
        /// and the MIDI ports are open.</summary>
        static HubRun Started(string data = null)
        {
            var hub = new HubRun(data);
            // Start counts as done only once the DAW dropdown has options and the virtual ports
            // exist. The assert fails the test if Until gives up first.
            Assert.True(hub.Until(() => Dropdown(hub, "DAWDropDown").options.Count > 0 && hub.Scene.VirtualPorts.isVirtualPortCreated));
            // The extra 0.1 of frames lets the settings load that follows filling the dropdowns
            // finish before a test reads or changes them.
            hub.Frames(0.1);
            return hub;
        }

        [Fact]
        public void ChosenDawAndMidiPortsAreShownAgainAtTheNextStart()
        {
            // Holds the first run's data folder, so the second run opens the same saved settings.
            string data;
            using (var hub = Started())
            {
                data = hub.DataPath;
                Dropdown(hub, "DAWDropDown").Choose("MidiOnly");
                Dropdown(hub, "MidiInPort").Choose("ControlRoom In 3");
                Dropdown(hub, "MidiOutPort").Choose("ControlRoom Out 2");
            }
            // Clearing the static game data forces the second start to read the saved file instead
            // of reusing the first run's object.
            GameFileManager.gameData = null;
            PlayerPrefs.DeleteKey("LastDawSelected"); // the DAW choice is kept there too: ControlRoom-data.gd must keep it
            using (var hub = Started(data))
            {
                Assert.Equal("MidiOnly", Shown(Dropdown(hub, "DAWDropDown")));
                Assert.Equal("ControlRoom In 3", Shown(Dropdown(hub, "MidiInPort")));
                Assert.Equal("ControlRoom Out 2", Shown(Dropdown(hub, "MidiOutPort")));

                using OscClient client = hub.ConnectClient();
                // Sends a message from the client that must come out on the restored out port,
                // proving the port is opened and not only shown.
                client.Command(PlayerCommands.midiMessage, 0x90, (int)InteractableType.drum, 0, 0, 1f);
                Assert.True(hub.Until(() => hub.MidiOut("ControlRoom Out 2").Contains("90 24 7F")));
                // Input fed on the restored in port must reach the client as a DawSendMidi
                // message.
                MidiINPlugin.Feed("ControlRoom In 3", 0x90, 0x24, 0x7F);
                Assert.True(hub.Until(() => client.Got(HubMessageType.DawSendMidi).Any()));
            }
        }

        [Fact]
        public void PortsChosenAfterAStartWithoutSavedMidiSettingsAreSaved()
        {
            string data;
            using (var hub = Started())
            {
                data = hub.DataPath;
                // Clearing midiConnInfo and then saving writes settings with no MIDI section,
                // which is the case the second run starts from.
                GameFileManager.gameData.midiConnInfo = null;
                hub.Scene.Main.SaveSettings();
            }
            GameFileManager.gameData = null;
            using (var hub = Started(data))
            {
                Dropdown(hub, "MidiInPort").Choose("ControlRoom In 3");
                // Choosing a port must rebuild the null midiConnInfo. The log check also catches
                // exceptions that were caught and only logged.
                Assert.Equal("ControlRoom In 3", GameFileManager.gameData.midiConnInfo.portMidiIn);
                Assert.DoesNotContain(hub.Log, line => line.Contains("Exception"));
            }
        }

        [Fact]
        public void SwitchingFromMidiOnlyToProToolsWithDistinctPortsLeavesConnectClickable()
        {
            using var hub = Started();
            Button connect = Kit.Get<Button>(hub.Scene.DawProfiles, "connectButton");
            Dropdown(hub, "DAWDropDown").Choose("MidiOnly");
            // With MidiOnly chosen, connect is disabled. Switching to PROTOOLS_HUI with its
            // distinct default ports must enable it again.
            Assert.False(connect.interactable);
            Dropdown(hub, "DAWDropDown").Choose("PROTOOLS_HUI");
            Assert.True(connect.interactable);
        }

        [Fact]
        public void OnePortForTwoConsolesShowsTheDuplicateWarningUntilAnotherIsChosen()
        {
            using var hub = Started();
            // Setting value raises the dropdown's change handler and adds a second port group.
            // That group starts on the same in port as the first.
            Dropdown(hub, "NumberOfTrackDropDown").value = (int)ConsoleCount.TwoConsole;
            // Index 1 is the second console's port group.
            PortGroup second = Kit.Get<System.Collections.Generic.List<PortGroup>>(hub.Scene.DawProfiles, "portGroups")[1];
            Text warning = Kit.Get<Text>(second, "InPortWarningText");
            Assert.Equal("ControlRoom In 1", second.GetInPortName());
            Assert.True(warning.gameObject.activeSelf);
            Assert.Equal("Two In ports can not be the same", warning.text);
            Assert.False(Kit.Get<Button>(hub.Scene.DawProfiles, "connectButton").interactable);

            // Choosing a different in port for the second console hides the warning.
            Kit.Get<Dropdown>(second, "InPortDropDown").Choose("ControlRoom In 2");
            Assert.False(warning.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ConnectedHeadsetIsAskedItsTypeAndOnlyARiftGetsTheTwoConsoleOption(bool rift)
        {
            using var hub = Started();
            // The VR tab stays hidden until a client connects.
            Assert.False(hub.Scene.VRTab.gameObject.activeSelf);
            using OscClient client = hub.ConnectClient();
            Assert.True(hub.Scene.VRTab.gameObject.activeSelf); // a VR device is connected

            Dropdown consoles = Dropdown(hub, "NumberOfTrackDropDown");
            // Hovering over the console-count dropdown makes the hub send the headset-type request
            // that the client must receive.
            consoles.GetComponent<EventTrigger>().OnPointerEnter(null);
            Assert.True(hub.Until(() => client.Got(HubMessageType.XemmiHeadsetTypeRequest, HubConnectionMessageID.Ping).Any()));
            // Replies with the headset type, and the frames that follow let the hub apply it.
            client.Command(PlayerCommands.headSetType, rift);
            hub.Frames(0.2);

            // Opening the dropdown creates its option toggles as children.
            Click(consoles);
            // Inactive children are included. Index 3 is the TwoConsole option, as the label check
            // confirms, and only a Rift reply leaves it interactable.
            Toggle twoConsoles = consoles.GetComponentsInChildren<Toggle>(true)[3];
            Assert.Equal("TwoConsole", twoConsoles.GetComponentInChildren<Text>().text);
            Assert.Equal(rift, twoConsoles.interactable);
        }

        /// <summary>The MIDI device list's Reset: all sound off on every channel of each connected out device; how many of
        /// those reached the port.</summary>
        static int ResetReaches(HubRun hub, string port)
        {
            // Counting before and after makes the difference what this one click sent: 0 when the
            // device is not connected and 1 when it is.
            int before = hub.MidiOut(port).Count(m => m == "B0 78 00");
            Click(hub.Scene.MidiSelection.midiPanel.Find("Reset").GetComponent<Button>());
            return hub.MidiOut(port).Count(m => m == "B0 78 00") - before;
        }

        [Fact]
        public void ClickingADeviceInTheMidiListConnectsItUntilASecondClickAndASavedConnectionIsBackAtTheNextStart()
        {
            string data;
            using (var hub = Started())
            {
                data = hub.DataPath;
                Click(hub.Scene.MidiTab);
                MidiSelectionUI midi = hub.Scene.MidiSelection;
                // Waits until the list shows all three in devices and all three out devices.
                Assert.True(hub.Until(() => midi.INs.Count == 3 && midi.OUTs.Count == 3));
                // Compares names order-free against the default virtual in ports.
                Assert.Equal(DefaultVirtualPorts.GetVirtualInPorts().OrderBy(name => name), midi.INs.Select(b => b.text.text).OrderBy(name => name));
                MidiSelectionUIDeviceButton out1 = midi.OUTs.Single(b => b.text.text == "ControlRoom Out 1");
                // Before any connection, Reset sends nothing to Out 1.
                Assert.Equal(0, ResetReaches(hub, "ControlRoom Out 1"));

                Click(out1);
                Assert.Equal(midi.connectedColor, out1.image.color);
                // After connecting, Reset reaches Out 1 once and never reaches Out 2.
                Assert.Equal(1, ResetReaches(hub, "ControlRoom Out 1"));
                Assert.Equal(0, ResetReaches(hub, "ControlRoom Out 2"));
                // Save stores the connected out devices in midiConnInfo.chosenOutDevices.
                Click(midi.midiPanel.Find("Save").GetComponent<Button>());
                Assert.Equal(new[] { "ControlRoom Out 1" }, GameFileManager.gameData.midiConnInfo.chosenOutDevices);
            }
            using (var hub = Started(data))
            {
                Click(hub.Scene.MidiTab);
                MidiSelectionUIDeviceButton out1 = hub.Scene.MidiSelection.OUTs.Single(b => b.text.text == "ControlRoom Out 1");
                // The connection saved in the first run shows as connected and receives Reset.
                Assert.Equal(hub.Scene.MidiSelection.connectedColor, out1.image.color);
                Assert.Equal(1, ResetReaches(hub, "ControlRoom Out 1"));

                // A second click disconnects the device, so Reset no longer reaches it.
                Click(out1);
                Assert.Equal(hub.Scene.MidiSelection.disconnectedColor, out1.image.color);
                Assert.Equal(0, ResetReaches(hub, "ControlRoom Out 1"));
            }
        }

        [Fact]
        public void ConsoleMeterFilterStopsARepeatedMeterValueAndIsKeptForTheNextStart()
        {
            string data;
            using (var hub = Started())
            {
                data = hub.DataPath;
                // Choosing Ableton_OSC makes the hub treat the OSC messages Forwarded sends on
                // port 9001 as DAW input.
                Dropdown(hub, "DAWDropDown").Choose("Ableton_OSC");
                using OscClient client = hub.ConnectClient();
                Click(hub.Scene.VRTab);
                // This click turns filtering off, so both equal meters pass. That off state is
                // what the next start must restore.
                Click(Kit.Get<Toggle>(hub.Scene.Outbound, "FilterConsoleMeterDuplicateToggle"));
                Assert.Equal(2, Forwarded(hub, client, HubMessageType.DawVuMeter, Meter(0.5f), Meter(0.5f)));
            }
            GameFileManager.gameData = null;
            using (var hub = Started(data))
            {
                using OscClient client = hub.ConnectClient();
                Toggle filter = Kit.Get<Toggle>(hub.Scene.Outbound, "FilterConsoleMeterDuplicateToggle");
                Assert.False(filter.isOn);
                Assert.Equal(2, Forwarded(hub, client, HubMessageType.DawVuMeter, Meter(0.5f), Meter(0.5f)));
                Click(hub.Scene.VRTab);
                Click(filter);
                // Using 0.25 instead of 0.5 makes the first message differ from the last forwarded
                // value. Only the repeat is dropped, giving 1; two more 0.5 meters would give 0.
                Assert.Equal(1, Forwarded(hub, client, HubMessageType.DawVuMeter, Meter(0.25f), Meter(0.25f)));
            }
        }

        [Fact]
        public void FaderResolutionDecidesWhichSmallFaderMovesGoOutAndIsKeptForTheNextStart()
        {
            string data;
            using (var hub = Started())
            {
                data = hub.DataPath;
                Dropdown(hub, "DAWDropDown").Choose("Ableton_OSC");
                using OscClient client = hub.ConnectClient();
                // With steps of 0.02, the move from 0.5 to 0.53 is 0.03, more than one step, so
                // both moves go out.
                Assert.Equal(2, Forwarded(hub, client, HubMessageType.DawVolFaderMove, Volume(0.5f), Volume(0.53f))); // steps of 1/50
                Click(hub.Scene.VRTab);
                Kit.Get<Slider>(hub.Scene.Outbound, "dawFaderResolutionSlider").value = 10;
                // With steps of 0.1, 0.85 is only 0.05 from 0.8, so only the first move goes out.
                Assert.Equal(1, Forwarded(hub, client, HubMessageType.DawVolFaderMove, Volume(0.8f), Volume(0.85f))); // steps of 1/10
            }
            GameFileManager.gameData = null;
            using (var hub = Started(data))
                Assert.Equal(10, Kit.Get<Slider>(hub.Scene.Outbound, "dawFaderResolutionSlider").value);
        }

        /// <summary>
        /// The OSC address comes first, and Forwarded sends the rest as its arguments.
        /// </summary>
        static object[] Meter(float value) => new object[] { "/live/track/meter", 0, 0, value };

        static object[] Volume(float value) => new object[] { "/live/volume", 0, value };

        /// <summary>With the client's console on, Ableton Live sends each message (its track 1's meter or volume); the count
        /// of messages of the given type the client gets.</summary>
        static int Forwarded(HubRun hub, OscClient client, HubMessageType type, params object[][] live)
        {
            // Taking the count first keeps messages from earlier steps out of the result.
            int before = client.Got(type).Count();
            // Turns the client's console on, and the frames that follow let it take effect before
            // the DAW messages arrive.
            client.Command(PlayerCommands.onToolsBeingToggled, (int)InteractableType.console, true);
            hub.Frames(0.1);
            using var ableton = new OscClient();
            foreach (object[] message in live)
                ableton.Send(9001, (string)message[0], message.Skip(1).ToArray());
            // Until stops early once every message has arrived, or waits up to 1 when some are
            // filtered. The further 0.2 of frames lets a late extra message be counted instead of
            // missed.
            hub.Until(() => client.Got(type).Count() - before == live.Length, 1);
            hub.Frames(0.2);
            return client.Got(type).Count() - before;
        }
    }
}
