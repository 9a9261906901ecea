/*
 * xUnit tests of the hub's bridge between DAW audio plug-ins and connected clients, using
 * OscClient both as the plug-in and as the client. A plug-in announces itself with
 * /lanlevik/trackname (uid, name, an int, version) on 7000. The hub forwards its outgain, waveform
 * and FFT to clients that turned the plug-in on, and sends client changes back on 7001, or 7002
 * for the master. The plug-in panel's consoles serve as evidence that the hub has read a message,
 * before a test checks for something that must not arrive.
 */
using System.Collections.Generic;
using System.Linq;
using LanleVik.Network;
using LanleVik.Utilities;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    /// <summary>
    /// The DAW audio plug-in bridge: a plug-in talks OSC to 7000 (14000 meters, 14001 FFT) and listens on 7001
    /// (7002 for the master plug-in); connected clients see the plug-ins they turned on.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// Gets the outgain messages the hub forwarded to this client.
        /// </summary>
        static IEnumerable<OscClient.Message> Volume(OscClient client) => client.Got(HubMessageType.DawPluginVolume);

        /// <summary>
        /// Gets the waveform messages the hub forwarded to this client, sent under the DawMessage
        /// connection id.
        /// </summary>
        static IEnumerable<OscClient.Message> Meter(OscClient client) => client.Got(HubMessageType.DawOnPluginMetering, HubConnectionMessageID.DawMessage);

        /// <summary>
        /// Reads the text of a console under the Plugin panel. Tests wait on it to know that the
        /// hub has handled an incoming message.
        /// </summary>
        internal static string Console(HubRun hub, string name) =>
            hub.Scene.Panel("Plugin").Find(name).GetComponent<Text>().text;

        /// <summary>Registers the plug-in and has the client turn it on; the plug-in's status request shows it took.</summary>
        static void TurnOn(HubRun hub, OscClient client, OscClient plugin, string uid)
        {
            // The plug-in end must be bound to 7001, because the /lanlevik/status reply this
            // helper waits for goes to that port.
            plugin.Send(7000, "/lanlevik/trackname", uid, "Bass", 2, "1.0.3");
            Assert.True(hub.Until(() => Console(hub, "Plugin In Console").Contains("trackname")));
            client.Command(PlayerCommands.pluginToggled, uid, true);
            Assert.True(hub.Until(() => plugin.With("/lanlevik/status").Any()));
        }

        [Fact]
        public void PluginOutgainReachesTheClientOnlyOnceTheClientTurnsItOn()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            using var plugin = new OscClient(7001);
            plugin.Send(7000, "/lanlevik/trackname", "a1", "Bass", 2, "1.0.3");
            plugin.Send(7000, "/lanlevik/outgain", "a1", 0.25f);
            // Waiting until the console shows the outgain means the 0.25 was handled before the
            // toggle. Without this wait, the two could race.
            Assert.True(hub.Until(() => Console(hub, "Plugin In Console").Contains("outgain")));

            client.Command(PlayerCommands.pluginToggled, "a1", true);
            Assert.True(hub.Until(() => plugin.With("/lanlevik/status").Any()));
            plugin.Send(7000, "/lanlevik/outgain", "a1", 0.5f);

            Assert.True(hub.Until(() => Volume(client).Any()));
            Assert.Equal(new object[] { "a1", 0.5f }, Volume(client).Single().Args);
        }

        [Fact]
        public void ClientPluginVolumeReachesThePluginOn7001()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            using var plugin = new OscClient(7001);
            TurnOn(hub, client, plugin, "a1");

            // Its arguments are uid, touch state and value. The plug-in receives the same three
            // values under /lanlevik/outgain.
            client.Command(PlayerCommands.pluginVolumeChange, "a1", 1, 0.75f);

            Assert.True(hub.Until(() => plugin.With("/lanlevik/outgain").Any()));
            Assert.Equal(new object[] { "a1", 1, 0.75f }, plugin.With("/lanlevik/outgain").Single().Args);
            Assert.True(hub.Until(() => Console(hub, "Plugin Out Console").Contains("/lanlevik/outgain")));
        }

        [Fact]
        public void PluginOfAnUnlistedVersionShowsTheWarningAndAListedOneClearsIt()
        {
            using var hub = new HubRun();
            // The plug-in binds an unused port, because this test only watches the warning text
            // and needs nothing sent back.
            using var plugin = new OscClient();

            plugin.Send(7000, "/lanlevik/trackname", "a1", "Bass", 2, "1.2.0");
            Assert.True(hub.Until(() => hub.Scene.PluginWarning.text.Contains("incompatible")));

            plugin.Send(7000, "/lanlevik/trackname", "a1", "Bass", 2, "1.0.4");
            // Trim accepts a warning text that is blank but not empty.
            Assert.True(hub.Until(() => hub.Scene.PluginWarning.text.Trim() == ""));
        }

        [Fact]
        public void PortsToggleClosesThePluginPortsAndReopensThem()
        {
            using var hub = new HubRun();
            using var plugin = new OscClient();

            hub.Scene.ClosePluginPorts.isOn = true;
            plugin.Send(7000, "/lanlevik/trackname", "a1", "Bass", 2, "1.2.0");
            // A message to a closed port leaves nothing to wait for, so the hub runs for 0.3 s
            // before the console is checked.
            hub.Frames(0.3);
            Assert.DoesNotContain("trackname", Console(hub, "Plugin In Console"));

            hub.Scene.ClosePluginPorts.isOn = false;
            plugin.Send(7000, "/lanlevik/trackname", "a1", "Bass", 2, "1.2.0");
            Assert.True(hub.Until(() => Console(hub, "Plugin In Console").Contains("trackname")));

            hub.Scene.PluginManager.enabled = false; // its ports close with it, and open again with it
            hub.Scene.PluginManager.enabled = true;
            // A new uid is used so the console match proves this message came through the
            // re-enabled ports and not the earlier a1 line.
            plugin.Send(7000, "/lanlevik/trackname", "b1", "Keys", 2, "1.2.0");
            Assert.True(hub.Until(() => Console(hub, "Plugin In Console").Contains("b1")));
        }

        [Fact]
        public void MasterPluginPingsTheClientsAndTakesItsVolumeAndMuteOn7002()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            using var channel = new OscClient(7001);
            using var master = new OscClient(7002);

            // A trackname with uid "master" from the 7002 socket makes the hub ping clients under
            // the Ping connection id, with only the uid as an argument.
            master.Send(7000, "/lanlevik/trackname", "master", "Master", 2, "1.0.0");
            Assert.True(hub.Until(() => client.Got(HubMessageType.DawOnPluginPing, HubConnectionMessageID.Ping).Any()));
            Assert.Equal(new object[] { "master" }, client.Got(HubMessageType.DawOnPluginPing, HubConnectionMessageID.Ping).Single().Args);

            client.Command(PlayerCommands.pluginVolumeChange, "master", 1, 0.6f);
            client.Command(PlayerCommands.pluginMute, "master", true);
            Assert.True(hub.Until(() => master.With("/lanlevik/outgain").Any() && master.With("/lanlevik/mute").Any()));
            // The mute command's bool true arrives at the plug-in as the int 1.
            Assert.Equal(new object[] { "master", 1 }, master.With("/lanlevik/mute").Single().Args);
            hub.Frames(0.2);
            // The 7001 socket must stay empty, so the master's volume and mute went only to 7002.
            Assert.Empty(channel.Received);
        }

        [Fact]
        public void IgnoreMeteringToggleHoldsBackThePluginsWaveform()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            using var plugin = new OscClient(7001);
            TurnOn(hub, client, plugin, "a1");

            // Waveform samples come in as one comma-separated string on 14000. The client receives
            // them as separate floats: "0.1,0.2,0.3,0.4" becomes four float arguments after the
            // uid.
            plugin.Send(14000, "/lanlevik/waveform", "a1", "0.1,0.2,0.3,0.4");
            HubRun.InCulture("de-DE", () => Assert.True(hub.Until(() => Meter(client).Any()))); // on a machine that writes 1,5 for 1.5
            Assert.Equal(new object[] { "a1", 0.1f, 0.2f, 0.3f, 0.4f }, Meter(client).Single().Args);

            hub.Scene.IgnorePluginMetering.isOn = true;
            plugin.Send(14000, "/lanlevik/waveform", "a1", "0.5,0.6,0.7,0.8");
            // The console shows that the second waveform was read. Single() then proves it was
            // held back from the client while Ignore Metering is on.
            Assert.True(hub.Until(() => Console(hub, "Waveform Console").Contains("0.5,0.6")));
            hub.Frames(0.2);
            Assert.Single(Meter(client));
        }

        [Fact]
        public void PluginFFTReachesTheClientOnlyWhileTheIgnoreFFTToggleIsOff()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            using var plugin = new OscClient(7001);
            TurnOn(hub, client, plugin, "a1");
            IEnumerable<OscClient.Message> fft() => client.Got(HubMessageType.DawOnPluginFFT, HubConnectionMessageID.DawMessage);

            // This FFT goes out before the toggle is changed, and the test expects nothing at the
            // client. So Ignore FFT is expected to start on.
            plugin.Send(14001, "/lanlevik/fft", "a1", "0.1,0.2");
            Assert.True(hub.Until(() => Console(hub, "FFT Console").Contains("0.1,0.2")));
            hub.Frames(0.2);
            Assert.Empty(fft());

            hub.Scene.IgnorePluginFFT.isOn = false;
            plugin.Send(14001, "/lanlevik/fft", "a1", "0.3,0.4");
            Assert.True(hub.Until(() => fft().Any()));
            // FFT data is passed on as the original string, not split into floats as waveform data
            // is.
            Assert.Equal(new object[] { "a1", "0.3,0.4" }, fft().Single().Args);
        }

        [Fact]
        public void ClientTouchHoldsBackThePluginsOwnOutgainUntilRelease()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            using var plugin = new OscClient(7001);
            TurnOn(hub, client, plugin, "a1");

            // A touch makes the hub send the value to the plug-in. The plug-in's echo of 0.3 while
            // touched must not reach the client.
            client.Command(PlayerCommands.pluginVolumeChange, "a1", (int)PluginTouchState.touch, 0.3f);
            Assert.True(hub.Until(() => plugin.With("/lanlevik/outgain").Count() == 1));
            plugin.Send(7000, "/lanlevik/outgain", "a1", 0.3f);
            Assert.True(hub.Until(() => Console(hub, "Plugin In Console").Contains("outgain")));

            client.Command(PlayerCommands.pluginVolumeChange, "a1", (int)PluginTouchState.release, 0.6f);
            // The count of 2 means the release value has reached the plug-in. The test waits for
            // this before the plug-in echoes 0.6.
            Assert.True(hub.Until(() => plugin.With("/lanlevik/outgain").Count() == 2));
            plugin.Send(7000, "/lanlevik/outgain", "a1", 0.6f);

            Assert.True(hub.Until(() => Volume(client).Any()));
            // Single() shows that only the echo after the release was forwarded, not the one
            // during the touch.
            Assert.Equal(new object[] { "a1", 0.6f }, Volume(client).Single().Args);
        }
    }
}
