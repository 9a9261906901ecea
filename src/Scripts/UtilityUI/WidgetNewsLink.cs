using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller for News widget in the hub.
/// </summary>
public class WidgetNewsLink : MonoBehaviour {
    public RawImage featuredImg;
    public Text excerptText;
    public string linkUrl;

    /// <summary>
    /// Hands linkUrl to the platform, which opens it with its default handler.
    /// </summary>
    public void GoToUrl () {
        Application.OpenURL (linkUrl);
    }
}
