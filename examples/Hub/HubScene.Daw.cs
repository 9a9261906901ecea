// The hub's scene, the DAW profile manager with its console port groups, and Ableton Live over OSC.
using System.Collections.Generic;
using LanleVik.Network;
using UnityEngine;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        /// <summary>
        /// Builds the two console port groups and the DAW profile manager's widgets on the given
        /// panel, then links the manager, Ableton and Main to each other. BuildSettings later reads
        /// these widgets back by the same member names, so those names must match in both places.
        /// </summary>
        void WireDawProfiles(Transform panel)
        {
            var portGroups = new List<PortGroup>();
            // console runs 1 and 2, giving exactly two groups; BuildSettings relies on this when
            // it takes console ports 0 to 3 (console 1 in, console 1 out, console 2 in, console 2
            // out).
            for (int console = 1; console <= 2; console++)
            {
                PortGroup group = Kit.Add<PortGroup>("Console " + console + " Ports", panel);
                Kit.Set(group, ("connectionIndicator", Kit.Add<Image>("Indicator", group.transform)),
                    ("InPortDropDown", PortDropdown("In Port", group.transform)),
                    ("OutPortDropDown", PortDropdown("Out Port", group.transform)),
                    ("InPortWarningText", Kit.Label("In Port Warning", group.transform)),
                    ("OutPortWarningText", Kit.Label("Out Port Warning", group.transform)));
                // Groups are added in console order, so list index 0 is console 1.
                portGroups.Add(group);
            }
            Dropdown daw = Kit.Add<Dropdown>("DAW", panel);
            // The DAW dropdown gets two listeners, which run in the order they are added: a change
            // first swaps the DAW type and then rechecks port duplicates.
            daw.onValueChanged.AddListener(_ => DawProfiles.DawTypeSwapped());
            daw.onValueChanged.AddListener(_ => DawProfiles.CheckPortDuplicate());
            // Kit.Set takes pairs of member name and value; NumberOfTrackDropDown sits in its own
            // options node, which BuildSettings uses as the parent of its explanation label.
            Kit.Set(DawProfiles,
                ("DAWDropDown", daw),
                ("MasterConnectionIndicator", Kit.Add<Image>("Master Connection", panel)),
                ("portGroups", portGroups),
                ("virtualPortToggle", Kit.Add<Toggle>("Virtual Ports", panel)),
                ("NumberOfTrackDropDown", Kit.Add<Dropdown>("Number Of Consoles", Kit.Node("Number Of Consoles Options", panel).transform)),
                ("mcuModeDropDown", Kit.Add<Dropdown>("MCU Mode", panel)),
                ("mcuOptions", Kit.Node("MCU Options", panel)),
                ("mcuConnectionModeDropDown", Kit.Add<Dropdown>("MCU Connection", panel)),
                ("connectButton", Kit.Button("Connect", panel, DawProfiles.ConnectToDaw)),
                ("DisconnectButton", Kit.Button("Disconnect", panel, DawProfiles.DisconnectDaw)),
                ("ChallengeButton", Kit.Button("Challenge", panel)),
                ("ResetButton", Kit.Button("Reset", panel)),
                ("MidiOutPort", PortDropdown("Midi Out Port", panel)),
                ("MidiInPort", PortDropdown("Midi In Port", panel)),
                ("MidiOutPortWarningText", Kit.Label("Midi Out Port Warning", panel)),
                ("MidiInPortWarningText", Kit.Label("Midi In Port Warning", panel)),
                ("HuiMCUOptions", Kit.Node("HUI MCU Options", panel)),
                ("AbletonOSCOptions", Kit.Node("Ableton OSC Options", panel)),
                ("MidiOnlyOptions", Kit.Node("Midi Only Options", panel)));
            // These links run both ways: the manager points at Ableton and Main, and Main (here)
            // and Ableton (in WireAbleton) point back at it, so all the managers must exist before
            // either Wire method runs.
            DawProfiles.abletonManager = Ableton;
            DawProfiles.hubMain = Main;
            Main.hubDawProfileMananger = DawProfiles;
        }

        /// <summary>A MIDI port choice: changing it checks the chosen ports for duplicates.</summary>
        Dropdown PortDropdown(string name, Transform parent)
        {
            Dropdown port = Kit.Add<Dropdown>(name, parent);
            // BuildSettings adds a save listener to the console and MIDI port dropdowns made here;
            // it is added later, so it runs after this duplicate check.
            port.onValueChanged.AddListener(_ => DawProfiles.CheckPortDuplicate());
            return port;
        }

        void WireAbleton(Transform panel)
        {
            // Sender and receiver each get their own child node under the Ableton manager, with
            // the OSC component on the same node as the script that uses it.
            GameObject sender = Kit.Node("Ableton OSC Sender", Ableton.transform);
            AbletonOSCSender abletonSender = sender.AddComponent<AbletonOSCSender>();
            Kit.Set(abletonSender, ("oscOut", sender.AddComponent<OscOut>()), ("abltnMngr", Ableton));
            GameObject receiver = Kit.Node("Ableton OSC Receiver", Ableton.transform);
            AbletonOSCReceiver abletonReceiver = receiver.AddComponent<AbletonOSCReceiver>();
            // The receiver's oscIn is assigned directly, while the sender's oscOut goes through
            // Kit.Set.
            abletonReceiver.oscIn = receiver.AddComponent<OscIn>();
            Kit.Set(abletonReceiver, ("abltnMngr", Ableton));

            Ableton.abletonOSCSender = abletonSender;
            Ableton.abletonOSCReceiver = abletonReceiver;
            Ableton.hubDawProfileManager = DawProfiles;
            // The traffic indicators and consoles go on the Ableton page that was passed in.
            Kit.Set(Ableton, ("InboundIndicator", Kit.Add<Image>("Ableton Inbound", panel)),
                ("OutboundIndicator", Kit.Add<Image>("Ableton Outbound", panel)),
                ("inboundConsole", Kit.Label("Ableton Inbound Console", panel)),
                ("outboundConsole", Kit.Label("Ableton Outbound Console", panel)));
        }
    }
}
