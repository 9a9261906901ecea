using System.Linq;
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
        static string ToClient(HubMessageType type) => "/ControlRoom/0/" + (int)type + "/127.0.0.1";

        static void Click(HubRun hub, string path) => hub.Scene.Panel("Dolby").Find(path).GetComponent<Button>().onClick.Invoke();

        static DolbyHubSpherePanel[] Rows(HubRun hub) =>
            hub.Scene.DolbyPanel.GetComponentsInChildren<DolbyHubSpherePanel>().ToArray();

        static void EndEdit(InputField field, string text)
        {
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        [Fact]
        public void SpheresAddedAndNamedInThePanelReachTheClientMoveOnTheDolbyChannelAndStayInTheSession()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            Click(hub, "Open Dolby Spheres");
            Click(hub, "Dolby Spheres/Add");
            Click(hub, "Dolby Spheres/Add");
            hub.Frames(0.1);
            DolbyHubSpherePanel[] rows = Rows(hub);
            Assert.Equal(DefaultSettings.defaultDolbySphereOnStart + 2, rows.Length);
            string named = rows[^2].dolbySphereInfo.uid, other = rows[^1].dolbySphereInfo.uid;
            TMP_InputField trackName = rows[^2].GetComponentInChildren<TMP_InputField>();
            trackName.text = "Lead Vocal";
            trackName.onEndEdit.Invoke(trackName.text);

            client.Received.Clear();
            Send(client, PlayerCommands.dolbyRequestSphereList);
            Assert.True(hub.Until(() => client.With(ToClient(HubMessageType.DolbyUpdateSphereList)).Any()));
            string list = (string)client.With(ToClient(HubMessageType.DolbyUpdateSphereList)).Single().Args[0];
            Assert.Contains(named + ",", list);
            Assert.Contains(other + ",", list);
            Send(client, PlayerCommands.dolbyRequestSphereDetail, named);
            Assert.True(hub.Until(() => client.With(ToClient(HubMessageType.DolbySphereDetail)).Any()));
            Assert.Equal(new object[] { named, "Lead Vocal" }, client.With(ToClient(HubMessageType.DolbySphereDetail)).Single().Args);

            Send(client, PlayerCommands.dolbySphereMovement, other, 0f, 0.5f, 1f, 0.25f);
            Assert.True(hub.Until(() => MidiOut(hub).Length == 4));
            Assert.Equal(new[] { "B1 24 00", "B1 25 3F", "B1 26 7F", "B1 27 1F" }, MidiOut(hub));

            InputField channel = hub.Scene.Panel("Dolby").Find("Dolby Spheres/Midi Channel").GetComponent<InputField>();
            EndEdit(channel, "17");
            Assert.Equal("1", channel.text);
            Assert.Equal("MidiChannel can not be higher than 16", hub.Scene.Panel("Dolby").Find("Dolby Spheres/Warning").GetComponent<Text>().text);
            Assert.Equal(1, GameFileManager.GetDolbyMidiChannel());

            Transform tools = hub.Scene.ToolsPanel.transform;
            void Press(string path) => tools.Find(path).GetComponent<Button>().onClick.Invoke();
            Press("Save As");
            EndEdit(tools.Find("Save As Window/Name").GetComponent<InputField>(), "Atmos");
            Press("Save As Window/Save");
            Press("New");
            EndEdit(tools.Find("New Session Window/Name").GetComponent<InputField>(), "Other");
            Press("New Session Window/Create");
            Assert.DoesNotContain(GameFileManager.sessionData.GetDolbySettingInfo().spheres, s => s.uid == named);
            Press("Open");
            Dropdown sessions = tools.Find("Open Session Window/Sessions").GetComponent<Dropdown>();
            sessions.value = sessions.options.FindIndex(o => o.text == "Atmos");
            Press("Open Session Window/Load");
            hub.Frames(0.1);
            Assert.Equal(new[] { (named, "Lead Vocal"), (other, "") },
                Rows(hub).TakeLast(2).Select(row => (row.dolbySphereInfo.uid, row.GetComponentInChildren<TMP_InputField>().text)));
        }

        [Fact]
        public void IncomingCCsOnTheDolbyChannelReachTheClientsForSelectedSpheresOnly()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            string first = GameFileManager.sessionData.GetDolbySettingInfo().spheres[0].uid;
            string second = GameFileManager.sessionData.GetDolbySettingInfo().spheres[1].uid;
            string address = ToClient(HubMessageType.DolbyMidiMessage);

            Send(client, PlayerCommands.dolbySelectedSphere, second, true);
            hub.Frames(0.2);
            ForieroEngine.MIDIUnified.Plugins.MidiINPlugin.Feed("ControlRoom In 2", 0xB1, 0x25, 0x7F);
            Assert.True(hub.Until(() => client.With(address).Any()));
            hub.Frames(0.2);
            Assert.Equal(new object[] { second, 1, 1f }, client.With(address).Single().Args);

            Send(client, PlayerCommands.dolbySelectedSphere, second, false);
            Send(client, PlayerCommands.dolbySelectedSphere, first, true);
            hub.Frames(0.2);
            ForieroEngine.MIDIUnified.Plugins.MidiINPlugin.Feed("ControlRoom In 2", 0xB2, 0x25, 0x7F, 0xB1, 0x7F, 0x7F, 0xB1, 0x24, 0x00);
            Assert.True(hub.Until(() => client.With(address).Count() == 2));
            hub.Frames(0.2);
            Assert.Equal(new object[] { first, 0, 0f }, client.With(address).Last().Args);
        }

        [Fact]
        public void ASphereJustAddedMovesOnItsOwnCCs()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            Click(hub, "Open Dolby Spheres");
            Click(hub, "Dolby Spheres/Add");

            Send(client, PlayerCommands.dolbySphereMovement, Rows(hub).Last().dolbySphereInfo.uid, 1f, 1f, 1f, 1f);
            Assert.True(hub.Until(() => MidiOut(hub).Length == 4));
            Assert.Equal(new[] { "B1 24 7F", "B1 25 7F", "B1 26 7F", "B1 27 7F" }, MidiOut(hub));
        }

        [Theory]
        [InlineData("", "MidiChannel can not be empty")]
        [InlineData("0", "MidiChannel can not be lower than 1")]
        [InlineData("5", "MidiChannel update successfully")]
        public void TheDolbyChannelIsTakenFromThePanelWithin1To16(string typed, string warning)
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            Click(hub, "Open Dolby Spheres");
            hub.Frames(0.1);
            EndEdit(hub.Scene.Panel("Dolby").Find("Dolby Spheres/Midi Channel").GetComponent<InputField>(), typed);
            Assert.Equal(warning, hub.Scene.Panel("Dolby").Find("Dolby Spheres/Warning").GetComponent<Text>().text);

            Send(client, PlayerCommands.dolbySphereMovement, Rows(hub)[0].dolbySphereInfo.uid, 1f, 1f, 1f, 1f);
            Assert.True(hub.Until(() => MidiOut(hub).Length == 4));
            Assert.All(MidiOut(hub), message => Assert.StartsWith(typed == "5" ? "B5" : "B1", message));
        }

        [Fact]
        public void ASpheresFieldsSetItsCCsAndItsMapButtonsLearnThemAsCCsOrItsNote()
        {
            using var hub = new HubRun();
            PickPorts(hub);
            Click(hub, "Open Dolby Spheres");
            hub.Frames(0.1);
            Transform row = Rows(hub)[0].transform;
            row.Find("Expand").GetComponent<Button>().onClick.Invoke();
            InputField x = row.Find("Sub Panel/X CC").GetComponent<InputField>();
            EndEdit(x, "128");
            Assert.Equal("cc can not be more than 127", row.Find("Sub Panel/Warning").GetComponent<Text>().text);
            Assert.Equal("36", x.text);
            EndEdit(x, "20");

            row.Find("Sub Panel/Map X").GetComponent<Button>().onClick.Invoke();
            row.Find("Sub Panel/Map Note").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { "B1 14 3B", "B1 14 3C", "B1 14 3D", "B1 14 3E", "B1 14 3F", "B1 14 40",
                "91 28 3B", "91 28 3C", "91 28 3D", "91 28 3E", "91 28 3F", "91 28 40" }, MidiOut(hub));
        }

        [Fact]
        public void SpheresRemovedInThePanelLeaveTheClientsList()
        {
            using var hub = new HubRun();
            using var client = Connect(hub);
            Click(hub, "Open Dolby Spheres");
            hub.Frames(0.1);
            DolbyHubSpherePanel[] rows = Rows(hub);
            string removed = rows[1].dolbySphereInfo.uid;

            Click(hub, "Dolby Spheres/Remove");
            rows[1].transform.Find("Delete Overlay/Delete").GetComponent<Button>().onClick.Invoke();
            Click(hub, "Dolby Spheres/Cancel");
            Assert.Equal(rows.Length, Rows(hub).Length);

            Click(hub, "Dolby Spheres/Remove");
            rows[1].transform.Find("Delete Overlay/Delete").GetComponent<Button>().onClick.Invoke();
            Click(hub, "Dolby Spheres/Confirm");
            hub.Frames(0.1);
            Assert.Equal(rows.Length - 1, Rows(hub).Length);
            Send(client, PlayerCommands.dolbyRequestSphereList);
            Assert.True(hub.Until(() => client.With(ToClient(HubMessageType.DolbyUpdateSphereList)).Any()));
            string list = (string)client.With(ToClient(HubMessageType.DolbyUpdateSphereList)).Single().Args[0];
            Assert.DoesNotContain(removed, list);
            Assert.Contains(rows[0].dolbySphereInfo.uid, list);
        }
    }
}
