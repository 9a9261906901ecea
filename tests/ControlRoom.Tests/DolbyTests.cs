/*
 * Exercises the Dolby spheres: adding, naming and removing them in the panel, moving them from an
 * OSC client, sending that movement out as MIDI control changes, passing incoming control changes
 * to the client, and keeping spheres in saved sessions. The Part and Click helpers find widgets by
 * path under a transform, by default the Dolby panel. OpenSpheres marks ControlRoom as purchased
 * first, so the Dolby tab can be clicked. Connect and PickPorts come from MidiToolsTests, so MIDI
 * out is read back from the log for ControlRoom Out 2 and MIDI in is fed on ControlRoom In 2.
 */
using System.Linq;
using ForieroEngine.MIDIUnified.Plugins;
using LanleVik;
using LanleVik.Network;
using LanleVik.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ControlRoom.Tests.MidiToolsTests;

namespace ControlRoom.Tests
{
    public class DolbyTests
    {
        /// <summary>
        /// Find returns null for a wrong path, so a renamed widget shows up here as a
        /// NullReferenceException rather than a failed assertion.
        /// </summary>
        static T Part<T>(Transform under, string path) => under.Find(path).GetComponent<T>();

        static T Part<T>(HubRun hub, string path) => Part<T>(hub.Scene.Panel("Dolby"), path);

        static void Click(Transform under, string path) => Part<Button>(under, path).onClick.Invoke();

        static void Click(HubRun hub, string path) => Click(hub.Scene.Panel("Dolby"), path);

        /// <summary>The Dolby page's spheres, reached through its tab once ControlRoom is purchased.</summary>
        static void OpenSpheres(HubRun hub)
        {
            hub.OpenPurchased("Dolby");
            Click(hub, "Open Dolby Spheres");
        }

        static DolbyHubSpherePanel[] Rows(HubRun hub) =>
            hub.Scene.DolbyPanel.GetComponentsInChildren<DolbyHubSpherePanel>().ToArray();

        [Fact]
        public void SpheresAddedAndNamedInThePanelReachTheClientMoveOnTheDolbyChannelAndStayInTheSession()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            OpenSpheres(hub);
            Click(hub, "Dolby Spheres/Add");
            Click(hub, "Dolby Spheres/Add");
            hub.Frames(0.1);
            DolbyHubSpherePanel[] rows = Rows(hub);
            // The panel starts with DefaultSettings.defaultDolbySphereOnStart rows, and the two
            // new spheres are expected as the last two rows.
            Assert.Equal(DefaultSettings.defaultDolbySphereOnStart + 2, rows.Length);
            string named = rows[^2].dolbySphereInfo.uid, other = rows[^1].dolbySphereInfo.uid;
            TMP_InputField trackName = rows[^2].GetComponentInChildren<TMP_InputField>();
            trackName.text = "Lead Vocal";
            // Setting the text alone doesn't commit the name; invoking onEndEdit does what a user
            // leaving the field would trigger.
            trackName.onEndEdit.Invoke(trackName.text);

            // Clearing the received messages first means the Single calls below see only the
            // replies to these requests.
            client.Received.Clear();
            client.Command(PlayerCommands.dolbyRequestSphereList);
            Assert.True(hub.Until(() => client.Got(HubMessageType.DolbyUpdateSphereList).Any()));
            string list = (string)client.Got(HubMessageType.DolbyUpdateSphereList).Single().Args[0];
            // The list reply is one string in which each of these uids is followed by a comma.
            Assert.Contains(named + ",", list);
            Assert.Contains(other + ",", list);
            client.Command(PlayerCommands.dolbyRequestSphereDetail, named);
            Assert.True(hub.Until(() => client.Got(HubMessageType.DolbySphereDetail).Any()));
            // The detail reply carries the uid and the name typed in its row.
            Assert.Equal(new object[] { named, "Lead Vocal" }, client.Got(HubMessageType.DolbySphereDetail).Single().Args);

            // The four values are scaled by 127 and truncated, so 0 gives 00, 0.5 gives 63 (3F), 1
            // gives 127 (7F) and 0.25 gives 31 (1F). They go out on CCs 0x24 to 0x27, one CC per
            // value, with status B1 for Dolby channel 1.
            client.Command(PlayerCommands.dolbySphereMovement, other, 0f, 0.5f, 1f, 0.25f);
            Assert.True(hub.Until(() => hub.MidiOut().Length == 4));
            Assert.Equal(new[] { "B1 24 00", "B1 25 3F", "B1 26 7F", "B1 27 1F" }, hub.MidiOut());

