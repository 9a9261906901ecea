/*
 * Covers how the hub starts and switches pages, plus components used on their own. The hub tests
 * check the start counter and its analytics event, which page shows first, that unpaid VR tool
 * tabs can't be clicked, tab switching, and the debug console's ten-line window. The component
 * tests build GameObjects by hand and call ApplyText and ToggleAppearance directly while a HubRun
 * is open.
 */
using System.Linq;
using Hub;
using LanleVik.Network;
using LanleVik.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    public class MiscTests
    {
        [Fact]
        public void EachStartIsCountedAndReported()
        {
            using (var hub = new HubRun())
            {
                // The first start on a fresh data folder counts 1 and reports a StartedHub event.
                Assert.Equal(1, PlayerPrefs.GetInt("timesStartedHub"));
                Assert.True(hub.Logged("Analytics.CustomEvent: StartedHub"));
                // The first hub is disposed before a second one starts on the same DataPath, so
                // the second run is a restart and the count reaches 2.
                hub.Dispose();
                using (new HubRun(hub.DataPath))
                    Assert.Equal(2, PlayerPrefs.GetInt("timesStartedHub"));
            }
        }

        [Fact]
        public void TheWindowOpensOnTheSettingsPageAndTheVRToolsPagesStayLockedUnpaid()
        {
            using var hub = new HubRun();
            hub.Frames(0.2);
            Assert.True(hub.Scene.Panel("Settings").gameObject.activeInHierarchy);
            foreach (string page in new[] { "Tools", "Dolby", "Plugin", "Account", "Debug" })
                Assert.False(hub.Scene.Panel(page).gameObject.activeSelf, page);
            foreach (string page in new[] { "Tools", "Dolby", "Plugin" })
                Assert.Throws<Xunit.Sdk.TrueException>(() => hub.Open(page));
        }

        [Fact]
        public void ATabShowsItsPageAndHidesTheOthers()
        {
            using var hub = new HubRun();
            hub.Open("Debug");

            Assert.True(hub.Scene.Panel("Debug").gameObject.activeSelf);
            Assert.All(hub.Scene.Main.detailsParent.Cast<Transform>().Where(page => page.name != "Debug"), page => Assert.False(page.gameObject.activeSelf));
            Assert.True(hub.Scene.Panel("Debug").GetComponent<UIPanel>().panelTabButton.isSelected);
            // The Debug Only part stays hidden even while the Debug page is shown.
            Assert.False(hub.Scene.Panel("Debug").Find("Debug Only").gameObject.activeSelf);
        }

        [Fact]
        public void TheDebugConsolesShowTheLastTenMessagesWhileTheDebugPageIsShown()
        {
            using var hub = new HubRun();
            using var client = new OscClient();
            // The address carries the requestDawType command number, and each message goes to port
            // 8500 with a running number as its argument.
            string address = "/ControlRoom/1/" + (int)PlayerCommands.requestDawType + "/127.0.0.1";
            Text inbound = hub.Scene.Logger.InBoundConsole;

            client.Send(8500, address, 0);
            hub.Frames(0.3);
            // A message that arrives while the Debug page is hidden is not written to the console.
            Assert.Equal("", inbound.text);

            hub.Open("Debug");
            // Twelve messages go in but only the last ten must remain, so those numbered 1 and 2
            // must be gone. The leading space in " 1" and " 2" keeps lines ending in 11 and 12
            // from matching.
            for (int i = 1; i <= 12; i++)
                client.Send(8500, address, i);
            Assert.True(hub.Until(() => inbound.text.Contains(" 12")));
            string[] lines = inbound.text.Split('\n').Where(line => line.Trim().Length > 0).ToArray();
            Assert.Equal(10, lines.Length);
            Assert.DoesNotContain(lines, line => line.EndsWith(" 2") || line.EndsWith(" 1"));

            // Once the page is hidden, a thirteenth message must not appear.
            hub.Scene.Main.HideAllPanels();
            client.Send(8500, address, 13);
            hub.Frames(0.3);
            Assert.DoesNotContain("13", inbound.text);
        }

        [Fact]
        public void ApplyTextCopiesTheInputAndReportsTheEdit()
        {
            using var hub = new HubRun();
            var label = new GameObject("Name").AddComponent<TextMeshProUGUI>();
            var apply = label.gameObject.AddComponent<ApplyText>();
            bool reported = false;
            // The OnCompleteEdit event is fetched from the component so that a listener can record
            // the edit being reported.
            var completeEdit = Kit.Get<UnityEvent>(apply, "OnCompleteEdit");
            completeEdit.AddListener(() => reported = true);
            var input = new GameObject("Input").AddComponent<InputField>();
            input.text = "Lead vocal";
            // A frame runs before the call, as it would in a running scene.
            Player.Frame();

            apply.ApplyTextValue(input);

            Assert.Equal("Lead vocal", label.text);
            Assert.True(reported);
        }

        [Fact]
        public void VertexColoursFollowTheToggleMode()
        {
            using var hub = new HubRun();
            var part = new GameObject("Button", typeof(MeshFilter));
            // Three vertices give three colours to check, one per vertex.
            part.GetComponent<MeshFilter>().mesh.vertices = new Vector3[3];
            var colours = part.AddComponent<VertexColorAnimate>();
            colours.IdleColor = Color.grey;
            colours.SelectColor = Color.green;
            colours.DisabledColor = Color.red;
            var appearance = part.AddComponent<ToggleAppearance>();
            appearance.button = new[] { colours };
            Color32[] Colours() => part.GetComponent<MeshFilter>().mesh.colors32;

            appearance.SetButtonSelected(true);
            Assert.All(Colours(), c => Assert.Equal((Color32)Color.green, c));
            // Disabled takes over from selected and shows red, and deselecting afterwards shows
            // the idle grey.
            appearance.SetButtonDisabled(true);
            Assert.All(Colours(), c => Assert.Equal((Color32)Color.red, c));
            appearance.SetButtonSelected(false);
            Assert.All(Colours(), c => Assert.Equal((Color32)Color.grey, c));
            Assert.Equal(3, Colours().Length);
        }
    }
}
