using System.Linq;
using ForieroEngine.MIDIUnified.Plugins;
using LanleVik.Network;
using LanleVik.Profiles;
using LanleVik.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    public class MidiToolsTests
    {
        const int HubPort = 8500;

        // The MIDI tools' ports picked in the settings: out "ControlRoom Out 2", in "ControlRoom In 2".
        internal static void PickPorts(HubRun hub)
        {
            Assert.True(hub.Until(() => hub.Scene.VirtualPorts.isVirtualPortCreated));
            Pick(hub, "Midi Out Port", "ControlRoom Out 2");
            Pick(hub, "Midi In Port", "ControlRoom In 2");
        }

        // The hub with its ports picked and a client connected as its device button does.
        internal static OscClient Connect(HubRun hub)
        {
            PickPorts(hub);
            var client = new OscClient();
            client.Send(HubPort, "/ControlRoom/1/" + (int)PlayerCommands.Ping,
                "3.0.0", "127.0.0.1", client.Port, "127.0.0.1", HubPort, false, (int)LanleVikDeviceType.VRQuest, "Quest");
            Assert.True(hub.Until(() => Object.FindObjectOfType<ClientDeviceButton>() != null));
            Object.FindObjectOfType<ClientDeviceButton>().GetComponentInChildren<Toggle>().isOn = true;
            return client;
        }

        static void Pick(HubRun hub, string dropdownName, string port)
        {
            Dropdown dropdown = hub.Scene.Panel("Settings").Find(dropdownName).GetComponent<Dropdown>();
            dropdown.value = dropdown.options.FindIndex(option => option.text == port);
        }

        // A client's command: /ControlRoom/<id>/<command>; 2 is what the hub takes without a connected DAW.
        internal static void Send(OscClient client, PlayerCommands command, params object[] args) =>
            client.Send(HubPort, "/ControlRoom/2/" + (int)command, args);

        [Fact]
        public void ClientPadGoesOutOnTheMidiPortAndTheSameNoteInComesBack()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);

            Send(client, PlayerCommands.midiMessage, 0x90, (int)InteractableType.drum, 0, 0, 1f);
            Assert.True(hub.Until(() => hub.Logged("MIDI out [ControlRoom Out 2]: 90 24 7F")));

            MidiINPlugin.Feed("ControlRoom In 2", 0x90, 0x24, 0x7F);
            string address = "/ControlRoom/0/" + (int)HubMessageType.DawSendMidi + "/127.0.0.1";
            Assert.True(hub.Until(() => client.With(address).Any()));
            Assert.Equal(new object[] { (int)InteractableType.drum, 0, 0, 1f }, client.With(address).Single().Args);
        }

        internal static string[] MidiOut(HubRun hub) =>
            hub.Log.Where(line => line.StartsWith("MIDI out [ControlRoom Out 2]: ")).Select(line => line.Split(": ")[1]).ToArray();

        [Fact]
        public void MidiLearnOnAToolPutsItsSixLearnMessagesOnTheOutPort()
        {
            using var hub = new HubRun();
            PickPorts(hub);
            Transform tools = hub.Scene.ToolsPanel.transform;
            tools.Find("Tool List/Fx Tools").GetComponentInChildren<WidgetToolEdit>().transform.Find("Edit").GetComponent<Button>().onClick.Invoke();
            tools.Find("Modal Panel").GetComponent<WidgetModalPanel>().objScript.transform.Find("Learn 1").GetComponent<Button>().onClick.Invoke();

            Assert.Equal(new[] { "B1 27 3B", "B1 27 3C", "B1 27 3D", "B1 27 3E", "B1 27 3F", "B1 27 40" }, MidiOut(hub));
        }

        [Fact]
        public void MidiInReachesTheClientsOnlyFromTheSelectedPortOnAMappedChannelAndNote()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            string address = "/ControlRoom/0/" + (int)HubMessageType.DawSendMidi + "/127.0.0.1";

            MidiINPlugin.Feed("ControlRoom In 3", 0x90, 0x24, 0x7F);
            MidiINPlugin.Feed("ControlRoom In 2", 0x91, 0x24, 0x7F, 0x90, 0x7F, 0x7F, 0x90, 0x25, 0x40);
            Assert.True(hub.Until(() => client.With(address).Count() == 2));
            hub.Frames(0.2);
            int drum = (int)InteractableType.drum;
            Assert.Equal(new[] { new object[] { drum, 0, 1, 64 / 127f }, new object[] { drum, 1, 0, 64 / 127f } },
                client.With(address).Select(m => m.Args).OrderBy(a => a[1]));
        }
    }
}
