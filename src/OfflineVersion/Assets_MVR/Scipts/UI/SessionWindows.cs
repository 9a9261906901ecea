/*
 * Base for the session dialogs: shows or clears a coloured message in a shared text box and
 * toggles the window's GameObject, clearing any old message whenever the window is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.UI
{
    public class SessionWindows : MonoBehaviour
    {
        [SerializeField]
        Text MessageBox;

        public void DisplayMessage(string message, Color color)
        {
            MessageBox.text = message;
            MessageBox.color = color;
        }
        public void ClearMessageBox()
        {
            MessageBox.text = "";
        }

        public void ShowWindow()
        {
            ClearMessageBox();
            gameObject.SetActive(true);
           
        }
        public void HideWindow()
        {
            gameObject.SetActive(false);
        }
    }
}
