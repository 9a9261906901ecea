/*
 * Shows a virtual port warning only on platforms other than macOS. Start hides the text and sets
 * shouldShowWarning from the platform, overriding any Inspector value, and ShowWarning ignores
 * requests while it is false.
 */
using UnityEngine;

namespace LanleVik.UI
{
    public class VirtualPortWarning : MonoBehaviour
    {
        

        [SerializeField]
        GameObject WarningText;

        // virtual ports are available on mac os, so the warning is not needed there
        [SerializeField]
        bool shouldShowWarning;

        void Start()
        {
            WarningText.SetActive(false);

            if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer)
            {
                shouldShowWarning = true;
                return;
            }
            shouldShowWarning = false;
        }

        public void ShowWarning(bool onOff)
        {
            if (shouldShowWarning)
            {
                WarningText.SetActive(onOff);
            }
        }

    }
}
