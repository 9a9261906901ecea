// The hub's scene, Dolby Atmos: the page that opens the sphere panel, the panel with its widgets, and the
// sphere-row prefab that the panel instantiates for each sphere.
using LanleVik.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        public DolbyHubToolUI DolbyTool;
        public DolbyHubModelPanel DolbyPanel;

        /// <summary>
        /// Builds the Dolby page with its open button, then the sphere panel beneath it, and fills
        /// the panel's fields; the tool and the tools panel both get a reference to the same panel.
        /// </summary>
        partial void BuildDolby()
        {
            Transform page = Panel("Dolby");
            DolbyTool = page.gameObject.AddComponent<DolbyHubToolUI>();
            Kit.Button("Open Dolby Spheres", page, DolbyTool.OpenModel);

            // The sphere panel is a child of the Dolby page, so deactivating the page hides it
            // too.
            DolbyPanel = Kit.Add<DolbyHubModelPanel>("Dolby Spheres", page, false);
            Transform panel = DolbyPanel.transform;
            DolbyTool.dolbyModelPanel = DolbyPanel.gameObject;
            Kit.Set(ToolsPanel, ("dolbyModelpanel", DolbyPanel));
            // Closing only deactivates the panel object; opening goes through DolbyTool.OpenModel.
            Kit.Button("Close", panel, () => DolbyPanel.gameObject.SetActive(false));
            InputField channel = Kit.Input("Midi Channel", panel);
            // The MIDI channel is updated when editing ends, not on each keystroke.
            channel.onEndEdit.AddListener(_ => DolbyPanel.UpdateMidiChannel());
            Button confirm = Kit.Button("Confirm", panel, DolbyPanel.ConfirmDeletion);
            Button cancel = Kit.Button("Cancel", panel, DolbyPanel.CancelDeletion);
            // Confirm and cancel start hidden; their clicks go to ConfirmDeletion and
            // CancelDeletion.
            confirm.gameObject.SetActive(false);
            cancel.gameObject.SetActive(false);
            // The sphere-row prefab is built here, before the panel receives it, and it lives
            // under the Prefabs node rather than under the panel.
            Kit.Set(DolbyPanel,
                ("DolbySphereButtonPrefab", BuildDolbySphereRow()),
                ("DolbySphereUIContainer", (RectTransform)Kit.Node("Spheres", panel).transform),
                ("AddButton", Kit.Button("Add", panel, DolbyPanel.AddNewSphereToUI).gameObject),
                ("RemoveButton", Kit.Button("Remove", panel, DolbyPanel.ShowRemoveOverlay).gameObject),
                ("ConfirmButton", confirm.gameObject),
                ("CancelButton", cancel.gameObject),
                ("hubMain", Main),
                ("WarningText", Kit.Label("Warning", panel)),
                ("MidiChannelInput", channel));
        }

        /// <summary>One sphere: its name, and under a fold-out its CCs for x, y, z, scale and its note, each with a map button.</summary>
        GameObject BuildDolbySphereRow()
        {
            DolbyHubSpherePanel row = Kit.Add<DolbyHubSpherePanel>("DolbySphereRow", Prefabs.transform);
            var rowRect = (RectTransform)row.transform;
            // The row's own size is 400 by 70; its sub panel is set to 400 by 200.
            rowRect.sizeDelta = new Vector2(400, 70);
            // Row controls use persistent listeners because the panel instantiates this row, and
            // only persistent listeners are copied to instances.
            Kit.Button("Expand", row.transform).onClick.AddPersistentListener(row.ToggleSubPanel);

            TMP_InputField trackName = Kit.Add<TMP_InputField>("Track Name", row.transform);
            trackName.textComponent = Kit.Add<TextMeshProUGUI>("Text", trackName.transform);
            // The lambda passes the field itself to UpdateName, and it is stored as a persistent
            // listener in the same way.
            trackName.onEndEdit.AddPersistentListener(() => row.UpdateName(trackName));

            GameObject subPanel = Kit.Node("Sub Panel", row.transform);
            ((RectTransform)subPanel.transform).sizeDelta = new Vector2(400, 200);
            // names sets both the labels and the index each input reports (0 X, 1 Y, 2 Z, 3 Scale,
            // 4 Note), and ccInputs holds the inputs in that order.
            string[] names = { "X", "Y", "Z", "Scale", "Note" };
            var ccInputs = new InputField[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                ccInputs[i] = Kit.Input(names[i] + " CC", subPanel.transform);
                // The listener comes from UpdateCC so that each one fixes its own index: a lambda
                // here that used i directly would share the loop variable and see 5 after the
                // loop. For i = 2, the Z CC field calls row.UpdateCCValue(2).
                ccInputs[i].onEndEdit.AddPersistentListener(UpdateCC(row, i));
                Kit.Button("Map " + names[i], subPanel.transform).onClick.AddPersistentListener(MapCC(row, i));
            }

            GameObject deleteOverlay = Kit.Node("Delete Overlay", row.transform);
            // The delete overlay's only button registers this row for deletion.
            Kit.Button("Delete", deleteOverlay.transform).onClick.AddPersistentListener(row.RegisterForDelete);

            Kit.Set(row, ("subPanel", subPanel.transform), ("myRectTransform", rowRect), ("deleteOverLay", deleteOverlay),
                ("trackName", trackName), ("WarningText", Kit.Label("Warning", subPanel.transform)), ("ccInputs", ccInputs));
            return row.gameObject;
        }

        // A button or field wired in the editor to a method with a fixed argument.
        static UnityAction UpdateCC(DolbyHubSpherePanel row, int whichCC) => () => row.UpdateCCValue(whichCC);
        static UnityAction MapCC(DolbyHubSpherePanel row, int whichCC) => () => row.MapCCvalue(whichCC);
    }
}
