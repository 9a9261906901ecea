/*
 * Edits the MIDI connection settings held in GameFileManager.gameData.midiConnInfo through a set
 * of dropdowns. LoadFromSettings copies stored values into the dropdowns, finding port entries by
 * matching option text, and SavePortSettings reads the dropdowns back and saves. The
 * acceptValueChanges flag makes SavePortSettings do nothing while LoadFromSettings is assigning
 * values. The headset type reported through HubInbound_S decides whether the track-count choice is
 * restored and whether one track option can be picked. Device connection events from
 * DevicePingListener switch to the network panel and show or hide the VR-only tabs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ForieroEngine.MIDIUnified.Plugins;
using LanleVik.Network;
using LanleVik.Profiles;
using LanleVik.Utilities;

namespace LanleVik.UI
{
    public class HUBSettingsPanel : UIPanel
    {
        [SerializeField]
        int networkPanelIndex = 1;

        [SerializeField]
        HUBMain mainMenu;

        [SerializeField]
        Dropdown dawSelect;
        [SerializeField]
        Dropdown portMidiInSelect;
        [SerializeField]
        Dropdown portMidiOutSelect;
        [SerializeField]
        Dropdown portConsole1InSelect;
        [SerializeField]
        Dropdown portConsole1OutSelect;
        [SerializeField]
        Dropdown portConsole2InSelect;
        [SerializeField]
        Dropdown portConsole2OutSelect;
        [SerializeField]
        Dropdown mcuTypeSelect;
        [SerializeField]
        Dropdown mcuConnectionSelect;
        [SerializeField]
        Dropdown numOfTracksSelect;
        
        [SerializeField]
        MidiSelectionUI midiSelectionUI;

        [SerializeField]
        Text NumOfTrackExplainationText;
        UnityEngine.Events.UnityEvent OnMouseOverDisabledTrackOption = new UnityEngine.Events.UnityEvent();
        UnityEngine.Events.UnityEvent OnMouseLeaveDisabledTrackOption = new UnityEngine.Events.UnityEvent();

        [SerializeField]
        GameObject[] VROnlytabs;

        [SerializeField]
        GameObject[] VROnlypanels;

        /// <summary>
        /// Written only by OnReceiveCurrentHeadSetType. It controls whether LoadFromSettings
        /// restores the saved track count and whether OnNumOfTrackSelectClicked enables the Toggle
        /// at index 3.
        /// </summary>
        [SerializeField]
        bool isCurrentHeadSetARift = false;


        void Start()
        {
            HubInbound_S.Instance.IsHeadSetRiftEvt += OnReceiveCurrentHeadSetType;

            DevicePingListener.Instance.OnDeviceConnectedEvt += ToggleVROnlyPannels;
            // Called once as if nothing were connected, so the network panel is shown and the
            // VR-only tabs start hidden.
            ToggleVROnlyPannels(false, false);
        }

        void OnDestroy()
        {
            HubInbound_S.Instance.IsHeadSetRiftEvt -= OnReceiveCurrentHeadSetType;
            DevicePingListener.Instance.OnDeviceConnectedEvt -= ToggleVROnlyPannels;
        }

        /// <summary>
        /// Every connection change shows the panel at networkPanelIndex. Each VR-only tab is then
        /// active only while a VR device is connected, whatever the mobile flag says.
        /// </summary>
        private void ToggleVROnlyPannels(bool mobileDeviceConnected, bool vrDeviceConnected)
        {
            
            DisplayPanel(networkPanelIndex);


            bool shouldShow = false;
            if (vrDeviceConnected) shouldShow = true;

            foreach(var tab in VROnlytabs)
            {
                tab.SetActive(shouldShow);
            }
        }


        public override void OnEnable()
        {
            base.OnEnable();

        }


        /// <summary>
        /// The reply is handled by OnReceiveCurrentHeadSetType when HubInbound_S raises
        /// IsHeadSetRiftEvt.
        /// </summary>
        public void RequestCurrentHeadSetType()
        {
            HubOutbound_S.Instance.InvokeOnDawRequestHeadSetType();
        }


        void OnReceiveCurrentHeadSetType(bool isItRift)
        {
            isCurrentHeadSetARift = isItRift;
        }



        /// <summary>
        /// False while LoadFromSettings assigns dropdown values, so any SavePortSettings call made
        /// during that time writes nothing back.
        /// </summary>
        bool acceptValueChanges;
        public void LoadFromSettings()
        {

            var midiSettings = GameFileManager.gameData.midiConnInfo;
            // With no stored settings, an empty MidiConnectionInfo is created and the dropdowns
            // keep their current values. Saving is allowed again at once.
            if(midiSettings == null)
            {
                if (Debug.isDebugBuild) Debug.LogWarning("No Saved Midi Settings Found");
                GameFileManager.gameData.midiConnInfo = new MidiConnectionInfo();
                acceptValueChanges = true;
                return;
            }

            acceptValueChanges = false;
            // Both MIDI port dropdowns default to their last option. The loops below change this
            // only when an option's text equals the stored port name, and if several options
            // match, the last match wins.
            portMidiInSelect.value = portMidiInSelect.options.Count - 1;
            portMidiOutSelect.value = portMidiOutSelect.options.Count - 1;
            for (int i = 0; i < portMidiInSelect.options.Count; i++)
            {
                if (portMidiInSelect.options[i].text == midiSettings.portMidiIn)
                {
                    portMidiInSelect.value = i;
                }
            }
            for (int i = 0; i < portMidiOutSelect.options.Count; i++)
            {
                if (portMidiOutSelect.options[i].text == midiSettings.portMidiOut)
                {
                    portMidiOutSelect.value = i;
                }
            }

            // These three values are stored as raw option indices, so reordering a dropdown's
            // options changes what a saved value selects.
            dawSelect.value = midiSettings.daw;
            mcuTypeSelect.value = midiSettings.mcuType;
            mcuConnectionSelect.value = midiSettings.mcuConnection;

            // Without a Rift headset the track count is set to numOfTracks.none, whatever value
            // was saved.
            if (isCurrentHeadSetARift == true)
            {
                numOfTracksSelect.value = midiSettings.numOfTracks;
            }
            else
            {
                numOfTracksSelect.value = (int)numOfTracks.none;
            }

            for (int i = 0; i < portConsole1InSelect.options.Count; i++)
            {
                if (portConsole1InSelect.options[i].text == midiSettings.portConsole1In)
                {
                    portConsole1InSelect.value = i;
                }
            }
            for (int i = 0; i < portConsole1OutSelect.options.Count; i++)
            {
                if (portConsole1OutSelect.options[i].text == midiSettings.portConsole1Out)
                {
                    portConsole1OutSelect.value = i;
                }
            }
            for (int i = 0; i < portConsole2InSelect.options.Count; i++)
            {
                if (portConsole2InSelect.options[i].text == midiSettings.portConsole2In)
                {
                    portConsole2InSelect.value = i;
                }
            }
            for (int i = 0; i < portConsole2OutSelect.options.Count; i++)
            {
                if (portConsole2OutSelect.options[i].text == midiSettings.portConsole2Out)
                {
                    portConsole2OutSelect.value = i;
                }
            }


            acceptValueChanges = true;
        }


        public void SaveMidiSelectionSettings()
        {
            // Records the names of the currently connected input and output devices, then writes
            // the game data to disk right away.
            GameFileManager.gameData.midiConnInfo.chosenInDevices = GetChosenDeviceNames(MidiINPlugin.connectedDevices);
            GameFileManager.gameData.midiConnInfo.chosenOutDevices = GetChosenDeviceNames(MidiOUTPlugin.connectedDevices);
            GameFileManager.Save();
        }


        /// <summary>
        /// Updates only the in-memory DAW index. Nothing reaches disk until something else calls
        /// GameFileManager.Save.
        /// </summary>
        public void SaveDawSelection()
        {
            GameFileManager.gameData.midiConnInfo.daw = dawSelect.value;
        }
        public void SavePortSettings()
        {
            if (acceptValueChanges == true)
            {
                GameFileManager.gameData.midiConnInfo.daw = dawSelect.value;
                GameFileManager.gameData.midiConnInfo.mcuConnection = mcuConnectionSelect.value;
                GameFileManager.gameData.midiConnInfo.mcuType = mcuTypeSelect.value;
                GameFileManager.gameData.midiConnInfo.numOfTracks = numOfTracksSelect.value;
                // Port names are stored as the text of the selected option, and only when the
                // selected index lies inside the option list; otherwise the previous stored name
                // stays.
                if (DoesDropDownExist(portMidiInSelect)) GameFileManager.gameData.midiConnInfo.portMidiIn = GetDropdownValue(portMidiInSelect);
                if (DoesDropDownExist(portMidiOutSelect)) GameFileManager.gameData.midiConnInfo.portMidiOut = GetDropdownValue(portMidiOutSelect);
                if (DoesDropDownExist(portConsole1InSelect)) GameFileManager.gameData.midiConnInfo.portConsole1In = GetDropdownValue(portConsole1InSelect);
                if (DoesDropDownExist(portConsole1OutSelect)) GameFileManager.gameData.midiConnInfo.portConsole1Out = GetDropdownValue(portConsole1OutSelect);
                // Both console 2 fields are skipped when the console 2 input list is empty, even
                // if the output list has options.
                if (portConsole2InSelect.options.Count > 0)
                {
                    if (DoesDropDownExist(portConsole2InSelect)) GameFileManager.gameData.midiConnInfo.portConsole2In = GetDropdownValue(portConsole2InSelect);
                    if (DoesDropDownExist(portConsole2OutSelect)) GameFileManager.gameData.midiConnInfo.portConsole2Out = GetDropdownValue(portConsole2OutSelect);
                }
                GameFileManager.Save();
            }
        }

        /// <summary>
        /// Works on the Toggles found under the given dropdown, inactive ones included. The Toggle
        /// at index 3 becomes interactable only for a Rift headset. Its
        /// HubShowNumOfTrackWarningText is pointed at the shared explanation text, and its color
        /// and warning flag are set from the same headset check.
        /// </summary>
        public void OnNumOfTrackSelectClicked(Dropdown dropDwon)
        {
            Toggle[] list = dropDwon.GetComponentsInChildren<Toggle>(true);
            bool tempIsCurrentHeadSetAQuestOrARift;

            if (!isCurrentHeadSetARift)
            {
                tempIsCurrentHeadSetAQuestOrARift = false;
            }
            else
            {
                tempIsCurrentHeadSetAQuestOrARift = true;
            }

            // With fewer than four Toggles present, nothing is changed.
            if (list.Length >= 4)
            {

                list[3].interactable = tempIsCurrentHeadSetAQuestOrARift;
                Image img = list[3].image;

                HubShowNumOfTrackWarningText hubShowText = list[3].GetComponent<HubShowNumOfTrackWarningText>();
                hubShowText.WarningText = NumOfTrackExplainationText;

                // For a Rift headset the warning is disabled and the explanation text is hidden.
                // Otherwise the option is tinted and its warning is allowed to show.
                if (isCurrentHeadSetARift)
                {
                    img.color = new Color(65f, 65f, 65f, 0f);
                    hubShowText.shouldShow = false;
                    NumOfTrackExplainationText.gameObject.SetActive(false);
                }
                else
                {
                    img.color = new Color(255f, 0f, 0f, 1f);
                    hubShowText.shouldShow = true;
                }
            }
        }
        /// <summary>
        /// True when the selected index points at an existing option. For example, value 2 with 2
        /// options returns false.
        /// </summary>
        private bool DoesDropDownExist(Dropdown dropdown)
        {
            if (dropdown.options.Count > dropdown.value)
            {
                return true;
            }
            return false;
        }
        private string GetDropdownValue(Dropdown dropdown)
        {
            return dropdown.options[dropdown.value].text;
        }
        /// <summary>
        /// Copies each device name in list order; an empty list gives an empty array.
        /// </summary>
        private string[] GetChosenDeviceNames(List<MidiDevice> deviceList)
        {
            List<string> temp = new List<string>();
            foreach (var item in deviceList)
            {
                temp.Add(item.name);
            }
            return temp.ToArray();
        }
    }
}
