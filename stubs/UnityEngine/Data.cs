// Stand-in for UnityEngine PlayerPrefs, Resources and JsonUtility (Unity engine): saved preferences, prefab lookup, JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Preferences live in one JSON file under persistentDataPath. Unity keeps them in the
        /// registry on Windows and in a plist on macOS.
        /// </summary>
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            lock (gate)
            {
                values = new Dictionary<string, object>();
                if (!System.IO.File.Exists(File)) return;
                foreach (var p in JObject.Parse(System.IO.File.ReadAllText(File)).Properties())
                    values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>() : p.Value.Type == JTokenType.Float ? p.Value.Value<float>() : p.Value.Value<string>();
            }
        }

        static T Get<T>(string key, T fallback) { lock (gate) return values.TryGetValue(key, out var v) && v is T t ? t : fallback; }
        /// <summary>
        /// Each Set and DeleteKey rewrites the whole file at once. Unity writes to disk only on
        /// quit or on PlayerPrefs.Save, which is private here.
        /// </summary>
        static void Set(string key, object value) { lock (gate) values[key] = value; Save(); }

        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static float GetFloat(string key) => Get(key, 0f);
        public static void SetFloat(string key, float value) => Set(key, value);
        /// <summary>
        /// Internal here, though SetString and GetString are public in Unity.
        /// </summary>
        internal static void SetString(string key, string value) => Set(key, value ?? "");
        internal static string GetString(string key) => Get(key, "");
        public static bool HasKey(string key) { lock (gate) return values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) values.Remove(key); Save(); }
        static void Save()
        {
            lock (gate)
            {
                var o = new JObject();
                foreach (var kv in values) o[kv.Key] = kv.Value is float f ? new JValue((double)f) : JToken.FromObject(kv.Value);
                System.IO.File.WriteAllText(File, o.ToString(Formatting.Indented));
            }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        // Stand-in hook: the start registers the prefab that Resources.Load(path) returns.
        public static void Register(string path, Object prefab) => registry[path] = prefab;
        public static Object Load(string path) => registry.TryGetValue(path, out var o) && o != null ? o : null;
    }

    public static class JsonUtility
    {
        sealed class UnityFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serialization.Fields(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                var f = (FieldInfo)member;
                var t = f.FieldType;
                if (t == typeof(string) || t.IsArray || Serialization.IsList(t) || (t.IsClass && t.GetConstructor(Type.EmptyTypes) != null))
                    p.ValueProvider = new NonNullProvider(p.ValueProvider, t);
                return p;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                if (objectType.IsClass && objectType != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(objectType)) return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }
        }

        sealed class NonNullProvider : IValueProvider
        {
            readonly IValueProvider inner; readonly Type type;
            public NonNullProvider(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) => inner.SetValue(target, value);
            public object GetValue(object target) => inner.GetValue(target) ?? (type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MaxDepth = 10,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, Formatting.None, settings);
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return (T)(object)null;
            if (typeof(Object).IsAssignableFrom(typeof(T))) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            try { var o = JsonConvert.DeserializeObject(json, typeof(T), settings); Serialization.FillNullFields(o); return (T)o; }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }
    }
}
