// Stand-in for UnityEngine.Object (Unity engine): identity, null semantics, Instantiate/Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int instanceId = System.Threading.Interlocked.Increment(ref nextId);
        internal bool destroyed;
        string objName = "";

        internal Object CloneShallow()
        {
            var c = (Object)MemberwiseClone();
            c.instanceId = System.Threading.Interlocked.Increment(ref nextId);
            c.destroyed = false;
            return c;
        }

        public virtual string name { get => objName; set => objName = value ?? ""; }
        public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false);
        /// <summary>
        /// The rotation argument is ignored and only the position reaches the clone. Unity applies
        /// both.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, false, position);

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            World.QueueDestroy(obj, 0f);
        }
        /// <summary>
        /// This does nothing here. Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class ScriptableObject : Object { }
}
