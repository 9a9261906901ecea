using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that toogles between to modes. By default, we assign the on color and off colors, then manipulate the toggle graphic's position rectTransform.
/// </summary>
public class UIButtonToggler : MonoBehaviour {
    public RectTransform peg;
    public Color onColor, offColor;
    public bool toggled;
    Vector3 startPOS, endPOS;
    Image bgIMG;

    /// <summary>
    /// Moves the peg and recolours the background. Writing the toggled field directly does neither.
    /// </summary>
    public bool isToggled {
        get{return toggled;}
        set
        {
            toggled = value;
            if (value)
            {
                peg.anchoredPosition = endPOS;
                if (bgIMG != null) bgIMG.color = onColor;
            }
            else
            {
                peg.anchoredPosition = startPOS;
                if (bgIMG != null) bgIMG.color = offColor;
            }
        }
    }
    void Awake()
    {
        // Off sits at the origin, and on is shifted right by the peg's width. A peg 40 wide ends
        // at (40, 0).
        startPOS = Vector3.zero;
        endPOS = startPOS;
        endPOS.x += peg.sizeDelta.x;
        // The background image is optional. Without one, only the peg moves.
        bgIMG = GetComponent<Image> ();
    }

    public void Toggle () {
        isToggled = !toggled;
    }
}
