// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfState = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            World.Register(this);
            AddInternal(new Transform(), false);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfState;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parentTransform) if (!t.gameObject.activeSelfState) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfState == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfState = value;
            bool now = activeInHierarchy;
            if (was != now) Lifecycle.Propagate(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return transform as RectTransform ?? ReplaceTransform();
            // Only m_Type0 of each RequireComponent is added here, while Unity also adds the
            // second and third types the attribute can name.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = (Component)World.Construct(type, this);
            Serialization.FillNullFields(c);
            return AddInternal(c, true);
        }

        internal Component AddInternal(Component c, bool activate)
        {
            c.owner = this;
            components.Add(c);
            if (activate && c is Behaviour b && activeInHierarchy) Lifecycle.Activate(b);
            return c;
        }

        RectTransform ReplaceTransform()
        {
            var old = transform;
            var rt = new RectTransform { owner = this };
            rt.CopyFrom(old);
            components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentTransform)
                if (t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }

        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (destroyed || (!includeInactive && !activeInHierarchy)) yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Descendants(includeInactive)) yield return g;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var root in World.gameObjects.Where(g => g.transform.parentTransform == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return World.gameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }
}
