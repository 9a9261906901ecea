// Stand-in for UnityEngine Debug, Application, Time, SystemInfo, Input (Unity engine): logging, paths, clocks, keys.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Debug
    {
        static readonly object gate = new object();
        /// <summary>
        /// Always false here. In Unity it is true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args), null);
        internal static void LogException(Exception exception, Object context = null) =>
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
        /// <summary>
        /// Raised here synchronously on whichever thread logs, background threads included. Unity
        /// raises logMessageReceived only on the main thread.
        /// </summary>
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
        // The hub is a desktop player on the Mac, where it opens its own virtual MIDI ports.
        public static RuntimePlatform platform => RuntimePlatform.OSXPlayer;
        public static bool runInBackground { get; set; }
        // Stand-in hook: the start may set the version; otherwise the entry assembly's.
        public static string version
        {
            get => versionValue ?? Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0";
            set => versionValue = value;
        }
        /// <summary>
        /// Only logs the link here. Unity's OpenURL hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        static double lastReal;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        internal static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Reset()
        {
            clock = Stopwatch.StartNew();
            lastReal = 0; time = deltaTime = 0; frameCount = 0;
        }
        internal static void BeginFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            deltaTime = (float)(now - lastReal);
            lastReal = now;
            time = (float)now;
            frameCount++;
        }
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
    }

    public enum KeyCode { Tab = 9, RightShift = 303, LeftShift = 304 }

    // No keyboard here: no key is ever held or pressed.
    public static class Input
    {
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
    }
}
