// Stand-in for UnityEngine.UI (Unity engine): Graphic, Text, Image, RawImage, Selectable, Button, Toggle, Slider, Dropdown, InputField, LayoutRebuilder.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's UI components here only hold values and raise their change events from setters;
    /// clicks on Button, Toggle and Dropdown act directly, and nothing is drawn or laid out.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] Color m_NormalColor, m_PressedColor;
        public Color normalColor { get => m_NormalColor; set => m_NormalColor = value; }
        public Color pressedColor { get => m_PressedColor; set => m_PressedColor = value; }
    }

    public class Selectable : UIBehaviour
    {
        static readonly List<Selectable> selectables = new List<Selectable>();
        [SerializeField] bool m_Interactable = true;
        [SerializeField] ColorBlock m_Colors = new ColorBlock { normalColor = new Color32(255, 255, 255, 255), pressedColor = new Color32(200, 200, 200, 255) };
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }
        public virtual bool IsInteractable() => m_Interactable;

        protected override void OnEnable() { selectables.RemoveAll(s => s == null); selectables.Add(this); }
        protected override void OnDisable() { selectables.Remove(this); }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public Selectable FindSelectableOnUp() => FindSelectable(new Vector3(0, 1, 0));
        public Selectable FindSelectableOnDown() => FindSelectable(new Vector3(0, -1, 0));

        /// <summary>
        /// This stub compares transform centres along a fixed world axis and ignores rotation and
        /// navigation mode. Unity measures from the rect edge, turns the direction by the object's
        /// rotation and honours the navigation mode.
        /// </summary>
        Selectable FindSelectable(Vector3 dir)
        {
            var pos = transform.position;
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (var s in selectables.ToArray())
            {
                if (s == this || s == null || !s.IsInteractable()) continue;
                var d = s.transform.position - pos;
                float dot = d.x * dir.x + d.y * dir.y + d.z * dir.z;
                if (dot <= 0) continue;
                float score = dot / (d.x * d.x + d.y * d.y + d.z * d.z);
                if (score > bestScore) { bestScore = score; best = s; }
            }
            return best;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        // Stand-in hook: Unity's pointer-click handler; a test clicks the button as a user would (ignored unless active and interactable).
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button clicks; Unity reacts only to the left
            // button.
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        // Stand-in hook: Unity's pointer-click handler; a test clicks the toggle as a user would (flips isOn when active and interactable).
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored and no ToggleGroup is consulted, unlike Unity.
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public virtual float value { get => m_Value; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    // The logic Dropdown and TMPro's TMP_Dropdown share; TText is the type of their labels.
    public abstract class DropdownBase<TText> : Selectable, IPointerClickHandler where TText : Graphic
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            public OptionData(string text) { m_Text = text; }
            public string text { get => m_Text; set => m_Text = value; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] TText m_CaptionText;
        [SerializeField] RectTransform m_Template;
        [SerializeField] TText m_ItemText;
        [SerializeField] int m_Value;
        GameObject shown;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        internal abstract void SetText(TText label, string text);

        public TText captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public RectTransform template { get => m_Template; set => m_Template = value; }
        public TText itemText { get => m_ItemText; set => m_ItemText = value; }
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        void RefreshShownValue()
        {
            if (m_CaptionText != null) SetText(m_CaptionText, m_Value >= 0 && m_Value < options.Count ? options[m_Value].text ?? "" : "");
        }
        public void AddOptions(List<string> options) { this.options.AddRange(options.ConvertAll(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }

        // Stand-in hook: Unity's pointer-click handler; a test clicks the dropdown and its list appears:
        // a copy of its template beside it, one copy of the template's item Toggle per option.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || shown != null) return;
            var protoSrc = m_Template == null ? null : m_Template.GetComponentInChildren<Toggle>(true);
            if (protoSrc == null) { Debug.LogError("The dropdown template is not valid. The template must have a child GameObject with a Toggle component serving as the item."); return; }
            int labelIndex = m_ItemText == null ? -1 : Array.IndexOf(protoSrc.GetComponentsInChildren<Component>(true), m_ItemText);
            var list = Instantiate(m_Template.gameObject, m_Template.parent);
            list.name = "Dropdown List";
            list.SetActive(true);
            var proto = list.GetComponentInChildren<Toggle>(true);
            proto.gameObject.SetActive(true);
            var items = new List<Toggle>();
            for (int i = 0; i < options.Count; i++)
            {
                var item = Instantiate(proto.gameObject, proto.transform.parent).GetComponent<Toggle>();
                // Unity also appends the option text to each item's name.
                item.name = "Item " + i;
                if (labelIndex >= 0) SetText((TText)item.GetComponentsInChildren<Component>(true)[labelIndex], options[i].text);
                item.isOn = i == m_Value;
                item.onValueChanged.AddListener(on =>
                {
                    if (!item.isOn) item.isOn = true;
                    value = items.IndexOf(item);
                    // Unity hides the list after a short fade; this stub destroys it at once.
                    if (shown != null) Destroy(shown);
                    shown = null;
                });
                items.Add(item);
            }
            proto.gameObject.SetActive(false);
            shown = list;
        }
    }

    public class Dropdown : DropdownBase<Text>
    {
        internal override void SetText(Text label, string text) => label.text = text;
    }

    // The logic InputField and TMPro's TMP_InputField share; TText is the type of their text component.
    public abstract class InputFieldBase<TText> : Selectable where TText : Graphic
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] TText m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        [SerializeField] string m_Text = "";
        /// <summary>
        /// Nothing in this stub invokes onEndEdit, whereas Unity raises it when editing ends.
        /// </summary>
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        internal abstract void SetText(TText label, string text);

        public TText textComponent { get => m_TextComponent; set => m_TextComponent = value; }
        public Graphic placeholder { get => m_Placeholder; set => m_Placeholder = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public string text
        {
            get => m_Text;
            set
            {
                // Unity also applies line type, character validation and character limit before
                // storing; this stub stores the text as given.
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                if (m_TextComponent != null) SetText(m_TextComponent, value);
                if (m_Placeholder != null) m_Placeholder.enabled = value.Length == 0;
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : InputFieldBase<Text>
    {
        internal override void SetText(Text label, string text) => label.text = text;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty body: Unity recalculates the layout under layoutRoot immediately.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
