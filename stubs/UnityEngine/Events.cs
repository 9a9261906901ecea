// Stand-in for UnityEngine.Events (Unity engine): UnityEvent with runtime and persistent (scene-wired) listeners; SceneManagement's namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> persistent = new List<Delegate>();
        internal List<Delegate> runtime = new List<Delegate>();

        // Stand-in hook: a listener wired in the scene (persistent). When the object holding this event is instantiated, a call
        // whose target (or a lambda's captured variable) is a GameObject or component of the copied hierarchy is repointed at
        // the clone. The call ignores the event's arguments (Unity's void or fixed-argument persistent call).
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        public void RemoveAllListeners() => runtime.Clear();
        protected void Add(Delegate d) => runtime.Add(d);

        protected void Fire(params object[] args)
        {
            foreach (var d in persistent.Concat(runtime).ToArray())
            {
                try
                {
                    if (d is UnityAction a) a();
                    else d.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.runtime = new List<Delegate>();
            copy.persistent = persistent.Select(d => Remap(d, map)).ToList();
            return copy;
        }

        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            var target = d.Target;
            if (target is Object o) return map.TryGetValue(o, out var mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
            if (target == null || !target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) return d;
            var fields = target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (!fields.Any(f => f.GetValue(target) is Object v && map.ContainsKey(v))) return d;
            var closure = RuntimeHelpers.GetUninitializedObject(target.GetType());
            foreach (var f in fields)
            {
                var v = f.GetValue(target);
                f.SetValue(closure, v is Object ov && map.TryGetValue(ov, out var m) ? m : v);
            }
            return Delegate.CreateDelegate(d.GetType(), closure, d.Method);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => Fire();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => Fire(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => Fire(arg0, arg1, arg2);
    }
}

namespace UnityEngine.SceneManagement
{
    // Only a `using` line of src names this namespace.
    public static class SceneManager { }
}