            InputField channel = Part<InputField>(hub, "Dolby Spheres/Midi Channel");
            // 17 is over the limit of 16, so the field is reset to 1, the warning explains why,
            // and the stored channel stays 1.
            channel.EndEdit("17");
            Assert.Equal("1", channel.text);
            Assert.Equal("MidiChannel can not be higher than 16", Part<Text>(hub, "Dolby Spheres/Warning").text);
            Assert.Equal(1, GameFileManager.GetDolbyMidiChannel());

            // Saving as Atmos and then creating Other must drop the named sphere from the session.
            // Reopening Atmos must bring both spheres back with their names, the unnamed one as an
            // empty string.
            hub.Open("Tools");
            Transform tools = hub.Scene.ToolsPanel.transform;
            Click(tools, "Save As");
            Part<InputField>(tools, "Save As Window/Name").EndEdit("Atmos");
            Click(tools, "Save As Window/Save");
            Click(tools, "New");
            Part<InputField>(tools, "New Session Window/Name").EndEdit("Other");
            Click(tools, "New Session Window/Create");
            Assert.DoesNotContain(GameFileManager.sessionData.GetDolbySettingInfo().spheres, s => s.uid == named);
            Click(tools, "Open");
            Part<Dropdown>(tools, "Open Session Window/Sessions").Choose("Atmos");
            Click(tools, "Open Session Window/Load");
            // The spheres panel is opened again after the session loads, and only then are its
            // rows read.
            OpenSpheres(hub);
            hub.Frames(0.1);
            Assert.Equal(new[] { (named, "Lead Vocal"), (other, "") },
                Rows(hub).TakeLast(2).Select(row => (row.dolbySphereInfo.uid, row.GetComponentInChildren<TMP_InputField>().text)));
        }

        [Fact]
        public void IncomingCCsOnTheDolbyChannelReachTheClientsForSelectedSpheresOnlyAlsoAfterAPause()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            string first = GameFileManager.sessionData.GetDolbySettingInfo().spheres[0].uid;
            string second = GameFileManager.sessionData.GetDolbySettingInfo().spheres[1].uid;

            // Only the second sphere is selected, so the CC below must be reported for it alone.
            client.Command(PlayerCommands.dolbySelectedSphere, second, true);
            hub.Frames(0.2);
            // Status B1 matches Dolby channel 1, and CC 0x25 is the second of the four sphere CCs.
            // So the reply is the sphere's uid, index 1 and 127/127 = 1f.
            MidiINPlugin.Feed("ControlRoom In 2", 0xB1, 0x25, 0x7F);
            Assert.True(hub.Until(() => client.Got(HubMessageType.DolbyMidiMessage).Any()));
            hub.Frames(0.2);
            Assert.Equal(new object[] { second, 1, 1f }, client.Got(HubMessageType.DolbyMidiMessage).Single().Args);

