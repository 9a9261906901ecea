/*
 * Lists saved sessions for loading. Each time the window is enabled, it scans the app's persistent
 * data folder for .crs files other than CRTS.crs and fills the dropdown with their names minus the
 * extension. The load button is enabled only when at least one file is found. LoadSessionFile then
 * passes the chosen name to HUBToolsPanel, which does the actual loading.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.UI
{
    public class SessionOpenWindow : SessionWindows
    {
        [SerializeField]
        Dropdown sessionListDropDown;

        [SerializeField]
        HUBToolsPanel hubToolsPanel;

        [SerializeField]
        Button loadButton;

        List<string> SavedSessionFiles = new List<string>();
        private void OnEnable()
        {
            DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
            var fileInfo = info.GetFiles();
            // The cached names and the dropdown options are both emptied first, so re-enabling the
            // window rebuilds the list instead of appending duplicates.
            SavedSessionFiles.Clear();
            sessionListDropDown.options.Clear(); // clear the list
            foreach (FileInfo file in fileInfo)
            {
                // The comparisons are exact and case-sensitive, so CRTS.crs never appears as a
                // loadable session and a file ending in .CRS is skipped.
                if (file.Extension == ".crs" && file.Name != "CRTS.crs")
                {
                    string fileName = Path.GetFileNameWithoutExtension(file.Name);
                    SavedSessionFiles.Add(fileName);
                }
            }
            sessionListDropDown.AddOptions(SavedSessionFiles); // add as batch

            if (sessionListDropDown.options.Count < 1)
            {
                loadButton.interactable = false;
                DisplayMessage("No session save file found.", hubToolsPanel.ErrorWarningColor);
                return;
            }
            ClearMessageBox();
            loadButton.interactable = true;
           
        }

        public void LoadSessionFile()
        {
            if (sessionListDropDown.options.Count < 1)
            {
                hubToolsPanel.DisplayMessageToGeneralMessageBox("Cant load an empty session", hubToolsPanel.ErrorWarningColor);
                return;
            }
            // The dropdown value is an index into options, and the option text is the bare file
            // name, e.g. "Mix1" for Mix1.crs.
            string selection = sessionListDropDown.options[sessionListDropDown.value].text;
            hubToolsPanel.LoadSessionFile(selection);

        }
    }
}
