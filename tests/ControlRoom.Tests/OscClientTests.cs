/*
 * xUnit tests of the hub's OSC client handling, using OscClient as a headset on the loopback
 * address. Each test starts a HubRun, pings it, and waits with Until for the hub's device list, UI
 * widgets and replies to change. Helpers find the device buttons under the Network panel and the
 * hub's OSC sender.
 */
using System.Linq;
using Hub;
using LanleVik;
using LanleVik.Network;
using LanleVik.Profiles;
using LanleVik.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    public class OscClientTests
    {
        const string PingAddress = "/ControlRoom/1/73";

        /// <summary>
        /// Lists the device buttons in the Network panel's Devices list, one per client the hub
        /// currently shows.
        /// </summary>
        static ClientDeviceButton[] Devices(HubRun hub) =>
            hub.Scene.Panel("Network").Find("Devices").GetComponentsInChildren<ClientDeviceButton>();

        /// <summary>
        /// Gets a component on a named child of a device button, such as its Name, Type, Connect or
        /// Check Version.
        /// </summary>
        static T Part<T>(Component device, string name) => device.transform.Find(name).GetComponent<T>();

        static HubOSCSender Sender(HubRun hub) => hub.Scene.NetworkSwitcher.GetComponentInChildren<HubOSCSender>(true);

        /// <summary>
        /// A listener on port 6000 is opened before the hub starts, so the hub's own ping is caught
        /// there. The test checks the ping's ip, port and device-type arguments using the layout of
        /// OscClient.Ping.
        /// </summary>
        [Fact]
        public void PingingClientIsListedConnectedAndTalksBothWays()
        {
            using var hubPings = new OscClient(6000);
            using var hub = new HubRun();
            using var client = new OscClient();
            hub.Scene.Logger.ToggleDebugMode(true); // as the debug page does when it opens

            client.Ping();
            Assert.True(hub.Until(() => Devices(hub).Length == 1));
            ClientDeviceButton device = Devices(hub)[0];
            Assert.Equal("Quest 3.0.0", Part<TMP_Text>(device, "Name").text);
            Assert.Equal(LanleVikDeviceType.VRQuest.ToDescription(), Part<TMP_Text>(device, "Type").text);

            // Clicking Connect makes the hub add an outbound OSC target for this client.
            Part<Toggle>(device, "Connect").OnPointerClick(null);
            Assert.Equal("127.0.0.1", Sender(hub).oscOuts.Single().remoteIpAddress);

            client.Command(PlayerCommands.requestDawType);
            // Waits for both the reply to requestDawType and the hub's own ping on 6000, because
            // they arrive independently.
            Assert.True(hub.Until(() => client.Got(HubMessageType.DawSendProfile).Any() && hubPings.With(PingAddress).Any()));
            Assert.Equal(new object[] { (int)DAWProfile.PROTOOLS_HUI, 1 }, client.Got(HubMessageType.DawSendProfile).First().Args);
            // Skip(1).Take(2) reads the hub's own ip and port, the arguments after the version.
            Assert.Equal(new object[] { "127.0.0.1", OscClient.HubPort }, hubPings.With(PingAddress).First().Args.Skip(1).Take(2));
            Assert.Equal((int)LanleVikDeviceType.Hub, hubPings.With(PingAddress).First().Args[6]);
            Assert.Contains("/ControlRoom/1/" + (int)PlayerCommands.requestDawType + "/127.0.0.1", hub.Scene.Logger.InBoundConsole.text);
            Assert.Contains("/ControlRoom/0/" + (int)HubMessageType.DawSendProfile + "/127.0.0.1", hub.Scene.Logger.OutBoundConsole.text);
        }

        /// <summary>
        /// Each address is pinged without any hub reaction to wait for. So the test runs the hub
        /// for half a second and then expects no device to be listed.
        /// </summary>
        [Theory]
        [InlineData("/Other/1/73")]       // not the hub's prefix
        [InlineData("/ControlRoom/0/73")] // a DAW connection's message while no DAW is connected
        public void MessagesTheHubDoesNotTakeAreDropped(string address)
        {
            using var hub = new HubRun();
            using var client = new OscClient();
            client.Ping(address: address);
            hub.Frames(0.5);
            Assert.Empty(Devices(hub));
        }

        [Fact]
        public void ClientWhoseMajorVersionIsNotListedGetsTheWarning()
        {
            using var hub = new HubRun();
            using var client = new OscClient();
            // A 2.9.0 client is still listed, and the warning shows only after Check Version is
            // clicked. A later 3.1.0 ping updates the same button, and a second click clears the
            // warning text.
            client.Ping("2.9.0");
            Assert.True(hub.Until(() => Devices(hub).Length == 1));
            ClientDeviceButton device = Devices(hub)[0];
            Part<Button>(device, "Check Version").OnPointerClick(null);
            Assert.Contains("incompatible version", hub.Scene.VRWarning.text);
            Assert.True(device.transform.Find("Version Warning").gameObject.activeSelf);

            client.Ping("3.1.0");
            // The test keeps the device reference and expects its version to change, so the
            // re-ping updates the existing button rather than adding a new one.
            Assert.True(hub.Until(() => device.versionNumber == "3.1.0"));
            Part<Button>(device, "Check Version").OnPointerClick(null);
            Assert.Equal("", hub.Scene.VRWarning.text);
        }

        [Fact]
        public void SilentDeviceIsDroppedAndConnectedAgainWhenItPings()
        {
            using var hub = new HubRun();
            // The hub's fields are shortened so that the silence timeout passes within the Until
            // wait.
            Kit.Set(hub.Scene.DevicePings, ("CheckCoolDown", 0.2f), ("cutOffTimer", 0.5f)); // the inspector's 5 s, shortened
            using var client = new OscClient();
            client.Ping();
            Assert.True(hub.Until(() => Devices(hub).Length == 1));
            Part<Toggle>(Devices(hub)[0], "Connect").OnPointerClick(null);
            Assert.Single(Sender(hub).oscOuts);
            Assert.True(hub.Scene.VRTab.gameObject.activeSelf); // the VR-only settings, shown while a headset is connected

            // No pings are sent here, so the device disappears and its OSC target is removed by
            // the timeout alone.
            Assert.True(hub.Until(() => Devices(hub).Length == 0 && Sender(hub).oscOuts.Count == 0));
            Assert.False(hub.Scene.VRTab.gameObject.activeSelf);
            client.Ping();
            Assert.True(hub.Until(() => Devices(hub).Length == 1 && Sender(hub).oscOuts.Count == 1));
            // After the re-ping, the test expects Connect to be on again without a click.
            Assert.True(Part<Toggle>(Devices(hub)[0], "Connect").isOn);
            Assert.True(hub.Scene.VRTab.gameObject.activeSelf);
        }
    }
}
