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
        public static void Log(object message, Object context) => Write(LogType.Log, message, null);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args), null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, null);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args), null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, null);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args), null);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context) =>
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");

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
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        internal static bool quitRequested;
        static string dataPath;
        static string versionValue;

        internal static void RaiseLog(string c, string s, LogType t) { logMessageReceived?.Invoke(c, s, t); logMessageReceivedThreaded?.Invoke(c, s, t); }
        internal static void RaiseQuitting() => quitting?.Invoke();

        internal static void SetDataPath(string path)
        {
            dataPath = Path.GetFullPath(path ?? Environment.GetEnvironmentVariable("CONTROLROOM_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "hub-data"));
            Directory.CreateDirectory(dataPath);
        }
        public static string persistentDataPath { get { if (dataPath == null) SetDataPath(null); return dataPath; } }
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool runInBackground { get; set; }
        // Stand-in hook: the start may set the version; otherwise the entry assembly's.
        public static string version
        {
            get => versionValue ?? Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0";
            set => versionValue = value;
        }
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() => quitRequested = true;
    }

    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        static double lastReal;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Reset()
        {
            clock = Stopwatch.StartNew();
            lastReal = 0; time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1f;
        }
        internal static void BeginFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            unscaledDeltaTime = (float)(now - lastReal);
            lastReal = now;
            unscaledTime = (float)now;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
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
        internal static void BeginFrame()
        {
            lock (held) { pressed.Clear(); pressed.UnionWith(pending); pending.Clear(); }
        }
        public static bool GetKey(KeyCode key) { lock (held) return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { lock (held) return pressed.Contains(key); }
    }
}
