// The hub's managers and the widgets they are wired to: message hubs, network, DAW profile, Ableton, plug-in,
// Dolby, virtual MIDI ports and the debug consoles.
using System.Collections.Generic;
using LanleVik.Network;
using LanleVik.Utilities;
using TMPro;
using UnityEngine;

namespace Hub
{
    public partial class HubScene
    {
        public HubInbound_S Inbound;
        public HubOutbound_S Outbound;
        public DebugLogger Logger;
        public CompatibilityChecker Compatibility;
        public DevicePingListener DevicePings;
        public HubNetworkSwitcher NetworkSwitcher;
        public OscAutoPing AutoPing;
        public HubDawProfileManager DawProfiles;
        public AbletonManager Ableton;
        public HubPluginManager PluginManager;
        public HubDolbyManager DolbyManager;
        public MidiVirtualPortCreator VirtualPorts;
        public TMP_Text VRWarning, PluginWarning;

        /// <summary>
        /// Maps page names to nodes; Panel fills it lazily, so each name maps to one node however
        /// many times it is requested.
        /// </summary>
        readonly Dictionary<string, Transform> panels = new Dictionary<string, Transform>();

        /// <summary>A page of the window under HUBMain's detailsParent.</summary>
        public Transform Panel(string name)
        {
            // The first call for a name creates the node under Main.detailsParent, so Main must
            // already have that set; later calls return the same node. For example, Settings is
            // requested four times in BuildManagers and once in BuildSettings, but it is created
            // only once.
            if (!panels.TryGetValue(name, out var panel))
                panels[name] = panel = Kit.Node(name, Main.detailsParent).transform;
            return panel;
        }

        partial void BuildManagers()
        {
            Application.version = typeof(HubScene).Assembly.GetName().Version.ToString(3);
            Transform managers = Managers.transform;
            // Every manager is created before any Wire call, because the Wire methods link
            // managers to each other; for instance, WireDevices hands NetworkSwitcher to
            // DevicePings, and WireDawProfiles hands Ableton to DawProfiles.
            Inbound = Kit.Add<HubInbound_S>("HubInbound", managers);
            Outbound = Kit.Add<HubOutbound_S>("HubOutbound", managers);
            Logger = Kit.Add<DebugLogger>("DebugLogger", managers);
            Compatibility = Kit.Add<CompatibilityChecker>("CompatibilityChecker", managers);
            DevicePings = Kit.Add<DevicePingListener>("DevicePingListener", managers);
            NetworkSwitcher = Kit.Add<HubNetworkSwitcher>("LanleVik Network Switcher", managers);
            AutoPing = Kit.Add<OscAutoPing>("OscAutoPing", managers);
            DawProfiles = Kit.Add<HubDawProfileManager>("HubDawProfileManager", managers);
            Ableton = Kit.Add<AbletonManager>("AbletonManager", managers);
            PluginManager = Kit.Add<HubPluginManager>("HubPluginManager", managers);
            DolbyManager = Kit.Add<HubDolbyManager>("HubDolbyManager", managers);
            VirtualPorts = Kit.Add<MidiVirtualPortCreator>("MidiVirtualPortCreator", managers);

            // WireOutbound makes the VR node that BuildSettings later shows as its third part, and
            // WireDawProfiles makes the widgets BuildSettings reads back, so both must run before
            // BuildSettings. WireDevices and WireNetworkSwitcher both build on the one Network
            // page.
            WireOutbound(Panel("Settings"));
            WireDebugLogger(Panel("Debug"));
            WireDevices(Panel("Network"));
            WireNetworkSwitcher(Panel("Network"));
            WireDawProfiles(Panel("Settings"));
            WireAbleton(Panel("Ableton"));
            WirePluginManager(Panel("Plugin"));
            Kit.Set(VirtualPorts, ("recreatVirtualPortButton", Kit.Button("Recreate Virtual Ports", Panel("Settings"))),
                ("recreatVirtualPortButtonText", Kit.Label("Recreate Virtual Ports Text", Panel("Settings"))));
        }
    }
}
