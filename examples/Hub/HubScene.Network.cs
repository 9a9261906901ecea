// The hub's scene, network: the OSC and Protobuf receivers and senders, the auto ping, client devices and version checks.
using LanleVik.Network;
using LanleVik.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        /// <summary>
        /// Sets the compatibility checker's versions and warnings, builds the client-device button
        /// prefab, and gives the ping listener that prefab plus the Devices container on the
        /// Network page.
        /// </summary>
        void WireDevices(Transform panel)
        {
            VRWarning = Kit.Add<TextMeshProUGUI>("VR Version Warning", panel);
            PluginWarning = Kit.Add<TextMeshProUGUI>("Plugin Version Warning", panel);
            // Each compatibility list holds one entry; the warning texts are also kept in
            // VRWarning and PluginWarning.
            Kit.Set(Compatibility, ("compatiableVRVersion", new[] { 3 }), ("compatiablePluginVersion", new[] { 0 }),
                ("HubVRWarningDisplay", VRWarning), ("PluginWarningDisplay", PluginWarning));

            // The client device button prefab: name, ip, type, a connect toggle and the message indicators.
            GameObject prefab = Kit.Node("ClientDeviceButton", Prefabs.transform);
            // The prefab lives under the Prefabs node and is handed to DevicePings as
            // deviceButtonPrefab rather than being registered.
            ClientDeviceButton button = prefab.AddComponent<ClientDeviceButton>();
            Toggle connect = Kit.Add<Toggle>("Connect", prefab.transform);
            // The toggle's listener and the version button's listener are persistent, so they
            // carry over to each device button instantiated from the prefab.
            connect.onValueChanged.AddPersistentListener(button.OnToggle);
            Kit.Set(button,
                ("InboundMessageIndicator", Kit.Add<Image>("Inbound", prefab.transform)),
                ("OutboundMessageIndicator", Kit.Add<Image>("Outbound", prefab.transform)),
                ("DeviceNameDisplay", Kit.Add<TextMeshProUGUI>("Name", prefab.transform)),
                ("IpDisplay", Kit.Add<TextMeshProUGUI>("Ip", prefab.transform)),
                ("DeviceTypeDisplay", Kit.Add<TextMeshProUGUI>("Type", prefab.transform)),
                ("ConnectionToggle", connect),
                ("VersionIncompatibleWarningIcon", Kit.Node("Version Warning", prefab.transform)));
            Kit.Button("Check Version", prefab.transform).onClick.AddPersistentListener(button.CheckVersionCompatibility);

            Kit.Set(DevicePings, ("hubNetworkSwitcher", NetworkSwitcher), ("deviceButtonPrefab", prefab),
                ("DeviceButtonContainer", Kit.Node("Devices", panel).transform),
                ("NoDeviceDetectedWarningMessage", Kit.Label("No Device Detected", panel, "No device detected").gameObject));
        }

        /// <summary>
        /// Builds two network nodes under the switcher, one for OSC and one for UDP/TCP, each with
        /// its receiver and sender, and links all of them to the switcher.
        /// </summary>
        void WireNetworkSwitcher(Transform panel)
        {
            GameObject osc = Kit.Node("Hub OSC", NetworkSwitcher.transform, false);
            OscIn oscIn = osc.AddComponent<OscIn>();
            HubOSCReceiver oscReceiver = osc.AddComponent<HubOSCReceiver>();
            HubOSCSender oscSender = osc.AddComponent<HubOSCSender>();
            // OscIn shares the node with the receiver that reads from it.
            oscReceiver.oscIn = oscIn;

            GameObject protobuf = Kit.Node("Hub UDP TCP", NetworkSwitcher.transform, false);
            HubUDPTCPReceiver protobufReceiver = protobuf.AddComponent<HubUDPTCPReceiver>();
            HubUDPTCPSender protobufSender = protobuf.AddComponent<HubUDPTCPSender>();
            // All four network scripts get the same switcher.
            foreach (Component node in new Component[] { oscReceiver, oscSender, protobufReceiver, protobufSender })
                Kit.Set(node, ("networkSwitcher", NetworkSwitcher));

            InputField localPort = Kit.Input("Local Port", panel);
            // The target defaults to the loopback address and Settings.TargetPort.
            NetworkSwitcher.targetIp = "127.0.0.1";
            NetworkSwitcher.targetPort = Settings.TargetPort;
            // The switcher gets both network nodes and their scripts; localIpProbeAddress is also
            // the loopback address.
            Kit.Set(NetworkSwitcher,
                ("hubOSCNetworkObject", osc), ("hubUDPTCPNetworkObject", protobuf),
                ("hubOSCReceiver", oscReceiver), ("hubOSCSender", oscSender),
                ("hubUDPTCPReceiver", protobufReceiver), ("hubUDPTCPSender", protobufSender),
                ("localPortInputField", localPort),
                ("LocalIPaddressInputField", Kit.Input("Local IP", panel)),
                ("networkProtocolPicker", Kit.Add<TMP_Dropdown>("Protocol", panel)),
                ("devicePingListener", DevicePings),
                ("localIpProbeAddress", "127.0.0.1"));
            NetworkSwitcher.hubDawProfileMananger = DawProfiles;
            // The listening port changes when editing the field ends, not on each keystroke.
            localPort.onEndEdit.AddListener(_ => NetworkSwitcher.ChangeListeningPort());

            // AutoPing gets its own OscOut on its node and the loopback address as its broadcast
            // IP.
            Kit.Set(AutoPing, ("networkSwitcher", NetworkSwitcher), ("oscOut", Kit.Add<OscOut>("Ping Out", AutoPing.transform)),
                ("broadCastIP", "127.0.0.1"));
        }
    }
}
