// The hub's scene, settings: the settings page (HUBSettingsPanel) over the DAW profile manager's widgets, the MIDI
// device list, the VR-only part with the outbound filters, and the number-of-consoles option kept for a Rift.
using System.Collections.Generic;
using LanleVik;
using LanleVik.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        public HUBSettingsPanel SettingsPanel;
        public MidiSelectionUI MidiSelection;
        public Button MidiTab, NetworkTab, VRTab;
        /// <summary>
        /// Holds the VR-only node made by WireOutbound; BuildSettings uses it as its third part and
        /// as the VR-only panel, so WireOutbound must run first.
        /// </summary>
        Transform vrPanel;

        /// <summary>
        /// Builds the VR-only node under the given page and puts the outbound filter toggles and
        /// resolution sliders on it; from here on, panel means that node.
        /// </summary>
        void WireOutbound(Transform panel)
        {
            panel = vrPanel = Kit.Node("VR", panel, false).transform;
            Toggle consoleMeterFilter = Kit.Add<Toggle>("Filter Console Meter Duplicate", panel);
            Toggle pluginMeterFilter = Kit.Add<Toggle>("Filter Plugin Meter Duplicate", panel);
            // Both filters start on; the listeners are added afterwards, so these assignments do
            // not reach Outbound.
            consoleMeterFilter.isOn = pluginMeterFilter.isOn = true;
            Slider faderResolution = Kit.Add<Slider>("Daw Fader Resolution", panel);
            Slider pluginResolution = Kit.Add<Slider>("Plugin XYZ Resolution", panel);
            foreach (Slider resolution in new[] { faderResolution, pluginResolution })
            {
                // The maximum is set before the minimum, so the default 0 to 1 range never has a
                // minimum above its maximum along the way; 50 then lies inside 10 to 128.
                resolution.maxValue = 128;
                resolution.minValue = 10;
                resolution.value = 50;
            }
            // Each listener hands the control itself to Outbound instead of the new value.
            consoleMeterFilter.onValueChanged.AddListener(_ => Outbound.ToggleDawMeterDuplicateFilter(consoleMeterFilter));
            pluginMeterFilter.onValueChanged.AddListener(_ => Outbound.ToggledPluginMeterDuplicateFilter(pluginMeterFilter));
            faderResolution.onValueChanged.AddListener(_ => Outbound.AdjustDawFaderResolution(faderResolution));
            pluginResolution.onValueChanged.AddListener(_ => Outbound.AdjustPluginXYZResolution(pluginResolution));
            // The value displays are only handed to Outbound; nothing here writes to them.
            Kit.Set(Outbound,
                ("FilterConsoleMeterDuplicateToggle", consoleMeterFilter),
                ("FilterPluginMeterDuplicateToggle", pluginMeterFilter),
                ("dawFaderResolutionSlider", faderResolution),
                ("pluginXYZResolutionSlider", pluginResolution),
                ("dawFaderResolutionValueDisplay", Kit.Add<TextMeshProUGUI>("Daw Fader Resolution Value", panel)),
                ("pluginXYZResolutionValueDisplay", Kit.Add<TextMeshProUGUI>("Plugin XYZ Resolution Value", panel)));
        }

        /// <summary>
        /// Builds the settings page around HUBSettingsPanel: it reads back the DAW profile
        /// manager's widgets, adds save and headset listeners, builds the number-of-consoles
        /// dropdown's template, and adds the MIDI page and the tab buttons.
        /// </summary>
        partial void BuildSettings()
        {
            Transform page = Panel("Settings");
            SettingsPanel = page.gameObject.AddComponent<HUBSettingsPanel>();
            // The manager gets the settings panel by name, the same way its other members were
            // filled.
            Kit.Set(DawProfiles, ("settingsPanel", SettingsPanel));

            // The settings page shows the DAW profile manager's own dropdowns: it fills none of them.
            Dropdown daw = Kit.Get<Dropdown>(DawProfiles, "DAWDropDown"), midiIn = Kit.Get<Dropdown>(DawProfiles, "MidiInPort"),
                midiOut = Kit.Get<Dropdown>(DawProfiles, "MidiOutPort"), consoles = Kit.Get<Dropdown>(DawProfiles, "NumberOfTrackDropDown"),
                mcuType = Kit.Get<Dropdown>(DawProfiles, "mcuModeDropDown"), mcuConnection = Kit.Get<Dropdown>(DawProfiles, "mcuConnectionModeDropDown");
            // Kit.Get reads back what WireDawProfiles stored, so this needs BuildManagers to have
            // run first. With its two groups, consolePorts becomes console 1 in, console 1 out,
            // console 2 in, console 2 out.
            List<PortGroup> groups = Kit.Get<List<PortGroup>>(DawProfiles, "portGroups");
            var consolePorts = new List<Dropdown>();
            foreach (PortGroup group in groups)
                consolePorts.AddRange(new[] { Kit.Get<Dropdown>(group, "InPortDropDown"), Kit.Get<Dropdown>(group, "OutPortDropDown") });

            // Changing the number of consoles first updates the port options, then the console
            // count, and then saves (see below), in the order the listeners are added.
            consoles.onValueChanged.AddListener(_ => DawProfiles.UpdatePortOptions());
            consoles.onValueChanged.AddListener(_ => DawProfiles.UpdateConsoleCount());
            // The copy of consolePorts gets the six other dropdowns appended, so all ten save port
            // settings on change. The save runs after any listener added earlier, such as the
            // duplicate check on the port dropdowns.
            foreach (Dropdown setting in new List<Dropdown>(consolePorts) { daw, midiIn, midiOut, consoles, mcuType, mcuConnection })
                setting.onValueChanged.AddListener(_ => SettingsPanel.SavePortSettings());
            Toggle virtualPorts = Kit.Get<Toggle>(DawProfiles, "virtualPortToggle");
            // The toggle is set on before this listener is added, so building the page does not
            // call UseVirtualPort from here.
            virtualPorts.isOn = true;
            virtualPorts.onValueChanged.AddListener(_ => DawProfiles.UseVirtualPort(virtualPorts));

            // The number of consoles: its list's second item (two consoles) is for a Rift only; hovering asks the headset.
            Text explanation = Kit.Label("Number Of Consoles Explanation", consoles.transform.parent, "Two consoles (16 tracks) need an Oculus Rift headset");
            explanation.gameObject.SetActive(false);
            // The dropdown builds its list from this template by instantiating the Item once per
            // option, so the item's warning triggers are added as persistent listeners that
            // survive the copying.
            var template = Kit.Node("Template", consoles.transform, false).GetComponent<RectTransform>();
            Toggle item = Kit.Add<Toggle>("Item", template);
            // The toggle's target graphic is a new Image on the item itself.
            item.image = item.gameObject.AddComponent<Image>();
            var warning = item.gameObject.AddComponent<HubShowNumOfTrackWarningText>();
            var itemTrigger = item.gameObject.AddComponent<EventTrigger>();
            Trigger(itemTrigger, EventTriggerType.PointerEnter).AddPersistentListener(warning.OnPointerEnter);
            Trigger(itemTrigger, EventTriggerType.PointerExit).AddPersistentListener(warning.OnPointerExit);
            consoles.template = template;
            // itemText is the label inside the item, which each copy fills with its option's text;
            // captionText shows the chosen option on the dropdown itself.
            consoles.itemText = Kit.Label("Item Label", item.transform);
            consoles.captionText = Kit.Label("Label", consoles.transform);
            // A second EventTrigger sits on the dropdown itself: entering it asks for the headset
            // type, and a click passes the dropdown to OnNumOfTrackSelectClicked.
            var consolesTrigger = consoles.gameObject.AddComponent<EventTrigger>();
            Trigger(consolesTrigger, EventTriggerType.PointerEnter).AddListener(_ => SettingsPanel.RequestCurrentHeadSetType());
            Trigger(consolesTrigger, EventTriggerType.PointerClick).AddListener(_ => SettingsPanel.OnNumOfTrackSelectClicked(consoles));

            // The page's parts, one shown at a time: MIDI devices, the network page, and the VR-only outbound filters.
            GameObject midiPanel = Kit.Node("MIDI Devices", page, false);
            midiPanel.AddComponent<HUBMidiPanel>();
            MidiSelection = BuildMidiSelection(midiPanel);
            Transform tabs = Kit.Node("Settings Tabs", page).transform;
            // DisplayPanel takes an index into subPanels: 0 is the MIDI page, 1 the Network page
            // and 2 the VR node, so the buttons and the array must keep the same order.
            MidiTab = Kit.Button("MIDI Devices Tab", tabs, () => SettingsPanel.DisplayPanel(0));
            NetworkTab = Kit.Button("Network Tab", tabs, () => SettingsPanel.DisplayPanel(1));
            VRTab = Kit.Button("VR Tab", tabs, () => SettingsPanel.DisplayPanel(2));
            // Panel("Network") returns the page built in BuildManagers, so the existing network
            // page becomes one of the settings parts rather than a new node.
            SettingsPanel.subPanels = new[] { midiPanel, Panel("Network").gameObject, vrPanel.gameObject };
            // consolePorts indices 0 to 3 map to console 1 in and out, then console 2 in and out;
            // the VR tab and VR node are also listed as VR-only.
            Kit.Set(SettingsPanel, ("mainMenu", Main),
                ("dawSelect", daw), ("portMidiInSelect", midiIn), ("portMidiOutSelect", midiOut),
                ("portConsole1InSelect", consolePorts[0]), ("portConsole1OutSelect", consolePorts[1]),
                ("portConsole2InSelect", consolePorts[2]), ("portConsole2OutSelect", consolePorts[3]),
                ("mcuTypeSelect", mcuType), ("mcuConnectionSelect", mcuConnection), ("numOfTracksSelect", consoles),
                ("midiSelectionUI", MidiSelection), ("NumOfTrackExplainationText", explanation),
                ("VROnlytabs", new[] { VRTab.gameObject }), ("VROnlypanels", new[] { vrPanel.gameObject }));
        }

        /// <summary>
        /// Builds the MIDI device button prefab and the MidiSelectionUI that uses it, places the in
        /// and out lists in the given panel, and adds its refresh, reset and save buttons.
        /// </summary>
        MidiSelectionUI BuildMidiSelection(GameObject panel)
        {
            // The device button prefab: its click connects or disconnects the device it names.
            GameObject prefab = Kit.Node("MidiDeviceButton", Prefabs.transform);
            var deviceButton = prefab.AddComponent<MidiSelectionUIDeviceButton>();
            Button click = prefab.AddComponent<Button>();
            // One Image serves as both the button's graphic and the device button's image.
            click.image = deviceButton.image = prefab.AddComponent<Image>();
            deviceButton.text = Kit.Label("Text", prefab.transform);
            // The listener is persistent, so each device button instantiated from the prefab keeps
            // its click.
            click.onClick.AddPersistentListener(deviceButton.OnClick);

            // The list's script sits with the managers, so that it fills the list and rechecks the chosen ports as soon as the
            // MIDI ports are open, whichever page is shown.
            var midi = Kit.Add<MidiSelectionUI>("MidiSelectionUI", Managers.transform);
            midi.midiPanel = panel.GetComponent<RectTransform>();
            midi.inPanel = Kit.Node("In Devices", panel.transform).GetComponent<RectTransform>();
            midi.outPanel = Kit.Node("Out Devices", panel.transform).GetComponent<RectTransform>();
            // Connected devices use the default positive indicator colour, and disconnected ones
            // use grey.
            midi.connectedColor = DefaultSettings.IndicatorPositiveColor;
            midi.disconnectedColor = Color.grey;
            midi.PREFAB_MidiDeviceButton = prefab;
            Kit.Set(midi, ("hubDawProfileManager", DawProfiles), ("loadingScreen", Kit.Label("Loading", panel.transform, "Opening MIDI ports...").gameObject));
            Kit.Button("Refresh", panel.transform, midi.Refresh);
            Kit.Button("Reset", panel.transform, midi.Reset);
            // Save goes through the settings panel rather than the selection script.
            Kit.Button("Save", panel.transform, () => SettingsPanel.SaveMidiSelectionSettings());
            return midi;
        }

        /// <summary>
        /// Adds a new entry for the event type to the trigger and returns its callback for the
        /// caller to listen on; each call adds another entry, even for a type the trigger already
        /// has.
        /// </summary>
        static EventTrigger.TriggerEvent Trigger(EventTrigger trigger, EventTriggerType type)
        {
            var entry = new EventTrigger.Entry { eventID = type };
            trigger.triggers.Add(entry);
            return entry.callback;
        }
    }
}
