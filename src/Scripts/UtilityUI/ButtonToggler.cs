using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used to toggle various gameobjects, mainly popups.
/// </summary>
public class ButtonToggler : MonoBehaviour {
    [SerializeField]
    private GameObject objToToggle;
    /// <summary>
    /// Flips the object's own flag, which stays set even while a parent keeps it hidden.
    /// </summary>
    public void Toggle()
    {
        objToToggle.SetActive(!objToToggle.activeSelf);
    }
}
