using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using Hub;
using LanleVik;
using LanleVik.UI;
using UnityEngine;
using UnityEngine.UI;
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
            // Each run gets a fresh temp folder unless a path is passed. Passing an earlier run's
            // DataPath starts the hub again on the same saved data.
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "controlroom-" + Guid.NewGuid().ToString("N"));
            // Subscribed before the hub starts, so lines logged during start-up (such as the
            // StartedHub analytics event) are kept.
            Application.logMessageReceived += Keep;
            var settings = new HubSettings { DataPath = DataPath };
            // Runs after DataPath is set and before Start, so it can override any setting, the
            // folder included.
            configure?.Invoke(settings);
            Scene = HubScene.Start(settings);
            Player.Frame();
        }

        /// <summary>
        /// Only the message text is kept; stack trace and log type are dropped, so Logged can match
        /// on text alone.
        /// </summary>
        void Keep(string condition, string stackTrace, LogType type) => Log.Enqueue(condition);

        /// <summary>Runs frames until the condition holds; false when the time runs out first.</summary>
        public bool Until(Func<bool> condition, double seconds = 5) => Player.RunUntil(condition, seconds);

        /// <summary>Runs frames for a while, for things that must not happen.</summary>
        public void Frames(double seconds) => Player.RunUntil(() => false, seconds);

        /// <summary>
        /// A substring match, so any line that contains the text counts.
        /// </summary>
        public bool Logged(string text) => Log.Any(line => line.Contains(text));

        /// <summary>Runs the step, and the frames it runs, as on a machine set to this culture.</summary>
        public static void InCulture(string name, Action step)
        {
            // The previous culture is restored in finally, so a failing assertion inside the step
            // still leaves later tests on their own culture.
            CultureInfo was = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try { step(); }
            finally { CultureInfo.CurrentCulture = was; }
        }

        /// <summary>The bytes sent on a MIDI out port so far, a message a line ("B0 0F 0E").</summary>
        public string[] MidiOut(string port = "ControlRoom Out 2") =>
            Log.Where(line => line.StartsWith($"MIDI out [{port}]: ")).Select(line => line.Substring(port.Length + 13)).ToArray();

        /// <summary>A VR headset client that pinged the hub and whose device button's toggle was switched on.</summary>
        public OscClient ConnectClient()
        {
            var client = new OscClient();
            client.Ping();
            Transform devices = Scene.Panel("Network").Find("Devices");
            // Fails the test if no device button appears within Until's default 5 s.
            Assert.True(Until(() => devices.GetComponentInChildren<ClientDeviceButton>() != null));
            // The first Toggle under Devices is switched, so this expects the pinging client to be
            // the only one listed.
            devices.GetComponentInChildren<Toggle>().isOn = true;
            return client;
        }

        /// <summary>Clicks the page's tab, as a user would: a locked tab is hidden and can't be clicked.</summary>
        public void Open(string page)
        {
            Button tab = Scene.Main.transform.Find("Tabs/" + page + " Tab").GetComponent<Button>();
            // A hidden tab fails here with Xunit's TrueException, which MiscTests catches to prove
            // a tab is locked.
            Assert.True(tab.IsActive(), "the " + page + " tab can't be clicked");
            tab.onClick.Invoke();
            Player.Frame();
        }

        /// <summary>Opens a VR tools' page after the test's own purchase of ControlRoom: its tab is shown, as after a paid
        /// account's login.</summary>
        public void OpenPurchased(string page)
        {
            // The purchase flag is set first; ToggleLockedAreas is then called, and Open asserts
            // that the tab is now shown.
            GameFileManager.gameData.playerInfo.purchasedControlRoom = true;
            Scene.Main.ToggleLockedAreas();
            Open(page);
        }

        public void Dispose()
        {
            // Quit runs before unsubscribing, so lines logged while quitting are still kept.
            // MiscTests calls Dispose twice on one run.
            Player.Quit();
            Application.logMessageReceived -= Keep;
        }
    }

    /// <summary>Widgets used as a user would: their events fire as Unity's do.</summary>
    public static class Widgets
    {
        /// <summary>Picks the option shown with this text.</summary>
        public static void Choose(this Dropdown dropdown, string option) => dropdown.value = dropdown.options.FindIndex(o => o.text == option);

        /// <summary>Types the text and leaves the field.</summary>
        public static void EndEdit(this InputField field, string text)
        {
            field.text = text;
            // Setting text does not raise onEndEdit, so it is invoked by hand with the same text,
            // as leaving the field would.
            field.onEndEdit.Invoke(text);
        }
    }
}
