/*
 * Checks MIDI between an OSC client and the hub's virtual ports. A pad pressed on the client goes
 * out on the picked out port, incoming notes come back to the client, and a tool's learn button
 * sends its learn messages. PickPorts waits until the virtual ports exist and then picks them by
 * their shown names in the Settings page. Connect adds a connected client on top, and DolbyTests
 * reuses both helpers.
 */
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
        // The MIDI tools' ports picked in the settings: out "ControlRoom Out 2", in "ControlRoom In 2".
        internal static void PickPorts(HubRun hub)
        {
            // Choose matches options by their shown text, so picking before the ports exist would
            // find no matching option.
            Assert.True(hub.Until(() => hub.Scene.VirtualPorts.isVirtualPortCreated));
            Transform settings = hub.Scene.Panel("Settings");
            settings.Find("Midi Out Port").GetComponent<Dropdown>().Choose("ControlRoom Out 2");
            settings.Find("Midi In Port").GetComponent<Dropdown>().Choose("ControlRoom In 2");
        }

        // The hub with its ports picked and a client connected.
        internal static OscClient Connect(HubRun hub)
        {
            PickPorts(hub);
            return hub.ConnectClient();
        }

        [Fact]
        public void ClientPadGoesOutOnTheMidiPortAndTheSameNoteInComesBack()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);

            // Drum pad 0,0 at full strength goes out as note-on 90, note 0x24, velocity 7F (1f
            // times 127).
            client.Command(PlayerCommands.midiMessage, 0x90, (int)InteractableType.drum, 0, 0, 1f);
            Assert.True(hub.Until(() => hub.Logged("MIDI out [ControlRoom Out 2]: 90 24 7F")));

            // Feeding those same bytes back must reach the client as the same drum pad and
            // strength.
            MidiINPlugin.Feed("ControlRoom In 2", 0x90, 0x24, 0x7F);
            Assert.True(hub.Until(() => client.Got(HubMessageType.DawSendMidi).Any()));
            Assert.Equal(new object[] { (int)InteractableType.drum, 0, 0, 1f }, client.Got(HubMessageType.DawSendMidi).Single().Args);
        }

        [Fact]
        public void MidiLearnOnAToolPutsItsSixLearnMessagesOnTheOutPort()
        {
            using var hub = new HubRun();
            PickPorts(hub);
            hub.OpenPurchased("Tools");
            Transform tools = hub.Scene.ToolsPanel.transform;
            // Edit on the first Fx tool opens the modal panel, and its Learn 1 button sends six CC
            // 0x27 messages with values 0x3B to 0x40.
            tools.Find("Tool List/Fx Tools").GetComponentInChildren<WidgetToolEdit>().transform.Find("Edit").GetComponent<Button>().onClick.Invoke();
            tools.Find("Modal Panel").GetComponent<WidgetModalPanel>().objScript.transform.Find("Learn 1").GetComponent<Button>().onClick.Invoke();

            Assert.Equal(new[] { "B1 27 3B", "B1 27 3C", "B1 27 3D", "B1 27 3E", "B1 27 3F", "B1 27 40" }, hub.MidiOut());
        }

        [Fact]
        public void MidiInReachesTheClientsOnlyFromTheSelectedPortOnAMappedChannelAndNote()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);

            // Input on ControlRoom In 3 must be ignored, because only In 2 was picked.
            MidiINPlugin.Feed("ControlRoom In 3", 0x90, 0x24, 0x7F);
            MidiINPlugin.Feed("ControlRoom In 2", 0x91, 0x24, 0x7F, 0x90, 0x7F, 0x7F, 0x90, 0x25, 0x40);
            Assert.True(hub.Until(() => client.Got(HubMessageType.DawSendMidi).Count() == 2));
            // Extra frames make sure no third message arrives, and the replies are sorted by their
            // second argument so the check doesn't depend on their arrival order.
            hub.Frames(0.2);
            int drum = (int)InteractableType.drum;
            Assert.Equal(new[] { new object[] { drum, 0, 1, 64 / 127f }, new object[] { drum, 1, 0, 64 / 127f } },
                client.Got(HubMessageType.DawSendMidi).Select(m => m.Args).OrderBy(a => a[1]));
        }
    }
}
