/*
 * Switches groups of VertexColorAnimate parts between Idle and one other toggle mode. The
 * highlight group and the button group are set separately, and each setter writes the same mode to
 * every element of its array. On the button group, the last call wins: SetButtonSelected(true)
 * followed by SetButtonHighLight(false) leaves the button Idle.
 */
using UnityEngine;

public class ToggleAppearance : MonoBehaviour
{

    public VertexColorAnimate[] button;
    public VertexColorAnimate[] hightLightPart;

    public void SetHighLight(bool onOff)
    {
        if (hightLightPart.Length < 1)
            return;
        // Passing false always gives Idle, not whatever mode was set before.
        var toggleMode = ControllerToggleMode.Idle;
        if (onOff) toggleMode = ControllerToggleMode.Highlighted;
        foreach (var v in hightLightPart)
        {
            v.toggleMode = toggleMode;
        }
    }

    public void SetButtonSelected(bool onOff)
    {
        if (button.Length < 1)
            return;
        var toggleMode = ControllerToggleMode.Idle;
        if (onOff) toggleMode = ControllerToggleMode.Selected;
        foreach (var v in button)
        {
            v.toggleMode = toggleMode;
        }
    }

    public void SetButtonDisabled(bool onOff)
    {
        if (button.Length < 1)
            return;
        var toggleMode = ControllerToggleMode.Idle;
        if (onOff) toggleMode = ControllerToggleMode.Disabled;
        foreach (var v in button)
        {
            v.toggleMode = toggleMode;
        }
    }

    public void SetButtonHighLight(bool onOff)
    {
        if (button.Length < 1)
            return;
        var toggleMode = ControllerToggleMode.Idle;
        if (onOff) toggleMode = ControllerToggleMode.Highlighted;
        foreach (var v in button)
        {
            v.toggleMode = toggleMode;
        }
    }
}
