using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Used to record the text from an input field and set the text for TMP Text objects.
/// </summary>
public class ApplyText : MonoBehaviour {
    private TextMeshProUGUI text;

    [SerializeField]
    private OnCompleteEditEvent OnCompleteEdit = new OnCompleteEditEvent();

    /// <summary>
    /// Serializable so the inspector can show and wire the private event.
    /// </summary>
    [System.Serializable]
    private class OnCompleteEditEvent : UnityEvent {}

    void Start()
    {
        // Looked up in Start, so ApplyTextValue works only after this object has started.
        text = GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Applys the text non-temporarily
    /// </summary>
    /// <param name="inputField">Unity input field component that is holding the string that needs to be applied to the TMP Text</param>
    public void ApplyTextValue (InputField inputField) {
        // Copies the text first, so listeners to OnCompleteEdit already see the new value.
        text.text = inputField.text;
        OnCompleteEdit?.Invoke();
    }
}
