/*
 * Test helper that speaks OSC 1.0 over UDP on the loopback address, with its own encoder and
 * decoder, so tests can act as a client of the hub, a plug-in or a listener on a fixed port. The
 * constructor binds the socket and starts a receive loop. Each datagram is decoded on a pool
 * thread and queued in Received, which the tests filter with With and Got. Send, and the Ping and
 * Command shortcuts built on it, encode the address and arguments with Encode and send them from
 * the same socket. Replies therefore come back to Port.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LanleVik.Network;

namespace ControlRoom.Tests
{
    /// <summary>
    /// A client of the hub on this machine: sends and receives OSC 1.0 messages over UDP, encoded here on its own.
    /// </summary>
    public sealed class OscClient : IDisposable
    {
        /// <summary>
        /// The hub's OSC port. Ping names it as the client's target, and Command sends to it.
        /// </summary>
        public const int HubPort = 8500;

        /// <summary>
        /// One decoded OSC message. Args holds the boxed values in tag order: int, float, double,
        /// string, bool or null.
        /// </summary>
        public sealed class Message
        {
            public string Address;
            public object[] Args;
            public override string ToString() => Address + " " + string.Join(" ", Args);
        }

        /// <summary>
        /// One socket both sends and receives, so the hub's replies to the sender's port reach this
        /// client.
        /// </summary>
        readonly UdpClient socket;
        /// <summary>
        /// A concurrent queue, because OnReceive fills it from I/O threads while tests read it on
        /// their own thread.
        /// </summary>
        public readonly ConcurrentQueue<Message> Received = new ConcurrentQueue<Message>();
        /// <summary>
        /// With a port of 0 the system picks a free port at Bind, and this reads back the port it
        /// chose.
        /// </summary>
        public int Port => ((IPEndPoint)socket.Client.LocalEndPoint).Port;

        public OscClient(int port = 0)
        {
            socket = new UdpClient();
            // Set before Bind, because address reuse only affects the bind. Tests can then take
            // fixed ports such as 6000, 7001 and 7002.
            socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Client.Bind(new IPEndPoint(IPAddress.Loopback, port));
            // Starts the receive loop. Every completed receive queues one message and arms the
            // next.
            socket.BeginReceive(OnReceive, null);
        }

        /// <summary>
        /// Receives on the receive loop. It decodes one datagram, queues it, and only then asks for
        /// the next one.
        /// </summary>
        void OnReceive(IAsyncResult result)
        {
            try
            {
                IPEndPoint from = null;
                byte[] data = socket.EndReceive(result, ref from);
                Received.Enqueue(Decode(data));
                // Re-armed after each datagram. Without this, only the first message would ever be
                // received.
                socket.BeginReceive(OnReceive, null);
            }
            catch (Exception e) when (e is ObjectDisposedException || e is SocketException) { } // closed
        }

        /// <summary>
        /// Sends to a loopback port given by the caller, which may be the hub, a plug-in port or a
        /// metering port.
        /// </summary>
        public void Send(int port, string address, params object[] args)
        {
            byte[] data = Encode(address, args);
            socket.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, port));
        }

        public IEnumerable<Message> With(string address) => Received.Where(m => m.Address == address);

        /// <summary>The client's ping: version, its ip and port, its target ip and port, force connect, device type, device name.</summary>
        public void Ping(string version = "3.0.0", string address = "/ControlRoom/1/73") =>
            Send(HubPort, address, version, "127.0.0.1", Port, "127.0.0.1", HubPort, false, (int)LanleVikDeviceType.VRQuest, "Quest");

        /// <summary>A client's command to the hub: /ControlRoom/1/command/127.0.0.1.</summary>
        public void Command(PlayerCommands command, params object[] args) =>
            Send(HubPort, "/ControlRoom/1/" + (int)command + "/127.0.0.1", args);

        /// <summary>What the hub sends this client as /ControlRoom/id/type/127.0.0.1 (a live view, as With is).</summary>
        public IEnumerable<Message> Got(HubMessageType type, HubConnectionMessageID id = HubConnectionMessageID.Daw) =>
            With("/ControlRoom/" + (int)id + "/" + (int)type + "/127.0.0.1");

        public void Dispose() => socket.Close();

        /// <summary>
        /// Writes the padded address, then the padded type-tag string starting with ',', then the
        /// argument bytes. For example, Encode("/a", [1]) gives "/a\0\0", ",i\0\0" and 00 00 00 01,
        /// which is 12 bytes. Only int, float, string and bool are accepted; any other type,
        /// including null, throws ArgumentException.
        /// </summary>
        public static byte[] Encode(string address, object[] args)
        {
            var bytes = new List<byte>();
            var tags = new StringBuilder(",");
            var data = new List<byte>();
            foreach (object arg in args)
            {
                switch (arg)
                {
                    case int i: tags.Append('i'); data.AddRange(BigEndian(BitConverter.GetBytes(i))); break;
                    case float f: tags.Append('f'); data.AddRange(BigEndian(BitConverter.GetBytes(f))); break;
                    case string s: tags.Append('s'); data.AddRange(Padded(s)); break;
                    // OSC True and False carry no data bytes; the tag alone holds the value.
                    case bool b: tags.Append(b ? 'T' : 'F'); break;
                    default: throw new ArgumentException("no OSC type for " + arg);
                }
            }
            bytes.AddRange(Padded(address));
            bytes.AddRange(Padded(tags.ToString()));
            bytes.AddRange(data);
            return bytes.ToArray();
        }

        /// <summary>
        /// Reads the address and the tag string, then one value per tag after the leading ','.
        /// Unlike Encode, it also accepts 'd' (8-byte double) and 'N' (null). Any other tag throws
        /// FormatException.
        /// </summary>
        public static Message Decode(byte[] data)
        {
            int at = 0;
            string address = ReadString(data, ref at);
            string tags = ReadString(data, ref at);
            var args = new List<object>();
            foreach (char tag in tags.Skip(1))
            {
                switch (tag)
                {
                    case 'i': args.Add(BitConverter.ToInt32(BigEndian(data.Skip(at).Take(4).ToArray()), 0)); at += 4; break;
                    case 'f': args.Add(BitConverter.ToSingle(BigEndian(data.Skip(at).Take(4).ToArray()), 0)); at += 4; break;
                    case 'd': args.Add(BitConverter.ToDouble(BigEndian(data.Skip(at).Take(8).ToArray()), 0)); at += 8; break;
                    case 's': args.Add(ReadString(data, ref at)); break;
                    case 'T': args.Add(true); break;
                    case 'F': args.Add(false); break;
                    case 'N': args.Add(null); break;
                    default: throw new FormatException("tag " + tag);
                }
            }
            return new Message { Address = address, Args = args.ToArray() };
        }

        /// <summary>
        /// OSC numbers are big-endian. On little-endian machines the bytes are reversed, and the
        /// same call works for both encoding and decoding.
        /// </summary>
        static byte[] BigEndian(byte[] value) => BitConverter.IsLittleEndian ? value.Reverse().ToArray() : value;

        /// <summary>
        /// Pads with zeros up to the next multiple of 4, always adding at least one zero as the
        /// terminator. So "/abc" (4 bytes) takes 8 bytes, and "/ab" takes 4.
        /// </summary>
        static byte[] Padded(string text)
        {
            byte[] raw = Encoding.UTF8.GetBytes(text);
            var padded = new byte[(raw.Length / 4 + 1) * 4];
            raw.CopyTo(padded, 0);
            return padded;
        }

        /// <summary>
        /// Reads up to the next zero byte, then moves at to the multiple of 4 just past it. Strings
        /// start 4-aligned, so "/ab" at 0 ends at 3 and at becomes 4.
        /// </summary>
        static string ReadString(byte[] data, ref int at)
        {
            int end = Array.IndexOf(data, (byte)0, at);
            string text = Encoding.UTF8.GetString(data, at, end - at);
            at = (end / 4 + 1) * 4;
            return text;
        }
    }
}
