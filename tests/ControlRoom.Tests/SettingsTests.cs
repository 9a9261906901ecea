using System.Linq;
using System.Reflection;
using ForieroEngine.MIDIUnified.Plugins;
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
        const int HubPort = 8500;

        static T Widget<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);

        static Dropdown Dropdown(HubRun hub, string field) => Widget<Dropdown>(hub.Scene.DawProfiles, field);

        static string Shown(Dropdown dropdown) => dropdown.options[dropdown.value].text;

        static void Choose(Dropdown dropdown, string option) => dropdown.value = dropdown.options.FindIndex(o => o.text == option);

        /// <summary>A click on a widget reaches each of its pointer-click handlers, as Unity's event system sends it.</summary>
        static void Click(Component widget)
        {
            foreach (IPointerClickHandler handler in widget.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(null);
        }

        /// <summary>Starts the hub and runs it until the DAW profile manager has filled its dropdowns and loaded the settings.</summary>
        static HubRun Started(string data = null)
        {
            var hub = new HubRun(data);
            Assert.True(hub.Until(() => Dropdown(hub, "DAWDropDown").options.Count > 0));
            hub.Frames(0.1);
            return hub;
        }

        /// <summary>A VR headset client that pings the hub and is connected with its device button's toggle.</summary>
        static OscClient Connected(HubRun hub)
        {
            var client = new OscClient();
            client.Send(HubPort, "/ControlRoom/1/" + (int)PlayerCommands.Ping, "3.0.0", "127.0.0.1", client.Port, "127.0.0.1", HubPort, false, (int)LanleVikDeviceType.VRQuest, "Headset");
            Transform devices = hub.Scene.Panel("Network").Find("Devices");
            Assert.True(hub.Until(() => devices.GetComponentInChildren<Toggle>() != null));
            Click(devices.GetComponentInChildren<Toggle>());
            return client;
        }

        [Fact]
        public void ChosenDawAndMidiPortsAreShownAgainAtTheNextStart()
        {
            string data;
            using (var hub = Started())
            {
                data = hub.DataPath;
                Choose(Dropdown(hub, "DAWDropDown"), "Ableton_OSC");
                Choose(Dropdown(hub, "MidiInPort"), "ControlRoom In 2");
                Choose(Dropdown(hub, "MidiOutPort"), "ControlRoom Out 2");
            }
            GameFileManager.gameData = null;
            PlayerPrefs.DeleteKey("LastDawSelected"); // the DAW choice is kept there too: ControlRoom-data.gd must keep it
            using (var hub = Started(data))
            {
                Assert.Equal("Ableton_OSC", Shown(Dropdown(hub, "DAWDropDown")));
                Assert.Equal("ControlRoom In 2", Shown(Dropdown(hub, "MidiInPort")));
                Assert.Equal("ControlRoom Out 2", Shown(Dropdown(hub, "MidiOutPort")));
            }
        }

        [Fact]
        public void OnePortForTwoConsolesShowsTheDuplicateWarningUntilAnotherIsChosen()
        {
            using var hub = Started();
            Dropdown(hub, "NumberOfTrackDropDown").value = (int)ConsoleCount.TwoConsole;
            PortGroup second = Widget<System.Collections.Generic.List<PortGroup>>(hub.Scene.DawProfiles, "portGroups")[1];
            Text warning = Widget<Text>(second, "InPortWarningText");
            Assert.Equal("ControlRoom In 1", second.GetInPortName());
            Assert.True(warning.gameObject.activeSelf);
            Assert.Equal("Two In ports can not be the same", warning.text);
            Assert.False(Widget<Button>(hub.Scene.DawProfiles, "connectButton").interactable);

            Choose(Widget<Dropdown>(second, "InPortDropDown"), "ControlRoom In 2");
            Assert.False(warning.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ConnectedHeadsetIsAskedItsTypeAndOnlyARiftGetsTheTwoConsoleOption(bool rift)
        {
            using var hub = Started();
            Assert.False(hub.Scene.VRTab.gameObject.activeSelf);
            using OscClient client = Connected(hub);
            Assert.True(hub.Scene.VRTab.gameObject.activeSelf); // a VR device is connected

            Dropdown consoles = Dropdown(hub, "NumberOfTrackDropDown");
            consoles.GetComponent<EventTrigger>().OnPointerEnter(null);
            string request = "/ControlRoom/1/" + (int)HubMessageType.XemmiHeadsetTypeRequest + "/127.0.0.1";
            Assert.True(hub.Until(() => client.With(request).Any()));
            client.Send(HubPort, "/ControlRoom/1/" + (int)PlayerCommands.headSetType + "/127.0.0.1", rift);
            hub.Frames(0.2);

            Click(consoles);
            Toggle twoConsoles = consoles.GetComponentsInChildren<Toggle>(true)[3];
            Assert.Equal("TwoConsole", twoConsoles.GetComponentInChildren<Text>().text);
            Assert.Equal(rift, twoConsoles.interactable);
        }

        [Fact]
        public void ClickingADeviceInTheMidiListConnectsItAndASecondClickDisconnectsIt()
        {
            using var hub = Started();
            Click(hub.Scene.MidiTab);
            MidiSelectionUI_LandaRa midi = hub.Scene.MidiSelection;
            Assert.True(hub.Until(() => midi.INs.Count == 3 && midi.OUTs.Count == 3));
            Assert.Equal(DefaultVirtualPorts.GetVirtualInPorts(), midi.INs.Select(b => b.text.text));
            MidiSelectionUIDeviceButton_LandaRa out2 = midi.OUTs.Single(b => b.text.text == "ControlRoom Out 2");

            Click(out2);
            Assert.Equal(new[] { "ControlRoom Out 2" }, MidiOUTPlugin.connectedDevices.Select(d => d.name));
            Assert.Equal(midi.connectedColor, out2.image.color);
            Click(midi.transform.Find("Save").GetComponent<Button>());
            Assert.Equal(new[] { "ControlRoom Out 2" }, GameFileManager.gameData.midiConnInfo.chosenOutDevices);

            Click(out2);
            Assert.Empty(MidiOUTPlugin.connectedDevices);
            Assert.Equal(midi.disconnectedColor, out2.image.color);
        }

        [Fact]
        public void ConsoleMeterFilterStopsARepeatedMeterValueAndIsKeptForTheNextStart()
        {
            string data;
            using (var hub = Started())
            {
                data = hub.DataPath;
                Choose(Dropdown(hub, "DAWDropDown"), "Ableton_OSC");
                using OscClient client = Connected(hub);
                Click(hub.Scene.VRTab);
                Click(Widget<Toggle>(hub.Scene.Outbound, "FilterConsoleMeterDuplicateToggle"));
                Assert.Equal(2, Forwarded(hub, client, HubMessageType.DawVuMeter, Meter(0.5f), Meter(0.5f)));
            }
            GameFileManager.gameData = null;
            using (var hub = Started(data))
            {
                using OscClient client = Connected(hub);
                Toggle filter = Widget<Toggle>(hub.Scene.Outbound, "FilterConsoleMeterDuplicateToggle");
                Assert.False(filter.isOn);
                Assert.Equal(2, Forwarded(hub, client, HubMessageType.DawVuMeter, Meter(0.5f), Meter(0.5f)));
                Click(hub.Scene.VRTab);
                Click(filter);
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
                Choose(Dropdown(hub, "DAWDropDown"), "Ableton_OSC");
                using OscClient client = Connected(hub);
                Assert.Equal(2, Forwarded(hub, client, HubMessageType.DawVolFaderMove, Volume(0.5f), Volume(0.53f))); // steps of 1/50
                Click(hub.Scene.VRTab);
                Widget<Slider>(hub.Scene.Outbound, "dawFaderResolutionSlider").value = 10;
                Assert.Equal(1, Forwarded(hub, client, HubMessageType.DawVolFaderMove, Volume(0.8f), Volume(0.85f))); // steps of 1/10
            }
            GameFileManager.gameData = null;
            using (var hub = Started(data))
                Assert.Equal(10, Widget<Slider>(hub.Scene.Outbound, "dawFaderResolutionSlider").value);
        }

        static object[] Meter(float value) => new object[] { "/live/track/meter", 0, 0, value };

        static object[] Volume(float value) => new object[] { "/live/volume", 0, value };

        /// <summary>With the client's console on, Ableton Live sends each message (its track 1's meter or volume); the count
        /// of messages of the given type the client gets.</summary>
        static int Forwarded(HubRun hub, OscClient client, HubMessageType type, params object[][] live)
        {
            string address = "/ControlRoom/0/" + (int)type + "/127.0.0.1";
            int before = client.With(address).Count();
            client.Send(HubPort, "/ControlRoom/1/" + (int)PlayerCommands.onToolsBeingToggled + "/127.0.0.1", (int)InteractableType.console, true);
            hub.Frames(0.1);
            using var ableton = new OscClient();
            foreach (object[] message in live)
                ableton.Send(9001, (string)message[0], message.Skip(1).ToArray());
            hub.Until(() => client.With(address).Count() - before == live.Length, 1);
            hub.Frames(0.2);
            return client.With(address).Count() - before;
        }
    }
}
