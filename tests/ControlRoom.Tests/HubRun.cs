using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Hub;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ControlRoom.Tests
{
    /// <summary>
    /// The hub started from the scene of examples/Hub on a data folder of its own, with its log lines kept.
    /// </summary>
    public sealed class HubRun : IDisposable
    {
        public readonly HubScene Scene;
        public readonly string DataPath;
        public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();

        public HubRun(string dataPath = null, Action<HubSettings> configure = null)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "controlroom-" + Guid.NewGuid().ToString("N"));
            Application.logMessageReceived += Keep;
            var settings = new HubSettings { DataPath = DataPath };
            configure?.Invoke(settings);
            Scene = HubScene.Start(settings);
            Player.Frame();
        }

        void Keep(string condition, string stackTrace, LogType type) => Log.Enqueue(condition);

        /// <summary>Runs frames until the condition holds; false when the time runs out first.</summary>
        public bool Until(Func<bool> condition, double seconds = 5) => Player.RunUntil(condition, seconds);

        /// <summary>Runs frames for a while, for things that must not happen.</summary>
        public void Frames(double seconds) => Player.RunUntil(() => false, seconds);

        public bool Logged(string text) => Log.Any(line => line.Contains(text));

        public void Dispose()
        {
            Player.Quit();
            Application.logMessageReceived -= Keep;
        }
    }
}
