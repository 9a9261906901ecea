/*
 * Drives one tool row in a list. Init writes the label and picks the icon by interactable type.
 * For tools that need VR, drum and eq, Init also dims the row, shows a warning and locks the edit
 * button when DevicePingListener reports no VR device. OpenmodalPanel shows the settings panel and
 * rebuilds it for this row's midiInfo. midiInfo must be set before Init runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.UI
{
    public class WidgetToolEdit : MonoBehaviour
    {
        public Text labelText;
        [SerializeField] private Button openModelButton;
        [SerializeField] private GameObject PlatformWarningTextDisplay;
        public Button removeButton;
        [SerializeField] private GameObject removeOverlay;
        [SerializeField] private Image iconLocation;
        [SerializeField] private Image pencilIcon;
        [SerializeField] private Sprite DrumIcon;
        [SerializeField] private Sprite FxCubeIcon;
        [SerializeField] private Sprite EqIcon;
        [SerializeField] private Sprite BffIcon;
        public GameObject modalPanel;
        public LanleVik.Profiles.SettingsInfo midiInfo;
        private Color textEnabledColor;
        private Color textDisabledColor;
        bool IsVRonlyTool;

        public void Init()
        {
            if (labelText != null)
            {
                labelText.text = midiInfo.name;
            }
            IsVRonlyTool=false;

            // Types not listed here keep the sprite they already have and are treated as usable
            // without VR.
            switch (midiInfo.type)
            {
                case LanleVik.Profiles.InteractableType.drum:
                    IsVRonlyTool=true;
                    iconLocation.sprite = DrumIcon;
                    break;
                case LanleVik.Profiles.InteractableType.fxCube:
                    iconLocation.sprite = FxCubeIcon;
                    break;
                case LanleVik.Profiles.InteractableType.bff:
                    iconLocation.sprite = BffIcon;
                    break;
                case LanleVik.Profiles.InteractableType.eq:
                    IsVRonlyTool=true;
                    iconLocation.sprite = EqIcon;
                    break;
            }

            // The enabled colour is read from the label's current colour at Init. The disabled
            // colour keeps the same RGB at alpha 0.5, so opaque white becomes half-transparent
            // white.
            textEnabledColor=labelText.color;
            textDisabledColor=new Color(textEnabledColor.r, textEnabledColor.g, textEnabledColor.b, 0.5f);

            // The VR connection is checked once, at Init.
            CheckIfToolNeedsToBeDisabled(LanleVik.Network.DevicePingListener.Instance.IsVRdeviceConnected());
        }

        public void OpenmodalPanel()
        {
            modalPanel.SetActive(true);
            modalPanel.GetComponent<WidgetModalPanel>().Init(midiInfo);
        }

        public void ShowRemoveOverlay(bool onOff)
        {
            removeOverlay.SetActive(onOff);
        }

        private void CheckIfToolNeedsToBeDisabled(bool IsVRdeviceConnected)
        {
            // Tools usable without VR return here, so their colours, warning and button stay as
            // they were.
            if(!IsVRonlyTool)
            {
                return;
            }

            if(IsVRdeviceConnected)
            {
                EnableTool(true);
            }
            else
            {
                EnableTool(false);
            }
        }

        private void EnableTool(bool onOff)
        {
            if(onOff)
            {
                // The icon and the pencil take the label's colour rather than their own, in both
                // states.
                labelText.color=textEnabledColor;
                iconLocation.color=textEnabledColor;
                pencilIcon.color=textEnabledColor;
            }
            else
            {
                labelText.color=textDisabledColor;
                iconLocation.color=textDisabledColor;
                pencilIcon.color=textDisabledColor;
            }

            // The warning appears and the edit button is locked only in the disabled state.
            PlatformWarningTextDisplay.SetActive(!onOff);
            openModelButton.interactable=onOff;
        }
    }
}
