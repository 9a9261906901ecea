// Stand-in for UnityEngine Debug, Application, Time, SystemInfo, Input (Unity engine): logging, paths, clocks, keys.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Debug
    {
        static readonly object gate = new object();
        // Stand-in hook: a development build is chosen by the start or a test.
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args), null);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context) =>
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

        static void Write(LogType type, object message, string stack)
        {
            string text = message is null ? "Null" : message.ToString();
            stack ??= type == LogType.Log ? "" : new StackTrace(2, false).ToString();
            lock (gate)
            {
                var w = Console.Out;
                w.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
                if (type == LogType.Exception) w.WriteLine(stack);
                try { Application.RaiseLog(text, stack, type); }
                catch (Exception e) { Console.Error.WriteLine("logMessageReceived handler failed: " + e); }
            }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static string dataPath;
        static string versionValue;

        internal static void RaiseLog(string c, string s, LogType t) => logMessageReceived?.Invoke(c, s, t);

        internal static void SetDataPath(string path)
        {
            dataPath = Path.GetFullPath(path ?? Environment.GetEnvironmentVariable("CONTROLROOM_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "hub-data"));
            Directory.CreateDirectory(dataPath);
        }
        public static string persistentDataPath { get { if (dataPath == null) SetDataPath(null); return dataPath; } }
        public static bool isEditor => false;
        // Stand-in hook: the platform the player reports; by default the one this program runs on.
        public static RuntimePlatform platform { get; set; } =
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool runInBackground { get; set; }
        // Stand-in hook: the start may set the version; otherwise the entry assembly's.
        public static string version
        {
            get => versionValue ?? Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0";
            set => versionValue = value;
        }
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        static double lastReal;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Reset()
        {
            clock = Stopwatch.StartNew();
            lastReal = 0; time = deltaTime = 0; frameCount = 0;
            Input.Reset();
        }
        internal static void BeginFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            deltaTime = (float)(now - lastReal);
            lastReal = now;
            time = (float)now;
            frameCount++;
            Input.BeginFrame();
        }
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
    }

    public enum KeyCode { None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, RightShift = 303, LeftShift = 304 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), pending = new HashSet<KeyCode>();
        // Stand-in hook: a test or the start presses (down=true) or releases a key; GetKeyDown is true during the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            lock (held) { if (down) { if (held.Add(key)) pending.Add(key); } else held.Remove(key); }
        }
        internal static void Reset() { lock (held) { held.Clear(); pressed.Clear(); pending.Clear(); } }
        internal static void BeginFrame()
        {
            lock (held) { pressed.Clear(); pressed.UnionWith(pending); pending.Clear(); }
        }
        public static bool GetKey(KeyCode key) { lock (held) return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { lock (held) return pressed.Contains(key); }
    }
}
