/*
 * One row for a single Dolby sphere: it shows the track name and the note or CC numbers, expands
 * to a sub-panel, and edits the sphere's session data. The owning DolbyHubModelPanel sets
 * container, modelPanel and dolbySphereInfo and then calls Init, which fills the inputs before
 * Unity runs Start. Expanding or collapsing changes this row's height, then asks the model panel
 * to resize the scroll content and rebuilds the layout. Edits are validated, written into
 * dolbySphereInfo and stored with UpdateDolbySphereDetail; a name change is also sent out through
 * HubOutbound_S.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LanleVik;
using LanleVik.Profiles;
using TMPro;
using Item = TMPro.TMP_Dropdown.OptionData;
using ForieroEngine.MIDIUnified;
using static ForieroEngine.MIDIUnified.Utils;
using LanleVik.Utilities;

namespace LanleVik.UI
{
    public class DolbyHubSpherePanel : MonoBehaviour
    {
        [SerializeField]
        private Transform subPanel;
        [SerializeField]
        private RectTransform myRectTransform;
        [SerializeField]
        private GameObject deleteOverLay;
        [SerializeField]
        private TMP_InputField trackName;
        [SerializeField]
        private Text WarningText;
        [SerializeField]
        private InputField[] ccInputs;

        [SerializeField]
        private float subPanelHeight;
        [SerializeField]
        private float normalPanelHeight;

        public bool isExpanded;

        public RectTransform container;
        public DolbyHubModelPanel modelPanel;
        private float newHeight;
        public DolbyATMOSphereInfo dolbySphereInfo;
        void Start()
        {
            // Both heights are measured from the prefab. For example, a 70-high row with a
            // 200-high sub-panel grows to 270 when expanded.
            subPanelHeight = subPanel.GetComponent<RectTransform>().sizeDelta.y;
            normalPanelHeight = myRectTransform.sizeDelta.y;

            subPanel.gameObject.SetActive(false);

            deleteOverLay.gameObject.SetActive(false);
        }

        public void ToggleSubPanel()
        {
            // Decides from the sub-panel's active state rather than from isExpanded.
            ShowHidePanel(!subPanel.gameObject.activeSelf);
        }

        private void ShowHidePanel(bool onOff)
        {
            // isExpanded is set before ResizeScrollContent runs below, because that method reads
            // it.
            isExpanded = onOff;

            newHeight = normalPanelHeight;
            if (isExpanded)
            {
                newHeight = normalPanelHeight + subPanelHeight;
            }

            myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, newHeight);

            subPanel.gameObject.SetActive(isExpanded);

            modelPanel.ResizeScrollContent();
            // Forces the layout group to place the rows again at once, instead of waiting for its
            // next pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(container);
        }

        public void ShowDeleteOverlay()
        {
            // Collapses the row first so an expanded row does not keep its extra height while in
            // delete mode.
            ShowHidePanel(false);
            deleteOverLay.SetActive(true);
        }

        public void HideDeleteOverlay()
        {
            deleteOverLay.SetActive(false);
        }

        public void RegisterForDelete()
        {
            modelPanel.RegisterForDelete(this);
        }

        public void UpdateName(TMP_InputField InputField)
        {
            // An empty name is rejected, but the field keeps what the user typed.
            if (string.IsNullOrEmpty(InputField.text))
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Trackname can not be empty");
                return;
            }

            dolbySphereInfo.name = InputField.text;

            GameFileManager.sessionData.UpdateDolbySphereDetail(dolbySphereInfo);


            // The string overload writes the same text back into trackName.
            UpdateName(InputField.text);

            // Success is shown on the model panel's WarningText, while errors appear on this row's
            // own WarningText.
            modelPanel.DisplayResult(DefaultSettings.IndicatorPositiveColor, "Trackname update successful!");

            HubOutbound_S.Instance.InvokeDolbySendTrackNameEvt(this.dolbySphereInfo.uid, this.dolbySphereInfo.name);
        }

        /// <summary>
        /// whichCC indexes both ccInputs and dolbySphereInfo.notes. Values from 0 to 127 are
        /// accepted; for example, "128" is rejected and the field reset to the stored number.
        /// </summary>
        public void UpdateCCValue(int whichCC)
        {
            if (string.IsNullOrEmpty(ccInputs[whichCC].text))
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "cc can not be empty");
                SetCCValueBackToOriginal(whichCC);
                return;
            }
            int ccValue;
            if (!int.TryParse(ccInputs[whichCC].text, out ccValue))
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "cc must be a number");
                SetCCValueBackToOriginal(whichCC);
                return;
            }
            if (ccValue < 0)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "cc can not be less than zero");
                SetCCValueBackToOriginal(whichCC);
                return;
            }

            if (ccValue > 127)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "cc can not be more than 127");
                SetCCValueBackToOriginal(whichCC);
                return;
            }
            // The number is stored by casting it to NoteOctavesEnum.
            dolbySphereInfo.notes[whichCC] = (NoteOctavesEnum)ccValue;

            GameFileManager.sessionData.UpdateDolbySphereDetail(dolbySphereInfo);
            DisplayResult(DefaultSettings.IndicatorPositiveColor, "cc value updated!");
        }

        private void SetCCValueBackToOriginal(int whichCC)
        {
            ccInputs[whichCC].text = ((int)dolbySphereInfo.notes[whichCC]).ToString();
        }

        public void MapCCvalue(int whichCC)
        {
            CommandEnum commandEnum = CommandEnum.MIDI_CONTROL_CHANGE;

            // Index 4 is sent as a note on; every other index is sent as a control change.
            if (whichCC == 4)
            {
                commandEnum = CommandEnum.MIDI_NOTE_ON;
            }

            modelPanel.MapCCValue(dolbySphereInfo.notes[whichCC], commandEnum);
        }

        public void Init()
        {
            UpdateName(dolbySphereInfo.name);
            UpdateCCs(dolbySphereInfo.notes);
        }

        public void UpdateName(string newName)
        {
            trackName.text = newName;
        }

        public void UpdateCCs(NoteOctavesEnum[] notes)
        {
            // Loops over the notes, so ccInputs needs at least as many entries as there are notes.
            for (int i = 0; i < notes.Length; i++)
            {
                ccInputs[i].text = ((int)notes[i]).ToString();
            }
        }

        public void HideTrackNameWarning()
        {
            // This clears the model panel's message, while HideWarning clears this row's own.
            modelPanel.HideWarning();
        }

        public void HideWarning()
        {
            WarningText.text = "";
        }

        private void DisplayResult(Color color, string text)
        {
            WarningText.color = color;
            WarningText.text = text;
        }
    }
}
