/*
 * Exercises the tools and sessions page and the tool messages a client receives. It covers
 * creating, saving, opening and renaming sessions, editing tool MIDI values within their ranges,
 * removing tools only on confirmation, reusing freed tool indexes, and sending spawn lists and
 * saved positions. The nested Page helper finds widgets by path under the tools panel, fails the
 * test when a button can't be clicked, and runs one Player frame after each click or entry so the
 * UI reacts before the next step. Each test starts its own hub with the default tools, and the
 * counts asserted rest on that default set.
 */
using System.IO;
using System.Linq;
using LanleVik;
using LanleVik.Network;
using LanleVik.Profiles;
using LanleVik.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    public class ToolsTests
    {
        /// <summary>The tools and sessions page, used as a user would: buttons that can't be clicked fail the test.</summary>
        sealed class Page
        {
            /// <summary>
            /// Every path used by Page is relative to this tools panel transform.
            /// </summary>
            readonly Transform root;
            public Page(HubRun hub)
            {
                // Opens the Tools page first, so the panel is available when root is read.
                hub.OpenPurchased("Tools");
                root = hub.Scene.ToolsPanel.transform;
            }

            /// <summary>
            /// Transform.Find returns null for a wrong path, so a typo surfaces here as a null
            /// reference.
            /// </summary>
            public T Get<T>(string path) => root.Find(path).GetComponent<T>();
            public bool Shown(string path) => root.Find(path).gameObject.activeInHierarchy;
            public string Text(string path) => Get<Text>(path).text;
            /// <summary>
            /// Passing true includes inactive rows, so hidden tools are counted too.
            /// </summary>
            public WidgetToolEdit[] Rows(string group) => Get<Transform>("Tool List/" + group).GetComponentsInChildren<WidgetToolEdit>(true);
            public WidgetMapArea Dialog => Get<WidgetModalPanel>("Modal Panel").objScript;
            public string Warning => Dialog.transform.Find("Warning").GetComponent<Text>().text;

            public void Click(string path) => Click(Get<Button>(path), path);
            public static void Click(Button button, string what)
            {
                // onClick.Invoke ignores whether a button is active or interactable, so this
                // assert checks what a user could actually click.
                Assert.True(button.IsActive() && button.interactable, what + " can't be clicked");
                button.onClick.Invoke();
                Player.Frame();
            }

            public static void Type(InputField field, string text)
            {
                // Submits the text as a finished entry, then runs a frame so the page reacts.
                field.EndEdit(text);
                Player.Frame();
            }
            public void Type(string path, string text) => Type(Get<InputField>(path), text);

            public void AddTool(string button)
            {
                // Opens the add menu and then clicks the named button inside it.
                Click("Add Tool");
                Click("Add Menu/" + button);
            }
        }

        [Fact]
        public void SessionsAreCreatedSavedOpenedAndSavedUnderAnotherName()
        {
            using var hub = new HubRun();
            var page = new Page(hub);

            // Adding a drum marks the new session unsaved, so New first asks what to do with the
            // changes.
            page.AddTool("Add Drum");
            page.Click("New");
            // The new-session window stays closed while the unsaved-changes prompt is open.
            Assert.False(page.Shown("New Session Window"));
            Assert.StartsWith("You have unsaved changes", page.Text("Unsaved Window/Message"));
            page.Click("Unsaved Window/Don't Save");
            page.Type("New Session Window/Name", "Gig");
            page.Click("New Session Window/Create");
            Assert.Equal("Gig", page.Text("Session Name"));

            page.AddTool("Add Drum");
            Page.Type(page.Dialog.midiChannelInput, "2");
            page.AddTool("Add Fx Cube");
            // Add Eq stays hidden while the session already has an EQ. It returns once the EQ is
            // removed, as the remove test shows.
            Assert.False(page.Shown("Add Menu/Add Eq"));
            // The asterisk marks unsaved changes. Save clears it and disables Save until the next
            // change.
            Assert.Equal("Gig*", page.Text("Session Name"));
            page.Click("Save");
            Assert.Equal("Gig", page.Text("Session Name"));
            Assert.False(page.Get<Button>("Save").interactable);

            page.Click("New");
            // After a save there is nothing unsaved, so New goes straight to its window.
            Assert.False(page.Shown("Unsaved Window"));
            page.Type("New Session Window/Name", "Other");
            page.Click("New Session Window/Create");
            // A new session starts with the three default drums, not the four in Gig.
            Assert.Equal(3, page.Rows("Drum Tools").Length);

            page.Click("Open");
            page.Get<Dropdown>("Open Session Window/Sessions").Choose("Gig");
            page.Click("Open Session Window/Load");
            Assert.False(page.Shown("Open Session Window"));
            Assert.Equal("Gig", page.Text("Session Name"));
            // Reopening Gig restores its added Fx Cube, giving two Fx rows.
            Assert.Equal(2, page.Rows("Fx Tools").Length);
            Assert.Equal(1, page.Rows("Drum Tools").Single(row => row.midiInfo.toolIndex == 3).midiInfo.midiChannel);

            page.Click("Save As");
            page.Type("Save As Window/Name", "Gig.2");
            page.Click("Save As Window/Save");
            // Save As writes the session as a .crs file named after it in the data folder.
            Assert.True(File.Exists(Path.Combine(hub.DataPath, "Gig.2.crs")));
            page.Click("Open");
            page.Get<Dropdown>("Open Session Window/Sessions").Choose("Gig.2");
            page.Click("Open Session Window/Load");
            Assert.Equal("Gig.2", page.Text("Session Name"));

            page.Click("New");
            page.Type("New Session Window/Name", "Gig");
            // Typing a name that is already saved shows an overwrite warning.
            Assert.Equal("There is already a file with that name, using this name will overwrite that file", page.Text("New Session Window/Message"));
        }

        [Fact]
        public void ToolsAreEditedWithinRangeRenamedAndDeletedOnlyWhenConfirmed()
        {
            using var hub = new HubRun();
            var page = new Page(hub);

            WidgetToolEdit fx = page.Rows("Fx Tools").Single();
            Page.Click(fx.transform.Find("Edit").GetComponent<Button>(), "the Fx Cube's edit button");
            Page.Type(page.Dialog.ccInputs[0], "200");
            // 200 is refused with a warning, and the note keeps its old value.
            Assert.Equal("Input must be less than 127", page.Warning);
            Assert.Equal(NoteOctavesEnum.Eb1, fx.midiInfo.notes[0]);
            Page.Type(page.Dialog.ccInputs[0], "100");
            // 100 is accepted and stored as the note's numeric value.
            Assert.Equal(100, (int)fx.midiInfo.notes[0]);
            page.Dialog.nameInput.text = "Sweep";
            Page.Click(page.Dialog.transform.Find("Save").GetComponent<Button>(), "the dialog's Save");
            Assert.Equal("Sweep", fx.transform.Find("Name").GetComponent<Text>().text);

            page.Click("Remove Tools");
            // In remove mode, a removed row leaves the list at once, but Cancel brings it back.
            Page.Click(page.Rows("Eq Tools").Single().removeButton, "the EQ's remove button");
            Assert.Empty(page.Rows("Eq Tools"));
            page.Click("Cancel Remove");
            Assert.Single(page.Rows("Eq Tools"));

            page.Click("Remove Tools");
            Page.Click(page.Rows("Eq Tools").Single().removeButton, "the EQ's remove button");
            page.Click("Confirm Remove");
            Assert.Empty(page.Rows("Eq Tools"));
            // Only Confirm Remove deletes the EQ from the session data.
            Assert.Empty(GameFileManager.sessionData.GetInteractableInfo()[InteractableType.eq]);
            // With no EQ left, Add Eq is offered again.
            Assert.True(page.Get<Button>("Add Menu/Add Eq").gameObject.activeSelf);
        }

        [Fact]
        public void AClientGetsTheToolsAndThePositionsItSaved()
        {
            using var hub = new HubRun();
            using var client = hub.ConnectClient();
            // Got is called before the request, and the wait below relies on spawnList showing
            // messages that arrive later.
            var spawnList = client.Got(HubMessageType.HubInteractableSpawnList, HubConnectionMessageID.Ping);
            client.Command(PlayerCommands.getInteractableSpawnList);
            Assert.True(hub.Until(() => spawnList.Any()));
            string tools = (string)spawnList.First().Args[0];
            // The spawn list JSON must name each default tool.
            foreach (string tool in new[] { "drum 3", "fxCube 1", "bff 1", "eq 1" })
                Assert.Contains("\"name\":\"" + tool + "\"", tools);

            var position = client.Got(HubMessageType.HubInteractablePositionAndRotation, HubConnectionMessageID.Ping);
            // Saves a position and rotation for drum 1, written with dot decimals, and then asks
            // for it back.
            client.Command(PlayerCommands.saveInteractablePosition, 0, (int)InteractableType.drum, 1, "1.5,2,3", "0,90,0");
            client.Command(PlayerCommands.getInteractablePosition, 0);
            HubRun.InCulture("de-DE", () => Assert.True(hub.Until(() => position.Any()))); // on a machine that writes 1,5 for 1.5
            // The reply keeps dot decimals even under de-DE: 1.5, not 1,5.
            Assert.Equal("{\"type\":2,\"toolIndex\":1,\"position\":[1.5,2.0,3.0],\"Euler\":[0.0,90.0,0.0]}", position.First().Args[0]);
        }

        [Fact]
        public void AToolAddedAfterAnEarlierOneWasDeletedTakesAFreeIndex()
        {
            using var hub = new HubRun();
            var page = new Page(hub);
            page.Click("Remove Tools");
            Page.Click(page.Rows("Drum Tools").Single(row => row.midiInfo.toolIndex == 0).removeButton, "the first drum's remove button");
            page.Click("Confirm Remove");
            page.AddTool("Add Drum");
            // The default drums are 0, 1 and 2. After 0 is deleted, the new drum takes the free 0,
            // so the indexes are 0, 1 and 2 and not 1, 2 and 3.
            Assert.Equal(new[] { 0, 1, 2 }, GameFileManager.sessionData.GetInteractableInfo()[InteractableType.drum].Keys.OrderBy(i => i));
        }

        /// <summary>
        /// Each of these entries is refused with its own warning, and the Fx Cube keeps channel 1.
        /// </summary>
        [Theory]
        [InlineData("", "Input cant be empty")]
        [InlineData("17", "Input must be 16 or lower")]
        [InlineData("0", "Input must be 1 or higher")]
        [InlineData("1", "Midi channel 1 is reserve for drums")]
        public void AToolsMidiChannelOutsideTwoToSixteenIsRefused(string channel, string warning)
        {
            using var hub = new HubRun();
            var page = new Page(hub);
            WidgetToolEdit fx = page.Rows("Fx Tools").Single();
            Page.Click(fx.transform.Find("Edit").GetComponent<Button>(), "the Fx Cube's edit button");
            Page.Type(page.Dialog.midiChannelInput, channel);
            Assert.Equal(warning, page.Warning);
            Assert.Equal(1, fx.midiInfo.midiChannel);
        }

        [Fact]
        public void SessionWindowsRefuseWhatTheyCannotDo()
        {
            using var hub = new HubRun();
            var page = new Page(hub);

            page.AddTool("Add Drum");
            Assert.Equal("New Session*", page.Text("Session Name"));
            // A session that has never been saved can't use Save.
            Assert.False(page.Get<Button>("Save").interactable);

            page.Click("Open");
            page.Click("Unsaved Window/Don't Save");
            // With no .crs file in the data folder, Open shows this message and disables Load.
            Assert.Equal("No session save file found.", page.Text("Open Session Window/Message"));
            Assert.False(page.Get<Button>("Open Session Window/Load").interactable);

            // A .crs file that is not a session makes Load report failure.
            File.WriteAllText(Path.Combine(hub.DataPath, "Broken.crs"), "not a session");
            page.Click("Open");
            page.Click("Unsaved Window/Don't Save");
            page.Click("Open Session Window/Load");
            Assert.Equal("Load Failed", page.Text("Open Session Window/Message"));

            page.Click("New");
            page.Click("Unsaved Window/Don't Save");
            page.Click("New Session Window/Create");
            // An empty name is refused.
            Assert.Equal("Session name cant be empty", page.Text("New Session Window/Message"));
        }
    }
}
