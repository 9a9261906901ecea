/*
 * Drives a UI panel of two dropdowns for picking an in port and an out port, with a colored
 * connection indicator and a warning text under each dropdown. A caller fills both option lists
 * with FillInOptions and later reads the chosen names back through the getters, which also repair
 * out-of-range selections.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class PortGroup : MonoBehaviour
{
    [SerializeField] Image connectionIndicator;
    [SerializeField] Dropdown InPortDropDown;
    [SerializeField] Dropdown OutPortDropDown;
    [SerializeField] Text InPortWarningText;
    [SerializeField] Text OutPortWarningText;

    public void TogglePortSelections(bool interactionOnOff)
    {
        InPortDropDown.interactable = interactionOnOff;
        OutPortDropDown.interactable = interactionOnOff;
    }

    public void ToggleConnectionIndicator(bool onOff)
    {
        // With no image assigned, this logs an error and returns without changing any color
        // instead of throwing.
        if(connectionIndicator == null)
        {
            Debug.LogError(this.gameObject.name + " does not have reference to " + nameof(connectionIndicator));
            return;
        }

        if(onOff == true)
            connectionIndicator.color = LanleVik.DefaultSettings.IndicatorPositiveColor;
        else
            connectionIndicator.color = LanleVik.DefaultSettings.IndicatorNegativeColor;
    }

    public void FillInOptions(List<string> InPortOptions, List<string> OutPortOptions)
    {
        // Clearing first stops AddOptions from appending to the old list, so repeated calls
        // replace the options rather than duplicating them.
        InPortDropDown.options.Clear();
        InPortDropDown.AddOptions(InPortOptions);


        OutPortDropDown.options.Clear();
        OutPortDropDown.AddOptions(OutPortOptions);
    }

    public string GetInPortName()
    {
        // If the options were refilled with a shorter list, the stored index can point past the
        // end; for example, value 3 with 2 options is reset to 0 before indexing.
        if(InPortDropDown.value >= InPortDropDown.options.Count)
        {
            InPortDropDown.value = 0;
        }

        if(InPortDropDown.options.Count > 0)
        {
            return InPortDropDown.options[InPortDropDown.value].text;
        }
        else
        {
            // An empty list returns an empty string instead of indexing options[0].
            return "";
        }
    }

    public string GetOutPortName()
    {
        if(OutPortDropDown.value >= OutPortDropDown.options.Count)
        {
            OutPortDropDown.value = 0;
        }

        if(OutPortDropDown.options.Count > 0)
        {
            return OutPortDropDown.options[OutPortDropDown.value].text;
        }
        else
        {
            return "";
        }
    }

    public void ToggleInPortWarningText(bool onOff, string text, Color textColor)
    {
        // Color and text are set even when hiding, so the next show reuses them.
        InPortWarningText.color = textColor;
        InPortWarningText.text = text;
        InPortWarningText.gameObject.SetActive(onOff);
    }

    public void ToggleOutPortWarningText(bool onOff, string text, Color textColor)
    {
        OutPortWarningText.color = textColor;
        OutPortWarningText.text = text;
        OutPortWarningText.gameObject.SetActive(onOff);
    }

    public int GetInPortOptionCount()
    {
        return InPortDropDown.options.Count;
    }

    public int GetOutPortOptionCount()
    {
        return OutPortDropDown.options.Count;
    }

}
