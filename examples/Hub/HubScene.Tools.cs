// The hub's scene, the tools and sessions page: the VR tools list with its add/remove buttons, the session windows
// (new, open, save, save as, unsaved changes), the tool edit dialog, and the prefabs of a tool row and of the tools'
// map areas.
using LanleVik;
using LanleVik.Profiles;
using LanleVik.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        /// <summary>
        /// Public so the map-area prefabs built later in BuildTools can bind their save buttons to
        /// this panel.
        /// </summary>
        public HUBToolsPanel ToolsPanel;

        /// <summary>
        /// Builds the Tools page in a fixed order: the panel component, then the prefabs that read
        /// it, then the session bar, tool list, add and remove buttons, modal and session windows.
        /// Last of all, one Kit.Set call hands every built piece to the panel.
        /// </summary>
        partial void BuildTools()
        {
            Transform page = Panel("Tools");
            // Added before the prefab registrations below, because MapAreaPrefab reads ToolsPanel
            // to wire each save button; registering a prefab first would fail on a null panel.
            ToolsPanel = page.gameObject.AddComponent<HUBToolsPanel>();
            HUBToolsPanel tools = ToolsPanel;

            // Each prefab is registered under its PrefabLocations key, so loading that key yields
            // the object built here under the Prefabs node.
            Resources.Register(PrefabLocations.toolEditArea, ToolRowPrefab());
            // The drum has its own builder because its dialog adds hex pads and arrows on top of
            // the plain map area.
            Resources.Register(PrefabLocations.widgetPrefabMap[InteractableType.drum], DrumMapPrefab());
            // The second argument is how many label fields, CC inputs and learn buttons
            // MapAreaPrefab builds: three of each here, four for Bff and nine for Eq.
            Resources.Register(PrefabLocations.widgetPrefabMap[InteractableType.fxCube], MapAreaPrefab<WidgetMapArea>("FxMapArea", 3).gameObject);
            Resources.Register(PrefabLocations.widgetPrefabMap[InteractableType.bff], MapAreaPrefab<WidgetBFFMap>("BffMapArea", 4).gameObject);
            Resources.Register(PrefabLocations.widgetPrefabMap[InteractableType.eq], MapAreaPrefab<WidgetEqMap>("EqMapArea", 9).gameObject);

            Text sessionName = Kit.Label("Session Name", page);
            // The same label is handed to the panel below as currentSessionNameDisplayBox, so both
            // objects point at one Text.
            Kit.Set(page.gameObject.AddComponent<CurrentSessionNameDisplayBox>(), ("CurrentSessionNameTextBox", sessionName));
            // This one label is shared: the save button's script and the tools panel both receive
            // it as SaveMessageBox.
            Text message = Kit.Label("Message", page);
            Kit.Button("New", page, tools.OpenNewSessionWindow);
            Kit.Button("Open", page, tools.OpenLoadSessionWindow);
            Kit.Button("Save As", page, tools.OpenSaveAsWindow);
            // Built without a callback so the SessionSaveButton can be added first; its Save is
            // then bound as the click listener.
            Button save = Kit.Button("Save", page);
            SessionSaveButton saveScript = save.gameObject.AddComponent<SessionSaveButton>();
            save.onClick.AddListener(saveScript.Save);
            // The UITab goes on the save button itself and points back at it; the save script also
            // gets the tools panel.
            Kit.Set(saveScript, ("SaveMessageBox", message), ("saveButton", save),
                ("uITab", Kit.Set(save.gameObject.AddComponent<UITab>(), ("thisButton", save))), ("hUBToolsPanel", tools));

            // The cast throws InvalidCastException unless the node's transform is a RectTransform.
            // This node becomes the panel's scrollContent and parents the four group nodes.
            RectTransform content = (RectTransform)Kit.Node("Tool List", page).transform;
            // There is one group node per tool type, handed to the panel below as the drum, fx,
            // bff and eq group parents.
            Transform drums = Kit.Node("Drum Tools", content).transform, fx = Kit.Node("Fx Tools", content).transform;
            Transform bff = Kit.Node("Bff Tools", content).transform, eq = Kit.Node("Eq Tools", content).transform;

            // Starts hidden. Add Tool only shows it, and its four spawn buttons are created under
            // it in the final Kit.Set call.
            GameObject addMenu = Kit.Node("Add Menu", page, false);
            Button add = Kit.Button("Add Tool", page, () => addMenu.SetActive(true));
            Button remove = Kit.Button("Remove Tools", page, tools.ShowDeleteMode);
            Button confirm = Kit.Button("Confirm Remove", page, tools.ConfirmDeletions);
            Button cancel = Kit.Button("Cancel Remove", page, tools.CancelDeleteMode);
            // Confirm and cancel start hidden beside Remove Tools; the panel receives all three,
            // plus the remove text label.
            confirm.gameObject.SetActive(false);
            cancel.gameObject.SetActive(false);

            // Hidden until used. Close only hides it again, and its Content child is stored as
            // contentArea.
            WidgetModalPanel modal = Kit.Add<WidgetModalPanel>("Modal Panel", page, false);
            modal.contentArea = Kit.Node("Content", modal.transform).transform;
            modal.mainMenu = Main;
            Kit.Button("Close", modal.transform, () => modal.gameObject.SetActive(false));

            SessionNewWindow newWindow = SessionWindow<SessionNewWindow>("New Session Window", page);
            InputField newName = Kit.Input("Name", newWindow.transform);
            // The changed text is ignored: every edit reruns the window's own name check.
            newName.onValueChanged.AddListener(_ => newWindow.CheckFileName());
            Kit.Set(newWindow, ("NewName", newName), ("hUBToolsPanel", tools),
                ("createButton", Kit.Button("Create", newWindow.transform, tools.CreateNewSession)));

            SessionOpenWindow openWindow = SessionWindow<SessionOpenWindow>("Open Session Window", page);
            // Load calls the window's own LoadSessionFile, unlike New and Save As, whose action
            // buttons call the panel.
            Kit.Set(openWindow, ("sessionListDropDown", Kit.Add<Dropdown>("Sessions", openWindow.transform)), ("hubToolsPanel", tools),
                ("loadButton", Kit.Button("Load", openWindow.transform, openWindow.LoadSessionFile)));

            SessionSaveAsWindow saveAsWindow = SessionWindow<SessionSaveAsWindow>("Save As Window", page);
            InputField saveAsName = Kit.Input("Name", saveAsWindow.transform);
            saveAsName.onValueChanged.AddListener(_ => saveAsWindow.CheckFileName());
            Kit.Set(saveAsWindow, ("SaveAsName", saveAsName), ("hUBToolsPanel", tools));
            // This button is wired to the panel's SaveAsSession but not stored in the window,
            // unlike the new window's createButton.
            Kit.Button("Save", saveAsWindow.transform, tools.SaveAsSession);

            SessionUnSavedWindow unSavedWindow = SessionWindow<SessionUnSavedWindow>("Unsaved Window", page);
            // Don't Save gets no click listener here. The window also has the message box and
            // Cancel button from SessionWindow.
            Kit.Set(unSavedWindow, ("DontsaveButton", Kit.Button("Don't Save", unSavedWindow.transform)));

            tools.ErrorWarningColor = Color.red;
            tools.successColor = Color.green;
            // The four session windows are passed both one by one and in the sessionWindows array,
            // in the order new, open, save as, unsaved.
            Kit.Set(tools, ("mainMenu", Main), ("panelParent", (RectTransform)page),
                ("drumGroupParent", drums), ("fxGroupParent", fx), ("bffGroupParent", bff), ("eqGroupParent", eq),
                ("modalPanelScript", modal), ("scrollContent", content),
                ("drumAddBtn", Kit.Button("Add Drum", addMenu.transform, tools.SpawnDrumOption)),
                ("fxAddBtn", Kit.Button("Add Fx Cube", addMenu.transform, tools.SpawnCubeOption)),
                ("bffAddBtn", Kit.Button("Add Bff", addMenu.transform, tools.SpawnBffOption)),
                ("eqAddBtn", Kit.Button("Add Eq", addMenu.transform, tools.SpawnEqOption)),
                ("toolAddBtn", add), ("toolRemoveBtn", remove), ("removeText", Kit.Label("Remove Text", page)),
                ("removeOKBtn", confirm), ("removeCancelBtn", cancel),
                ("currentSessionNameDisplayBox", sessionName), ("SaveMessageBox", message),
                ("saveAsWindow", saveAsWindow), ("loadSessionWindow", openWindow), ("newSessionWindow", newWindow),
                ("unSavedWindow", unSavedWindow),
                ("sessionWindows", new SessionWindows[] { newWindow, openWindow, saveAsWindow, unSavedWindow }));
        }

        /// <summary>A hidden session window with its message box and a cancel button.</summary>
        static T SessionWindow<T>(string name, Transform page) where T : SessionWindows
        {
            // Created hidden under the page; the message label and Cancel button become its
            // children.
            T window = Kit.Add<T>(name, page, false);
            Kit.Set(window, ("MessageBox", Kit.Label("Message", window.transform)));
            // Cancel calls the window's own HideWindow, so each window hides itself.
            Kit.Button("Cancel", window.transform, window.HideWindow);
            return window;
        }

        /// <summary>The row of one tool in the list: its name, icon, edit button, VR-only warning and remove overlay.</summary>
        GameObject ToolRowPrefab()
        {
            // Built under the Prefabs node; BuildTools registers it as the toolEditArea prefab.
            GameObject row = Kit.Node("ToggleEditArea", Prefabs.transform);
            WidgetToolEdit edit = row.AddComponent<WidgetToolEdit>();
            Button open = Kit.Button("Edit", row.transform);
            // Every prefab here is wired with AddPersistentListener, while the scene's own buttons
            // in BuildTools use runtime listeners.
            open.onClick.AddPersistentListener(edit.OpenmodalPanel);
            // Starts hidden and parents the Remove button, so the button is inactive whenever the
            // overlay is.
            GameObject overlay = Kit.Node("Remove Overlay", row.transform, false);
            // pencilIcon is the Image on the Edit button itself, not a separate node.
            Kit.Set(edit, ("labelText", Kit.Label("Name", row.transform)), ("openModelButton", open),
                ("PlatformWarningTextDisplay", Kit.Label("VR Only", row.transform, "Connect a VR headset to edit this tool").gameObject),
                ("removeButton", Kit.Button("Remove", overlay.transform)), ("removeOverlay", overlay),
                ("iconLocation", Kit.Add<Image>("Icon", row.transform)), ("pencilIcon", open.GetComponent<Image>()));
            return row;
        }

        /// <summary>A tool's edit dialog: name, one label, CC input and MIDI learn button per CC, MIDI channel, save (the tools list
        /// shows the saved names) and a message box.</summary>
        T MapAreaPrefab<T>(string name, int count) where T : WidgetMapArea
        {
            GameObject root = Kit.Node(name, Prefabs.transform);
            T area = root.AddComponent<T>();
            // Built in this order under one root: the name field; for each index a label, a CC
            // input where the area has one, and a learn button; then channel, save and warning.
            area.nameInput = Kit.Input("Name", root.transform);
            area.labelFields = new InputField[count];
            // The runtime type test gives drum maps an empty CC array. For the drum's count of 8,
            // the loop still builds 8 labels and 8 learn buttons but no CC input; Fx with 3 gets 3
            // of each.
            area.ccInputs = area is WidgetDrumMap ? new InputField[0] : new InputField[count];
            for (int i = 0; i < count; i++)
            {
                area.labelFields[i] = Kit.Input("Label " + (i + 1), root.transform);
                if (i < area.ccInputs.Length)
                    area.ccInputs[i] = WireCC(area, Kit.Input("CC " + (i + 1), root.transform));
                // i is passed as an argument, so each button's lambda keeps its own copy. A lambda
                // capturing the loop variable directly would share it, and with count 3 every
                // button would call MapMidi(3).
                WireLearn(area, Kit.Button("Learn " + (i + 1), root.transform), i);
            }
            area.midiChannelInput = Kit.Input("Midi Channel", root.transform);
            WireChannel(area, area.midiChannelInput);
            Button save = Kit.Button("Save", root.transform);
            // Added in this order: the area updates its texts before the tools panel refreshes its
            // list names.
            save.onClick.AddPersistentListener(area.UpdateTexts);
            save.onClick.AddPersistentListener(ToolsPanel.UpdateToolListNames);
            Kit.Set(area, ("WarningText", Kit.Label("Warning", root.transform)));
            return area;
        }

        /// <summary>
        /// The lambda captures this call's area and field, so each CC field hands itself to
        /// AttemptToSaveCC when editing ends; the field is returned so the caller can store it in
        /// one step.
        /// </summary>
        static InputField WireCC(WidgetMapArea area, InputField cc)
        {
            cc.onEndEdit.AddPersistentListener(() => area.AttemptToSaveCC(cc));
            return cc;
        }

        /// <summary>
        /// Fires on end of edit, not on each keystroke, and passes the channel field to the area.
        /// </summary>
        static void WireChannel(WidgetMapArea area, InputField channel) =>
            channel.onEndEdit.AddPersistentListener(() => area.ChangeChannelForIndividualTool(channel));

        static void WireLearn(WidgetMapArea area, Button learn, int noteIndex) =>
            learn.onClick.AddPersistentListener(() => area.MapMidi(noteIndex));

        /// <summary>The drum's dialog: the map area with eight hex pads and the note/octave arrows.</summary>
        GameObject DrumMapPrefab()
        {
            // A count of 8 matches the eight pads below; as a drum map it gets labels and learn
            // buttons but no CC inputs.
            WidgetDrumMap drum = MapAreaPrefab<WidgetDrumMap>("DrumMapArea", 8);
            Transform root = drum.transform;
            var pads = new WidgetDrumpadHex[8];
            for (int i = 0; i < pads.Length; i++)
            {
                Button button = Kit.Button("Pad " + (i + 1), root);
                // Each pad is a button carrying a WidgetDrumpadHex that toggles its selection,
                // with back references to the drum map, its button, a note label and a ring image.
                pads[i] = button.gameObject.AddComponent<WidgetDrumpadHex>();
                button.onClick.AddPersistentListener(pads[i].ToggleSelection);
                pads[i].btn = button;
                Kit.Set(pads[i], ("drumMap", drum), ("labelText", Kit.Label("Note", button.transform)),
                    ("ring", Kit.Add<Image>("Ring", button.transform)));
            }
            // The arrows array keeps this order: octave up, octave down, note up, note down, each
            // bound to the matching drum method.
            var arrows = new[] { Arrow(root, "Octave Up", drum.OctaveUp), Arrow(root, "Octave Down", drum.OctaveDown),
                Arrow(root, "Note Up", drum.NoteUp), Arrow(root, "Note Down", drum.NoteDown) };
            Kit.Button("Reset", root).onClick.AddPersistentListener(drum.ResetDrumPadMidi);
            Kit.Set(drum, ("hexPads", pads), ("arrows", arrows));
            return drum.gameObject;
        }

        /// <summary>
        /// Creates the button, binds its click to the given drum method and returns the
        /// WidgetDrumpadArrow added to it; none of that component's fields are set here.
        /// </summary>
        static WidgetDrumpadArrow Arrow(Transform root, string name, UnityEngine.Events.UnityAction onClick)
        {
            Button button = Kit.Button(name, root);
            button.onClick.AddPersistentListener(onClick);
            return button.gameObject.AddComponent<WidgetDrumpadArrow>();
        }
    }
}
