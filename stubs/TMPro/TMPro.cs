// Stand-in for TMPro (Unity engine package TextMeshPro): TMP_Text, TextMeshProUGUI, TMP_Dropdown, TMP_InputField.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] protected string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }

    /// <summary>
    /// Empty here: it draws no text, unlike TextMeshPro's mesh-building class.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : DropdownBase<TMP_Text>
    {
        internal override void SetText(TMP_Text label, string text) => label.text = text;
    }

    public class TMP_InputField : InputFieldBase<TMP_Text>
    {
        internal override void SetText(TMP_Text label, string text) => label.text = text;
    }
}
