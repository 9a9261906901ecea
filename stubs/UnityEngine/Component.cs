// Stand-in for UnityEngine components (Unity engine): Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        public Component() { owner = World.constructingOwner; }
        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner?.name ?? base.name; set { if (owner != null) owner.name = value; else base.name = value; } }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, awoken, enabledState, started;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (owner != null && !destroyed && owner.activeInHierarchy)
                {
                    if (value) Lifecycle.Activate(this); else Lifecycle.Deactivate(this, false);
                }
            }
        }
        public bool isActiveAndEnabled => enabledState && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Lifecycle.Call(this, methodName, value, true) as IEnumerator;
            if (routine == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.methodName == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos = Vector3.zero;

        internal void CopyFrom(Transform o)
        {
            localPos = o.localPos;
            parentTransform = o.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(o)] = this;
            children.AddRange(o.children);
            foreach (var c in children) c.parentTransform = this;
        }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Enumerates a copy taken at the start, so reparenting or destroying children inside a
        /// foreach neither skips nor fails here. Unity's enumerator reads the live child list by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTransform) if (t == p) return true; return false; }

        public Transform Find(string n)
        {
            var parts = n.Split('/', 2);
            var child = children.FirstOrDefault(c => c.gameObject.name == parts[0]);
            return child == null || parts.Length == 1 ? child : child.Find(parts[1]);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.destroyed) p = null;
            if (p == parentTransform) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a GameObject a child of itself or its children."); return; }
            Vector3 wp = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = wp;
            bool now = gameObject.activeInHierarchy;
            if (was != now) Lifecycle.Propagate(gameObject, now);
        }

        // Nothing here is rotated or scaled: a position is the parent's plus the local one.
        public Quaternion rotation => default;
        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.position + localPos;
            set => localPos = parentTransform == null ? value : value - parentTransform.position;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Reads and writes the local position directly here, keeping z. In Unity, anchoredPosition
        /// is measured from the anchor reference point, so the two agree only when the anchors sit
        /// at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPos; set => localPos = new Vector3(value.x, value.y, localPos.z); }
    }
}
