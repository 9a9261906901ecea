// Stand-in for UnityEngine.EventSystems (Unity engine): UIBehaviour, EventSystem selection, event data, handler interfaces and EventTrigger.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    // Stand-in hook: Unity's EventTrigger, with which the scene wires pointer events on a widget to methods.
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerClick = 4 }

    /// <summary>
    /// Handles only enter and click, so PointerExit entries never fire here. Unity's EventTrigger
    /// implements every pointer handler and runs the entries of each type.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in m_Delegates.ToArray())
                if (entry.eventID == id) entry.callback.Invoke(eventData);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;
        public static EventSystem current => systems.FirstOrDefault(s => s != null);
        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting { get; private set; }

        protected override void OnEnable() { systems.RemoveAll(s => s == null); systems.Add(this); }
        protected override void OnDisable() => systems.Remove(this);

        /// <summary>
        /// Sends OnSelect to the new object but no OnDeselect to the one it replaces. Unity's
        /// SetSelectedGameObject sends OnDeselect first.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting) { Debug.LogError("Attempting to select " + selected + "while already selecting an object."); return; }
            alreadySelecting = true;
            try
            {
                if (selected == this.selected) return;
                this.selected = selected;
                if (selected == null || !selected.activeInHierarchy) return;
                var data = new BaseEventData();
                foreach (var c in selected.GetComponents<Component>())
                    if (c is ISelectHandler h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                        try { h.OnSelect(data); } catch (Exception e) { Debug.LogException(e, c); }
            }
            finally { alreadySelecting = false; }
        }
    }
}
