/*
 * xUnit tests of the hub's Protobuf transport. Once the Network panel's protocol is set to
 * Protobuf, the hub takes LanleVikMessage commands over TCP on 8500 and UDP on 8505. It answers at
 * a target client, checked with TargetClient, a TCP listener that answers PING with PONG. Messages
 * on TCP end with byte 0x7F, and the local Messages reader splits a stream into messages at that
 * byte. Other tests cover a port change, PING over TCP, values containing the end byte,
 * UDPReceiver reopening, and a DAW command being dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BraraRio;
using LanleVik.Network;
using LanleVik.Profiles;
using TMPro;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    // Messages on TCP end at byte 0x7F, a byte that a message's own values may also hold.
    public class ProtobufClientTests
    {
        const int HubTcpPort = 8500, HubUdpPort = 8505;
        const byte End = 0x7F;

        /// <summary>A client at the hub's target: its TCP listener answers the hub's PING and keeps the messages.</summary>
        sealed class TargetClient : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port. Tests give the chosen port to the hub as
            /// its target port.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly ConcurrentQueue<LanleVikMessage> Received = new ConcurrentQueue<LanleVikMessage>();
            /// <summary>
            /// Volatile, because it is set on a connection thread and polled by Until on the test
            /// thread.
            /// </summary>
            public volatile bool Pinged;
            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            public TargetClient()
            {
                listener.Start();
                new Thread(() =>
                {
                    // AcceptTcpClient throws SocketException once Dispose stops the listener,
                    // which ends this loop.
                    try { while (true) Serve(listener.AcceptTcpClient()); }
                    catch (SocketException) { } // stopped
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Each connection gets its own background thread. A message starting with PING gets a
            /// PONG plus the end byte, and anything else is deserialized and queued.
            /// </summary>
            void Serve(TcpClient connection) => new Thread(() =>
            {
                using NetworkStream stream = connection.GetStream();
                foreach (byte[] message in Messages(stream))
                {
                    if (Encoding.UTF8.GetString(message).StartsWith("PING"))
                    {
                        stream.Write(Encoding.UTF8.GetBytes("PONG").Append(End).ToArray());
                        Pinged = true;
                    }
                    else
                        Received.Enqueue(LanleVikMessage.Deserialize(message));
                }
            }) { IsBackground = true }.Start();

            public void Dispose() => listener.Stop();
        }

        /// <summary>
        /// Yields each run of bytes before an End byte, keeping partial bytes across reads. For
        /// example, 41 7F 42 yields [41] and keeps 42 pending. A read error or a zero-length read
        /// ends the sequence, and any pending bytes are dropped.
        /// </summary>
        static IEnumerable<byte[]> Messages(NetworkStream stream)
        {
            var pending = new List<byte>();
            var buffer = new byte[4096];
            int n;
            while (true)
            {
                try { n = stream.Read(buffer, 0, buffer.Length); }
                catch (Exception) { yield break; }
                if (n == 0) yield break;
                foreach (byte b in buffer.Take(n))
                {
                    if (b != End) { pending.Add(b); continue; }
                    yield return pending.ToArray();
                    pending.Clear();
                }
            }
        }

        static void SwitchToProtobuf(HubRun hub) =>
            hub.Scene.Panel("Network").Find("Protocol").GetComponent<TMP_Dropdown>().value = (int)NetworkProtocol.Protobuf;

        /// <summary>
        /// The first argument is the message's command type. Tests pass 1 for a client command and
        /// 0 for a DAW connection's command.
        /// </summary>
        static byte[] Request(int commandType) => new LanleVikMessage(commandType, (int)PlayerCommands.requestDawType).Serialize();

        static NetworkStream SendTcp(TcpClient tcp, byte[] message)
        {
            NetworkStream stream = tcp.GetStream();
            // Appends the end byte so that the hub can find the end of the message.
            stream.Write(message.Append(End).ToArray());
            return stream;
        }

        [Fact]
        public void CommandsOverTcpAndUdpAreAnsweredAtTheTargetAlsoAfterAPortChange()
        {
            using var client = new TargetClient();
            using var hub = new HubRun(configure: s => s.TargetPort = client.Port);
            // The OSC listener holds UDP 8500 until the protocol is switched, so binding it here
            // throws. After the switch, the same bind succeeds.
            Assert.Throws<SocketException>(() => new UdpClient(new IPEndPoint(IPAddress.Loopback, HubTcpPort))); // OSC listens
            SwitchToProtobuf(hub);
            Assert.True(hub.Until(() => client.Pinged));
            new UdpClient(new IPEndPoint(IPAddress.Loopback, HubTcpPort)).Dispose(); // and no more

            using var tcp = new TcpClient("127.0.0.1", HubTcpPort);
            SendTcp(tcp, Request(1));
            Assert.True(hub.Until(() => client.Received.Count == 1));
            using var udp = new UdpClient();
            // The same request over UDP on 8505 must produce a second answer at the target.
            udp.Send(Request(1), Request(1).Length, "127.0.0.1", HubUdpPort);
            Assert.True(hub.Until(() => client.Received.Count == 2));

            foreach (LanleVikMessage answer in client.Received)
            {
                Assert.Equal((int)HubMessageType.DawSendProfile, answer.Command);
                TwoIntPayLoad payload = Assert.IsType<TwoIntPayLoad>(answer.Payload);
                Assert.Equal(((int)DAWProfile.PROTOOLS_HUI, 1), (payload.intValueOne, payload.intValueTwo));
            }

            // A new local port of 8520. The test then expects UDP 8505 to be free to bind and a
            // TCP connection on 8520 to be answered.
            hub.Scene.Panel("Network").Find("Local Port").GetComponent<InputField>().EndEdit("8520");
            new UdpClient(new IPEndPoint(IPAddress.Loopback, HubUdpPort)).Dispose(); // the old ports are let go
            using var moved = new TcpClient("127.0.0.1", 8520);
            SendTcp(moved, Request(1));
            Assert.True(hub.Until(() => client.Received.Count == 3));
        }

        [Fact]
        public void TcpPingIsAnsweredPong()
        {
            using var hub = new HubRun();
            SwitchToProtobuf(hub);
            using var tcp = new TcpClient("127.0.0.1", HubTcpPort);
            NetworkStream stream = SendTcp(tcp, Encoding.UTF8.GetBytes("PING"));
            // Without a timeout, a missing PONG would block the read. With it, the test fails
            // after 3 s instead.
            stream.ReadTimeout = 3000;
            var reply = new byte[4];
            int got = 0;
            // Read may return fewer than 4 bytes, so the loop runs until all four have arrived.
            while (got < reply.Length)
                got += stream.Read(reply, got, reply.Length - got);
            Assert.Equal("PONG", Encoding.UTF8.GetString(reply));
        }

        [Fact]
        public void ValuesWhoseBytesHoldTheEndByteComeThroughWhole()
        {
            using var hub = new HubRun();
            using var plugin = new OscClient(7001);
            SwitchToProtobuf(hub);
            // Plug-in registration still goes over OSC on 7000 while the client side uses
            // Protobuf.
            plugin.Send(7000, "/lanlevik/trackname", "a1", "Bass", 2, "1.0.3");
            Assert.True(hub.Until(() => PluginTests.Console(hub, "Plugin In Console").Contains("trackname")));

            using var tcp = new TcpClient("127.0.0.1", HubTcpPort);
            var toggle = new LanleVikMessage(1, (int)PlayerCommands.pluginToggled) { Payload = new StringBooleanPayLoad { stringValue = "a1", boolValue = true } };
            SendTcp(tcp, toggle.Serialize());
            Assert.True(hub.Until(() => plugin.With("/lanlevik/status").Any()));
            var volume = new LanleVikMessage(1, (int)PlayerCommands.pluginVolumeChange) { Payload = new StringIntFloatPayLoad { stringValue = "a1", intValue = 1, floatValue = 111 / 127f } };
            Assert.Contains(End, volume.Serialize()); // 111/127 is 3F5FBF7F
            SendTcp(tcp, volume.Serialize());
            Assert.True(hub.Until(() => plugin.With("/lanlevik/outgain").Any()));
            // The float arrives at the plug-in unchanged. This shows that the 0x7F inside the
            // value did not end the TCP message early.
            Assert.Equal(new object[] { "a1", 1, 111 / 127f }, plugin.With("/lanlevik/outgain").Single().Args);
        }

        [Fact]
        public void UdpReceiverOpenedOnAnotherPortWhileIdleListensThereAndFreesTheOldOne()
        {
            var received = new ConcurrentQueue<LanleVikMessage>();
            var receiver = new UDPReceiver { lanleVikMessageHandler = received.Enqueue };
            using var udp = new UdpClient();
            // The ports are 8515, 8516, then 8515 again. Reopening the first port shows that it
            // was freed when the receiver moved.
            foreach (int port in new[] { HubUdpPort + 10, HubUdpPort + 11, HubUdpPort + 10 })
            {
                receiver.OpenPort(port);
                // The port is used as the command type, so a message received counts only if it
                // came through the port just opened.
                byte[] message = new LanleVikMessage(port, (int)PlayerCommands.requestDawType).Serialize();
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    udp.Send(message, message.Length, "127.0.0.1", port); // again, until the port is open
                    Thread.Sleep(50);
                    return received.Any(m => m.CommandType == port);
                }, 5000), "port " + port);
                received.Clear();
            }
            receiver.Close();
        }

        [Fact]
        public void DawCommandIsDroppedWhileNoDawIsConnected()
        {
            using var client = new TargetClient();
            using var hub = new HubRun(configure: s => s.TargetPort = client.Port);
            SwitchToProtobuf(hub);
            Assert.True(hub.Until(() => client.Pinged));

            using var tcp = new TcpClient("127.0.0.1", HubTcpPort);
            // Command type 0 marks a DAW connection's command. With no DAW connected, the hub logs
            // and drops it, and after 0.3 s the target must still have nothing.
            SendTcp(tcp, Request(0));
            Assert.True(hub.Until(() => hub.Logged("DawController not ready to process command yet")));
            hub.Frames(0.3);
            Assert.Empty(client.Received);
        }
    }
}
