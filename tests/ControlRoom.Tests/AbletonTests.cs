using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using LanleVik.Network;
using LanleVik.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    /// <summary>
    /// Ableton Live over LiveOSC: the hub sends /live/* to 127.0.0.1:9000 and listens on 9001.
    /// </summary>
    public class AbletonTests
    {
        /// <summary>
        /// The fake Live is an OscClient on 9000, where the hub sends, and it sends its own
        /// messages to the hub on 9001.
        /// </summary>
        const int AbletonPort = 9000, HubAbletonPort = 9001;

        /// <summary>The hub with Ableton_OSC chosen and alive, a connected OSC client and a fake Ableton on 9000.</summary>
        sealed class Rig : IDisposable
        {
            public readonly HubRun Hub = new HubRun();
            public readonly OscClient Ableton = new OscClient(AbletonPort);
            public readonly OscClient Client;

            /// <summary>
            /// The profile is set before the ping, so the hub already uses Ableton_OSC when the
            /// ping arrives. If the hub never reports the DAW connected, the Assert fails the test
            /// while the Rig is being built.
            /// </summary>
            public Rig()
            {
                GameObject.Find("DAW").GetComponent<Dropdown>().value = (int)DAWProfile.Ableton_OSC;
                Ableton.Send(HubAbletonPort, "/live/ping");
                Assert.True(Hub.Until(() => Hub.Scene.DawProfiles.IsDawControllerConnected()));
                Client = Hub.ConnectClient();
            }

            public void Command(PlayerCommands command, params object[] args) =>
                Client.Send(OscClient.HubPort, "/ControlRoom/0/" + (int)command + "/127.0.0.1", args);

            /// <summary>
            /// Arguments are compared with SequenceEqual, so count, order and boxed type must all
            /// match. For example, 3 and 3f are not equal, and passing no args matches only a
            /// message with no arguments.
            /// </summary>
            public bool AbletonGot(string address, params object[] args) =>
                Hub.Until(() => Ableton.With(address).Any(m => m.Args.SequenceEqual(args)));

            public bool ClientGot(HubMessageType type, params object[] args) =>
                Hub.Until(() => Client.Got(type).Any(m => m.Args.SequenceEqual(args)));

            /// <summary>Ableton sends to the hub; the hub has taken it in when this returns.</summary>
            public void Live(string address, params object[] args)
            {
                Ableton.Send(HubAbletonPort, address, args);
                Hub.Frames(0.1);
            }

            public void Tool(InteractableType tool, bool on)
            {
                Command(PlayerCommands.onToolsBeingToggled, (int)tool, on);
                Hub.Frames(0.1);
            }

            public void Dispose()
            {
                Hub.Dispose();
                Client.Dispose();
                Ableton.Dispose();
            }
        }

        [Fact]
        public void ClientPlayIsSentToLiveAsPlay()
        {
            using var rig = new Rig();
            rig.Command(PlayerCommands.play);
            Assert.True(rig.AbletonGot("/live/play"));
        }

        [Fact]
        public void ClientFaderMoveIsSentAsLiveVolumeOfTheTrack()
        {
            using var rig = new Rig();
            rig.Command(PlayerCommands.faderMoved, 0, 3, 0.5f);
            Assert.True(rig.AbletonGot("/live/volume", 3, 0.5f));
        }

        [Fact]
        public void EachCueNextSendsOneLiveNextCue()
        {
            using var rig = new Rig();
            rig.Command(PlayerCommands.cueNext);
            rig.Command(PlayerCommands.cueNext);
            Assert.True(rig.AbletonGot("/live/next/cue"));
            // Waits longer before counting, so a late third /live/next/cue would be seen; a count
            // of two means one per cueNext.
            rig.Hub.Frames(0.3);
            Assert.Equal(2, rig.Ableton.With("/live/next/cue").Count());
        }

        [Fact]
        public void LivePlayReachesTheClientAsTransportStateAtOnceAndLeavesRecordingAsItWas()
        {
            using var rig = new Rig();
            rig.Live("/live/record", 1);
            rig.Live("/live/play", 2);
            Assert.True(rig.ClientGot(HubMessageType.DawTransport, 0, true));
            // /live/record 1 left recording on, and the record command is expected to send 0,
            // which shows the later /live/play did not clear it.
            rig.Command(PlayerCommands.record);
            Assert.True(rig.AbletonGot("/live/record", 0));
        }

        [Fact]
        public void LiveTrackNameAndVolumeReachTheClientOnceTheConsoleIsOn()
        {
            using var rig = new Rig();
            rig.Tool(InteractableType.console, true);
            rig.Live("/live/name/track", 2, "Bass");
            rig.Live("/live/volume", 2, 0.75f);
            Assert.True(rig.ClientGot(HubMessageType.DawTrackName, 2, "Bass", 0));
            Assert.True(rig.ClientGot(HubMessageType.DawVolFaderMove, 2, 0.75f));
        }

        // The rules these rest on.

        [Fact]
        public void LiveMixerStateIsIgnoredUnlessTheConsoleToolIsOn()
        {
            using var rig = new Rig();
            rig.Live("/live/name/track", 1, "Keys");
            rig.Tool(InteractableType.eq, true);
            rig.Live("/live/volume", 1, 0.5f);
            // Turning the console on and straight off again shows that only its state when a
            // message arrives counts, not whether it was ever on.
            rig.Tool(InteractableType.console, true);
            rig.Tool(InteractableType.console, false);
            rig.Live("/live/volume", 1, 0.25f);
            // Assert.Empty does not wait, so frames run first to give any wrongly forwarded
            // message time to arrive.
            rig.Hub.Frames(0.3);
            Assert.Empty(rig.Client.Got(HubMessageType.DawTrackName));
            Assert.Empty(rig.Client.Got(HubMessageType.DawVolFaderMove));
        }

        [Fact]
        public void TheClientsConsoleOffsetsTheTrackOfFaderMovesAndRequests()
        {
            using var rig = new Rig();
            rig.Command(PlayerCommands.faderMoved, 1, 3, 0.25f);
            rig.Command(PlayerCommands.getSends, 1, 3, 2);
            rig.Command(PlayerCommands.getTrackVol, 0, 5);
            rig.Command(PlayerCommands.getTrackPan, 1, 3);
            // Console 1 adds 8 to the track here, so track 3 becomes 11, while console 0 leaves
            // track 5 as 5.
            Assert.True(rig.AbletonGot("/live/volume", 11, 0.25f));
            Assert.True(rig.AbletonGot("/live/send", 11, 2));
            // A get request carries only the track, so Live receives /live/volume or /live/pan
            // with the track alone.
            Assert.True(rig.AbletonGot("/live/volume", 5));
            Assert.True(rig.AbletonGot("/live/pan", 11));
        }

        [Fact]
        public void InASendModeTheTrackLabelsNameTheSendOnTheStripsAfterANudge()
        {
            using var rig = new Rig();
            rig.Command(PlayerCommands.nudgeRight);
            rig.Command(PlayerCommands.changeConsoleMode, 0, 2);
            Assert.True(rig.ClientGot(HubMessageType.DawTrackName, 0, "SendB", 1));
        }

        [Fact]
        public void ProtobufSendRequestsReachLiveWithTheTrackAndSendAsTheOscOnesDo()
        {
            using var rig = new Rig();
            GameObject.Find("Protocol").GetComponent<TMP_Dropdown>().value = (int)NetworkProtocol.Protobuf;
            // GetActiveUdpListeners lists the UDP listeners of the whole machine, so this waits
            // until something binds 8505, where the datagram below goes, before sending.
            Assert.True(rig.Hub.Until(() => IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(e => e.Port == 8505)));
            // LanleVikMessage { Command getSends, Payload: ConsoleTrackEnumPayLoad (subtype 29) { console 1, track 3, send 2 } }
            byte[] payload = { 0xEA, 0x01, 6, 0x08, 1, 0x10, 3, 0x18, 2 };
            // The command and the length are each written as one byte, which is a valid protobuf
            // varint only while getSends and payload.Length (9 here) stay below 128.
            byte[] message = new byte[] { 0x10, (byte)PlayerCommands.getSends, 0x1A, (byte)payload.Length }.Concat(payload).ToArray();
            using var udp = new UdpClient();
            udp.Send(message, message.Length, "127.0.0.1", 8505);
            Assert.True(rig.AbletonGot("/live/send", 11, 2));
        }

        [Fact]
        public void TempoAndTimeWithAValueSetThemAndWithoutOneAskForThem()
        {
            using var rig = new Rig();
            rig.Command(PlayerCommands.tempo, 120f);
            // Without an argument, time is expected to go out as a bare /live/time; with 12.5f it
            // carries the value.
            rig.Command(PlayerCommands.time);
            rig.Command(PlayerCommands.time, 12.5f);
            Assert.True(rig.AbletonGot("/live/tempo", 120f));
            Assert.True(rig.AbletonGot("/live/time"));
            Assert.True(rig.AbletonGot("/live/time", 12.5f));
        }

        [Fact]
        public void CuePrevAndMasterVolumeAreSentOnceEach()
        {
            using var rig = new Rig();
            rig.Command(PlayerCommands.cuePrev);
            rig.Command(PlayerCommands.masterVolFader, 0.5f);
            Assert.True(rig.AbletonGot("/live/master/volume", 0.5f));
            rig.Hub.Frames(0.3);
            Assert.Single(rig.Ableton.With("/live/prev/cue"));
            // The predicate counts only master volume messages that have arguments, so a bare
            // request sent alongside the set would still pass.
            Assert.Single(rig.Ableton.With("/live/master/volume"), m => m.Args.Length > 0);
        }
    }
}
