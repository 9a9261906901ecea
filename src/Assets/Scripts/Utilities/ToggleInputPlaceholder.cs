/*
 * Shows a placeholder GameObject over an InputField while the field is empty, and hides it when
 * the field is selected. While this field is selected, Tab and Shift+Tab move the selection down
 * or up to the neighbouring Selectable. The placeholder reappears only through CheckIfShow or
 * Clear, which also runs on enable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LanleVik.Utilities
{
    public class ToggleInputPlaceholder : MonoBehaviour, ISelectHandler
    {
        public GameObject placeholderText;
        public InputField myField;

        private void Awake()
        {
            // Falls back to an InputField on the same GameObject when none is assigned.
            if (myField == null)
            {
                myField = GetComponent<InputField>();
            }
        }

        void OnEnable()
        {
            CheckIfShow();
        }
        public void TogglePlaceholder()
        {
            placeholderText.SetActive(!placeholderText.activeSelf);
        }

        public void OnSelect(BaseEventData data)
        {
            // Only hides: if the placeholder is already hidden, selecting the field leaves it
            // hidden.
            if (placeholderText.activeSelf)
                TogglePlaceholder();
        }

        public void CheckIfShow()
        {
            // Only shows: when the field has text, this never hides the placeholder.
            if (myField.text.Length < 1 && !placeholderText.activeSelf)
                TogglePlaceholder();
        }

        public void Clear()
        {
            myField.text = "";
            CheckIfShow();
        }

        private void Update()
        {
            // Checked every frame. Only the component whose field is currently selected reacts to
            // a Tab press.
            if (Input.GetKeyDown(KeyCode.Tab) && EventSystem.current.currentSelectedGameObject == myField.gameObject)
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {

                    if (EventSystem.current.currentSelectedGameObject != null)
                    {
                        // Shift+Tab asks the field's navigation for the Selectable above, and Tab
                        // for the one below; if there is none, the selection stays put.
                        Selectable next = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
                        if (next != null)
                        {
                            next.Select();
                        }
                    }
                }
                else
                {
                    if (EventSystem.current.currentSelectedGameObject != null)
                    {
                        Selectable next = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
                        if (next != null)
                        {
                            next.Select();
                        }
                    }
                }
            }
        }
    }
}
