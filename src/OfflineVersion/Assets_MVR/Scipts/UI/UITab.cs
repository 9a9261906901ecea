using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems; // for detecting ui button presses, links to unity's new UI event system

namespace LanleVik.UI
{
	/// <summary>
	/// Colours itself, its icon and its label as selected, hovered or normal, and tells its panel
	/// when it is ready.
	/// </summary>
	public class UITab : MonoBehaviour, ISelectHandler, IPointerEnterHandler, IPointerExitHandler // for gamepad actions like pressing a or 'select' button
	{
		[SerializeField]
		private Button thisButton;
		[SerializeField]
		private Image iconImg;
		[SerializeField]
		private Text buttonText;
		[SerializeField]
		private Color normalColor;
		[SerializeField]
		private Color highlightedColor;
		[SerializeField]
		private Color pressedColor;

		public bool isSelected;

		Image buttonBg;
		private ColorBlock defaultColors;
		private ColorBlock btnColors;

		[SerializeField]
		UIPanel myPanel; // activates others ui panels like a normal tab

		private void Start()
		{
			buttonBg = thisButton.GetComponent<Image>();
            // Defaults are read once. btnColors is a copy of the struct in which only normalColor
            // changes, so the other states keep their defaults.
            defaultColors = thisButton.colors;
            btnColors = defaultColors;

            // Without a panel, no ready signal is sent.
            if (myPanel != null)
            {
                myPanel.TabReady(); // notify panel this tab is ready to make sure tab doesn't select before it's initiated, this is because
                // emulating a isSelecterClick by setting EventSytem to this tab will give a error on start whichever intiiates last
            }
		}

		public void setSelected()
		{
			isSelected = true;

			btnColors.normalColor = defaultColors.pressedColor;

			// ColorBlock is a struct, so it has to be assigned back to take effect.
			thisButton.colors = btnColors;

			if (iconImg != null)
			{
				iconImg.color = pressedColor;
			}

			if (buttonText != null)
			{
				buttonText.color = pressedColor;
			}

			// unity's new UI event system
			thisButton.Select(); // tells eventsystem this selected, (for when some selects tab via click or keyboard);
			// Skipped while the event system is mid selection, such as when OnSelect called this,
			// since setting the selection then is not allowed.
			if (!EventSystem.current.alreadySelecting)
			{
				EventSystem.current.SetSelectedGameObject(null); // emulates a is selectedClick because object has been selected on the previous  line
			}
		}

		public void setDeselected()
		{
			isSelected = false;
			btnColors.normalColor = defaultColors.normalColor;
			thisButton.colors = btnColors;

			if (iconImg != null)
			{
				iconImg.color = normalColor;
			}

			if (buttonText != null)
			{
				buttonText.color = normalColor;
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (iconImg != null)
			{
				iconImg.color = highlightedColor;
			}

			if (buttonText != null)
			{
				buttonText.color = highlightedColor;
			}
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			// A selected tab keeps its current colours when the pointer leaves.
			if (!isSelected)
			{
				if (iconImg != null)
				{
					iconImg.color = normalColor;
				}

				if (buttonText != null)
				{
					buttonText.color = normalColor;
				}
			}
		}
		//new unity ui system Event for gamepads
		public void OnSelect(BaseEventData eventData)
		{
			// Keyboard and gamepad selection go through the same path as a click.
			setSelected();
		}
	}
}
