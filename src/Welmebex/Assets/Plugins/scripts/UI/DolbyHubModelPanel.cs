/*
 * Builds and manages one DolbyHubSpherePanel per sphere stored in the session's Dolby settings,
 * and edits the MIDI channel that all spheres share. DisplaySpheres destroys every child of the
 * container and rebuilds the panels from session data. AddNewSphereToUI creates a session sphere
 * first and then its panel. Removal has two phases: ShowRemoveOverlay puts each panel into delete
 * mode and panels hide themselves through RegisterForDelete; ConfirmDeletion then deletes their
 * sphere data and rebuilds, while CancelDeletion shows them again. ResizeScrollContent sets the
 * container height from the visible and expanded panels and is called after each such change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LanleVik;
using LanleVik.Profiles;
using static ForieroEngine.MIDIUnified.Utils;
using ForieroEngine.MIDIUnified;

namespace LanleVik.UI
{
    public class DolbyHubModelPanel : MonoBehaviour
    {
        /// <summary>
        /// The panels currently built; DisplaySpheres clears and refills it.
        /// </summary>
        [SerializeField]
        private List<DolbyHubSpherePanel> dolbyHubSpherePanels = new List<DolbyHubSpherePanel>();
        /// <summary>
        /// Panels hidden since ShowRemoveOverlay, waiting for ConfirmDeletion or CancelDeletion.
        /// </summary>
        [SerializeField]
        private List<DolbyHubSpherePanel> panelRegisteredForDeletion = new List<DolbyHubSpherePanel>();
        [SerializeField]
        private GameObject DolbySphereButtonPrefab;
        [SerializeField]
        private RectTransform DolbySphereUIContainer;
        [SerializeField]
        private GameObject AddButton;
        [SerializeField]
        private GameObject RemoveButton;
        [SerializeField]
        private GameObject ConfirmButton;
        [SerializeField]
        private GameObject CancelButton;
        [SerializeField]
        private HUBMain hubMain;
        [SerializeField]
        private Text WarningText;
        [SerializeField]
        private InputField MidiChannelInput;



        void Start()
        {
            DisplaySpheres();
            DisplayMidiChannel();
        }

        public void DisplayMidiChannel()
        {
            MidiChannelInput.text = GameFileManager.sessionData.GetDolbySettingInfo().midiChannel.ToString();
        }

        public void DisplaySpheres()
        {
            dolbyHubSpherePanels.Clear();
            // Unity's Destroy is deferred to the end of the frame, so destroying while walking the
            // children does not disturb the loop.
            foreach (Transform child in DolbySphereUIContainer)
            {
                Destroy(child.gameObject);
            }

            foreach (DolbyATMOSphereInfo sphereInfo in GameFileManager.sessionData.GetDolbySettingInfo().spheres)
            {
                InstantiateNewUIElement(sphereInfo);
            }
            ResizeScrollContent();
        }

        public void AddNewSphereToUI()
        {
            // The returned sphere info becomes the new panel's data.
            InstantiateNewUIElement(GameFileManager.sessionData.AddNewDolbySphere());
            ResizeScrollContent();
        }

        public void InstantiateNewUIElement(DolbyATMOSphereInfo newSphereInfo)
        {
            DolbyHubSpherePanel newPanel = Instantiate(DolbySphereButtonPrefab, DolbySphereUIContainer).GetComponent<DolbyHubSpherePanel>();
            // These fields are set before Init because Init reads dolbySphereInfo, and later panel
            // methods call back into modelPanel and container.
            newPanel.container = DolbySphereUIContainer;
            newPanel.modelPanel = this;
            newPanel.dolbySphereInfo = newSphereInfo;
            newPanel.Init();
            dolbyHubSpherePanels.Add(newPanel);
        }

        public void RegisterForDelete(DolbyHubSpherePanel spherePanel)
        {
            panelRegisteredForDeletion.Add(spherePanel);
            // A hidden panel still counts in dolbyHubSpherePanels, so ResizeScrollContent
            // subtracts the registered count to leave its height out.
            spherePanel.gameObject.SetActive(false);
            ResizeScrollContent();
        }

        public void ShowRemoveOverlay()
        {
            // Drops any registrations left over from an earlier delete session.
            panelRegisteredForDeletion.Clear();
            ShowAddnRemoveButton(false);
            foreach (DolbyHubSpherePanel panel in dolbyHubSpherePanels)
            {
                panel.ShowDeleteOverlay();
            }
        }

        public void ConfirmDeletion()
        {
            foreach (DolbyHubSpherePanel panel in panelRegisteredForDeletion)
            {
                // Only the session data is deleted here; the panel objects go away when
                // DisplaySpheres rebuilds the list.
                GameFileManager.sessionData.DeleteDolbySphere(panel.dolbySphereInfo);
            }
            panelRegisteredForDeletion.Clear();
            ShowAddnRemoveButton(true);
            DisplaySpheres();
        }

        public void CancelDeletion()
        {
            panelRegisteredForDeletion.Clear();
            foreach (DolbyHubSpherePanel panel in dolbyHubSpherePanels)
            {
                // ShowDeleteOverlay collapsed each panel, so panels come back collapsed.
                panel.gameObject.SetActive(true);
                panel.HideDeleteOverlay();
            }

            ShowAddnRemoveButton(true);
            ResizeScrollContent();
        }

        /// <summary>
        /// True shows Add and Remove and hides Confirm and Cancel; false shows the reverse.
        /// </summary>
        private void ShowAddnRemoveButton(bool OnOff)
        {
            AddButton.SetActive(OnOff);
            RemoveButton.SetActive(OnOff);
            ConfirmButton.SetActive(!OnOff);
            CancelButton.SetActive(!OnOff);
        }

        public void MapCCValue(NoteOctavesEnum ccNote, ForieroEngine.MIDIUnified.CommandEnum commandEnum)
        {
            // The code treats -1 as "no MIDI out device selected" and maps nothing.
            if (hubMain.hubDawProfileMananger.selectedMidiOutDeviceId == -1)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "midi port is not set correctly in setting");
                return;
            }

            hubMain.hubDawProfileMananger.MapMidiMessage(commandEnum, GameFileManager.GetDolbyMidiChannel(), ccNote);
        }


        public void UpdateMidiChannel()
        {
            // The stored value is kept so that any rejected input can be written back into the
            // field.
            int originalMidiChannel = GameFileManager.sessionData.GetDolbySettingInfo().midiChannel;

            if (string.IsNullOrEmpty(MidiChannelInput.text))
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "MidiChannel can not be empty");
                MidiChannelInput.text = originalMidiChannel.ToString();
                return;
            }

            int newMidiChannelValue;
            if (!int.TryParse(MidiChannelInput.text, out newMidiChannelValue))
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "MidiChannel must be a number");
                MidiChannelInput.text = originalMidiChannel.ToString();
                return;
            }
            // An unchanged value returns silently, with no save and no message.
            if (newMidiChannelValue == originalMidiChannel)
            {
                return;
            }

            // The accepted range is 1 to 16 inclusive. For example, "0" or "17" is rejected and
            // the old value restored, while "10" is saved.
            if (newMidiChannelValue < 1)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "MidiChannel can not be lower than 1");
                MidiChannelInput.text = originalMidiChannel.ToString();
                return;
            }

            if (newMidiChannelValue > 16)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "MidiChannel can not be higher than 16");
                MidiChannelInput.text = originalMidiChannel.ToString();
                return;
            }

            UpdateMidiChannel(newMidiChannelValue);
            DisplayResult(DefaultSettings.IndicatorPositiveColor, "MidiChannel update successfully");
        }

        private void UpdateMidiChannel(int newChannel)
        {
            GameFileManager.sessionData.GetDolbySettingInfo().midiChannel = newChannel;
            // Writes the change to disk at once by saving the session data.
            GameFileManager.SaveSessionData("CRTS");
        }

        public void HideWarning()
        {
            WarningText.text = "";
        }
        public void DisplayResult(Color color, string text)
        {
            WarningText.color = color;
            WarningText.text = text;
        }

        public void ResizeScrollContent()
        {
            float x = DolbySphereUIContainer.sizeDelta.x;
            // Each non-deleted panel adds 70, and each expanded one adds another 200. For example,
            // 5 panels with 1 registered for deletion and 2 others expanded give 70*4 + 2*200 =
            // 680. The extra 200 is fixed and does not use a panel's measured sub-panel height.
            float y = 70 * (dolbyHubSpherePanels.Count - panelRegisteredForDeletion.Count);

            foreach (DolbyHubSpherePanel panel in dolbyHubSpherePanels)
            {
                if (panel.isExpanded && !panelRegisteredForDeletion.Contains(panel))
                {
                    y += 200;
                }
            }
            // Keeps the container's width and changes only its height.
            DolbySphereUIContainer.sizeDelta = new Vector2(x, y);
        }
    }
}
