using UnityEngine;
using TMPro; // unity's new ui

namespace LanleVik.UI
{
    // Shows the current version of the app version on a text component on MainInterface
    public class VersionDisplayer: MonoBehaviour
    {
        void Start()
        {
            // Needs a TextMeshProUGUI on this object; version 1.2 shows as "Ver. 1.2".
            GetComponent<TextMeshProUGUI>().text = "Ver. " + Application.version;
        }
    }
  
}
