/*
 * Lets the caller choose what the Don't Save button does; each call removes earlier listeners, so
 * only the latest callback runs on click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.UI
{
    public class SessionUnSavedWindow : SessionWindows
    {
        [SerializeField]
        Button DontsaveButton;

        public void SetDontSaveClickResult(System.Action callBackMethod)
        {
            DontsaveButton.onClick.RemoveAllListeners();
            DontsaveButton.onClick.AddListener(() =>
            {
                callBackMethod.Invoke();
            });
        }
    }
}
