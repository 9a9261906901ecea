// Stand-in for MIDIUnified (ForieroEngine MIDI plug-in): the MIDI in/out device lists and virtual ports.
// This machine has no MIDI hardware: the devices are the virtual ports the program opens.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace ForieroEngine.MIDIUnified
{
    public static class MIDI
    {
        public static bool initialized => true;

        // The plug-in starts with the player: no port is open yet, and the connections stored last time come back as their
        // devices appear.
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Start()
        {
            Plugins.MidiINPlugin.ports.Start();
            Plugins.MidiOUTPlugin.ports.Start();
        }

        public static void RefreshMidiIO()
        {
            Plugins.MidiINPlugin.ports.Refresh();
            Plugins.MidiOUTPlugin.ports.Refresh();
        }
    }

    public class MIDISettings
    {
        public static MIDISettings instance = new MIDISettings();
        public string appId = "ControlRoom";
    }
}

namespace ForieroEngine.MIDIUnified.Plugins
{
    public class MidiDevice
    {
        public string name;
        public int deviceId;
    }

    // One direction's ports: the devices there are and the ones connected.
    internal sealed class MidiPorts
    {
        static int nextDeviceId;
        internal static readonly object gate = new object();
        readonly string direction;
        internal readonly List<MidiDevice> devices = new List<MidiDevice>();
        internal readonly List<MidiDevice> connected = new List<MidiDevice>();
        string[] stored = new string[0];

        internal MidiPorts(string direction) { this.direction = direction; }

        string StoreKey => "MIDIUnified." + direction + ".connections";

        internal void Start()
        {
            lock (gate)
            {
                devices.Clear();
                connected.Clear();
                stored = PlayerPrefs.GetString(StoreKey).Split(';');
            }
        }

        internal MidiDevice Find(string name) { lock (gate) return devices.Find(d => d.name == name); }
        internal MidiDevice Find(int deviceId) { lock (gate) return devices.Find(d => d.deviceId == deviceId); }

        internal int OpenVirtualPort(string name, bool debug)
        {
            lock (gate)
            {
                var device = devices.Find(d => d.name == name);
                if (device == null) devices.Add(device = new MidiDevice { name = name, deviceId = nextDeviceId++ });
                if (Array.IndexOf(stored, name) >= 0 && !connected.Contains(device)) connected.Add(device);
                if (debug) Debug.Log($"MIDI {direction}: virtual port [{name}] open as {device.deviceId}");
                return device.deviceId;
            }
        }

        internal void CloseVirtualPorts(bool debug)
        {
            lock (gate)
            {
                devices.Clear();
                connected.Clear();
            }
            if (debug) Debug.Log($"MIDI {direction}: virtual ports closed");
        }

        internal MidiDevice Connect(string name, bool debug)
        {
            lock (gate)
            {
                var device = devices.Find(d => d.name == name);
                if (device == null) return null;
                if (!connected.Contains(device)) connected.Add(device);
                if (debug) Debug.Log($"MIDI {direction}: connected [{name}]");
                return device;
            }
        }

        internal void Disconnect(MidiDevice device, bool debug)
        {
            lock (gate) connected.RemoveAll(d => d.deviceId == device.deviceId);
            if (debug) Debug.Log($"MIDI {direction}: disconnected [{device.name}]");
        }

        internal void Refresh()
        {
            lock (gate) connected.RemoveAll(d => !devices.Contains(d));
        }

        internal void StoreConnections()
        {
            lock (gate) PlayerPrefs.SetString(StoreKey, string.Join(";", connected.ConvertAll(d => d.name)));
        }
    }

    // The calls MidiINPlugin and MidiOUTPlugin share, each on its own direction's ports.
    public abstract class MidiPlugin<TPlugin>
    {
        internal static readonly MidiPorts ports = new MidiPorts(typeof(TPlugin) == typeof(MidiINPlugin) ? "in" : "out");
        public static List<MidiDevice> connectedDevices => ports.connected;

        public static int GetDeviceCount() => ports.devices.Count;
        public static string GetDeviceName(int index) => ports.devices[index].name;
        public static MidiDevice ConnectDeviceByName(string name, bool debug) => ports.Connect(name, debug);
        public static void DisconnectDevice(MidiDevice device) => ports.Disconnect(device, false);
        public static void DisconnectDeviceByName(string name, bool debug) { var d = ports.Find(name); if (d != null) ports.Disconnect(d, debug); }
        public static void StoreConnections() => ports.StoreConnections();
        public static int OpenVirtualPort(string name, bool debug) => ports.OpenVirtualPort(name, debug);
        public static Task<int> OpenVirtualPortAsync(string name, bool debug) => Task.FromResult(ports.OpenVirtualPort(name, debug));
        public static void CloseVirtualPorts(bool debug) => ports.CloseVirtualPorts(debug);
    }

    public sealed class MidiINPlugin : MidiPlugin<MidiINPlugin>
    {
        // Stand-in hook: bytes arriving on the in port `portName` as a DAW sends them (one or more messages,
        // running status allowed). Callable from any thread: like the plug-in, it raises MidiInput's events
        // on the main thread, at the start of the next frame, one event per message.
        public static void Feed(string portName, params byte[] bytes)
        {
            var device = ports.Find(portName) ?? throw new InvalidOperationException($"No MIDI in port [{portName}]");
            foreach (var message in MidiInput.Split(bytes))
                World.Post(() => MidiInput.singleton.Receive(message, device.deviceId));
        }
    }

    public sealed class MidiOUTPlugin : MidiPlugin<MidiOUTPlugin> { }
}