            // Disabling and re-enabling the manager is the pause named in the test, and incoming
            // CCs must still be handled after it.
            hub.Scene.DolbyManager.enabled = false;
            hub.Scene.DolbyManager.enabled = true;
            client.Command(PlayerCommands.dolbySelectedSphere, second, false);
            client.Command(PlayerCommands.dolbySelectedSphere, first, true);
            hub.Frames(0.2);
            // B2 is on another channel and CC 0x7F is not one of the sphere CCs. So of these three
            // messages only B1 0x24 0x00 must reach the client, as the first sphere with index 0
            // and value 0f, making two messages in all.
            MidiINPlugin.Feed("ControlRoom In 2", 0xB2, 0x25, 0x7F, 0xB1, 0x7F, 0x7F, 0xB1, 0x24, 0x00);
            Assert.True(hub.Until(() => client.Got(HubMessageType.DolbyMidiMessage).Count() == 2));
            hub.Frames(0.2);
            Assert.Equal(new object[] { first, 0, 0f }, client.Got(HubMessageType.DolbyMidiMessage).Last().Args);
        }

        [Fact]
        public void ASphereJustAddedMovesOnItsOwnCCs()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            OpenSpheres(hub);
            Click(hub, "Dolby Spheres/Add");

            // A sphere added during the test also uses CCs 0x24 to 0x27, and values of 1f each
            // give 7F.
            client.Command(PlayerCommands.dolbySphereMovement, Rows(hub).Last().dolbySphereInfo.uid, 1f, 1f, 1f, 1f);
            Assert.True(hub.Until(() => hub.MidiOut().Length == 4));
            Assert.Equal(new[] { "B1 24 7F", "B1 25 7F", "B1 26 7F", "B1 27 7F" }, hub.MidiOut());
        }

        [Theory]
        [InlineData("", "MidiChannel can not be empty")]
        [InlineData("0", "MidiChannel can not be lower than 1")]
        [InlineData("5", "MidiChannel update successfully")]
        public void TheDolbyChannelIsTakenFromThePanelWithin1To16(string typed, string warning)
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            OpenSpheres(hub);
            hub.Frames(0.1);
            // An empty field or 0 is refused with its warning and leaves the channel at 1, while 5
            // is accepted.
            Part<InputField>(hub, "Dolby Spheres/Midi Channel").EndEdit(typed);
            Assert.Equal(warning, Part<Text>(hub, "Dolby Spheres/Warning").text);

            client.Command(PlayerCommands.dolbySphereMovement, Rows(hub)[0].dolbySphereInfo.uid, 1f, 1f, 1f, 1f);
            Assert.True(hub.Until(() => hub.MidiOut().Length == 4));
            // The channel value ends up in the low half of the status byte: channel 1 gives B1 and
            // channel 5 gives B5.
            Assert.All(hub.MidiOut(), message => Assert.StartsWith(typed == "5" ? "B5" : "B1", message));
        }

        [Fact]
        public void ASpheresFieldsSetItsCCsAndItsMapButtonsLearnThemAsCCsOrItsNote()
        {
            using var hub = new HubRun();
            // No client is needed here, only the picked out port.
            PickPorts(hub);
            OpenSpheres(hub);
            hub.Frames(0.1);
            Transform row = Rows(hub)[0].transform;
            Click(row, "Expand");
            var x = Part<InputField>(row, "Sub Panel/X CC");
            // 128 is beyond the 7-bit CC range, so the field falls back to its earlier value 36
            // (0x24) and shows the warning.
            x.EndEdit("128");
            Assert.Equal("cc can not be more than 127", Part<Text>(row, "Sub Panel/Warning").text);
            Assert.Equal("36", x.text);
            x.EndEdit("20");

            // Each Map button sends six learn messages with values 0x3B to 0x40. Map X sends them
            // as CC 20 (0x14), now the sphere's X CC, and Map Note as note-on note 0x28 on the
            // same channel.
            Click(row, "Sub Panel/Map X");
            Click(row, "Sub Panel/Map Note");
            Assert.Equal(new[] { "B1 14 3B", "B1 14 3C", "B1 14 3D", "B1 14 3E", "B1 14 3F", "B1 14 40",
                "91 28 3B", "91 28 3C", "91 28 3D", "91 28 3E", "91 28 3F", "91 28 40" }, hub.MidiOut());
        }

        [Fact]
        public void SpheresRemovedInThePanelLeaveTheClientsList()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            OpenSpheres(hub);
            hub.Frames(0.1);
            DolbyHubSpherePanel[] rows = Rows(hub);
            string removed = rows[1].dolbySphereInfo.uid;

            // In remove mode, marking a row and then pressing Cancel must keep every row.
            Click(hub, "Dolby Spheres/Remove");
            Click(rows[1].transform, "Delete Overlay/Delete");
            Click(hub, "Dolby Spheres/Cancel");
            Assert.Equal(rows.Length, Rows(hub).Length);

            // Saving the session first clears any pending change, so an enabled Save button
            // afterwards shows a new change.
            hub.Open("Tools");
            Transform tools = hub.Scene.ToolsPanel.transform;
            Click(tools, "Save As");
            Part<InputField>(tools, "Save As Window/Name").EndEdit("Atmos");
            Click(tools, "Save As Window/Save");
            OpenSpheres(hub);
            Click(hub, "Dolby Spheres/Remove");
            // The row objects captured earlier are still in the panel, so rows[1] can be marked
            // for deletion a second time.
            Click(rows[1].transform, "Delete Overlay/Delete");
            Click(hub, "Dolby Spheres/Confirm");
            hub.Frames(0.1);
            Assert.Equal(rows.Length - 1, Rows(hub).Length);
            Assert.True(Part<Button>(tools, "Save").interactable); // the removal is a change to be saved
            Click(tools, "Save");
            Part<InputField>(hub, "Dolby Spheres/Midi Channel").EndEdit("5");
            Assert.True(Part<Button>(tools, "Save").interactable); // and so is a new channel
            client.Command(PlayerCommands.dolbyRequestSphereList);
            Assert.True(hub.Until(() => client.Got(HubMessageType.DolbyUpdateSphereList).Any()));
            string list = (string)client.Got(HubMessageType.DolbyUpdateSphereList).Single().Args[0];
            // The removed sphere's uid must be gone from the list sent to the client, while the
            // remaining ones stay.
            Assert.DoesNotContain(removed, list);
            Assert.Contains(rows[0].dolbySphereInfo.uid, list);
        }
    }
}
