/*
 * Shows the warning text while the pointer is over this object, but only while shouldShow is set.
 */
using UnityEngine;

public class HubShowNumOfTrackWarningText : MonoBehaviour
{
    public UnityEngine.UI.Text WarningText;
    /// <summary>
    /// If this turns false while the text is visible, pointer exit no longer hides it.
    /// </summary>
    public bool shouldShow = false;

    public void OnPointerEnter()
    {
        if (shouldShow)
            WarningText.gameObject.SetActive(true);
    }
    public void OnPointerExit()
    {
        if (shouldShow)
            WarningText.gameObject.SetActive(false);
    }
}
