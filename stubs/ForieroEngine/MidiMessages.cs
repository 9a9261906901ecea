// Stand-in for MIDIUnified (ForieroEngine MIDI plug-in): MidiOut, MidiInput and its events, MidiEvents, CommandEnum.
// Bytes sent to an out port are written to the log: "MIDI out [<port name>]: 90 00 7F".
using System;
using System.Collections.Generic;
using System.Linq;
using ForieroEngine.MIDIUnified.Plugins;
using UnityEngine;

namespace ForieroEngine.MIDIUnified
{
    // MIDI status bytes (channel 0), in each spelling callers use.
    public enum CommandEnum
    {
        NoteOn = 0x90, NOTE_ON = NoteOn, MIDI_NOTE_ON = NoteOn,
        AfterTouch = 0xA0,
        ControlChange = 0xB0, CONTROL_CHANGE = ControlChange, MIDI_CONTROL_CHANGE = ControlChange,
        CHANNEL_PRESSURE = 0xD0,
        PITCH_WHEEL_CHANGE = 0xE0
    }

    public static class Utils
    {
        public static CommandEnum ToMidiCommand(this byte status) => (CommandEnum)(status & 0xF0);
        public static int ToMidiChannel(this int status) => status & 0x0F;
        public static float ToVolume(this int value) => value / 127f;
        public static int ToInt(this CommandEnum command) => (int)command;
        internal static string ToHex(this byte[] bytes) => string.Join(" ", bytes.Select(b => b.ToString("X2")));
        public static void Log(this byte[] bytes, int deviceId, string message) => Debug.Log($"{message} (device {deviceId}): {bytes.ToHex()}");
    }

    public static class MidiOut
    {
        public static void SendShortMessage(int command, int data1, int data2, int deviceId) =>
            SendData(new[] { (byte)command, (byte)(data1 & 0x7F), (byte)(data2 & 0x7F) }, deviceId);

        public static void SendShortMessage(int command, int channel, int data1, int data2, int deviceId) =>
            SendShortMessage((command & 0xF0) | (channel & 0x0F), data1, data2, deviceId);

        public static void NoteOn(int note, int velocity, int channel, int deviceId) =>
            SendShortMessage((int)CommandEnum.NoteOn, channel, note, velocity, deviceId);

        // Channel -1: every channel. Both go to every connected out device.
        public static void AllSoundOff(int channel) => ToChannels(channel, c => SendShortMessage((int)CommandEnum.ControlChange, c, 120, 0, -1));
        public static void ResetAllControllers(int channel) => ToChannels(channel, c => SendShortMessage((int)CommandEnum.ControlChange, c, 121, 0, -1));

        // Device -1: every connected out device.
        public static void SendData(byte[] data, int deviceId)
        {
            var targets = deviceId == -1 ? MidiOUTPlugin.connectedDevices.ToArray() : new[] { MidiOUTPlugin.ports.Find(deviceId) };
            foreach (var device in targets)
                if (device != null) Debug.Log($"MIDI out [{device.name}]: {data.ToHex()}");
        }

        static void ToChannels(int channel, Action<int> send)
        {
            for (int c = channel == -1 ? 0 : channel; c <= (channel == -1 ? 15 : channel); c++) send(c);
        }
    }

    public class MidiInput
    {
        public static readonly MidiInput singleton = new MidiInput();

        // Every message from every in port: the message's bytes (a whole sysex is one message) and the port's deviceId.
        public static event Action<byte[], int> MidiBytesEvent;

        // Channel messages: status byte, data1, data2, deviceId.
        public event Action<int, int, int, int> ShortMessageEvent;

        internal void Receive(byte[] message, int deviceId)
        {
            MidiBytesEvent?.Invoke(message, deviceId);
            if (message[0] < 0xF0)
                ShortMessageEvent?.Invoke(message[0], message.Length > 1 ? message[1] : 0, message.Length > 2 ? message[2] : 0, deviceId);
        }

        internal static IEnumerable<byte[]> Split(byte[] stream)
        {
            byte status = 0;
            for (int i = 0; i < stream.Length;)
            {
                if (stream[i] == 0xF0)
                {
                    int end = Array.IndexOf(stream, (byte)0xF7, i);
                    end = end < 0 ? stream.Length - 1 : end;
                    yield return stream[i..(end + 1)];
                    i = end + 1;
                    continue;
                }
                if (stream[i] >= 0x80) status = stream[i++];
                if (status == 0) { i++; continue; }
                int dataLength = status >= 0xF0 ? (status == 0xF2 ? 2 : status == 0xF1 || status == 0xF3 ? 1 : 0)
                               : (status & 0xF0) == 0xC0 || (status & 0xF0) == 0xD0 ? 1 : 2;
                var message = new byte[1 + Math.Min(dataLength, stream.Length - i)];
                message[0] = status;
                Array.Copy(stream, i, message, 1, message.Length - 1);
                i += message.Length - 1;
                yield return message;
            }
        }
    }

    public class MidiEvents
    {
        public event Action<int, int, int, int> ShortMessageEvent;

        public void AddGenerator(MidiInput generator) => generator.ShortMessageEvent += Forward;
        public void RemoveGenerator(MidiInput generator) => generator.ShortMessageEvent -= Forward;

        void Forward(int command, int data1, int data2, int deviceId) => ShortMessageEvent?.Invoke(command, data1, data2, deviceId);
    }
}
