/*
 * Handles the window where a new session name is typed. The field is emptied each time the window
 * is enabled, and NewSessionName returns the raw text. CheckFileName warns when GameFileManager
 * reports an existing file with that name and otherwise clears the message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LanleVik.UI
{
    public class SessionNewWindow : SessionWindows
    {
        [SerializeField]
        InputField NewName;
        [SerializeField]
        Button createButton;

        [SerializeField]
        HUBToolsPanel hUBToolsPanel;


        void OnEnable()
        {
            NewName.text = "";
        }

        public string NewSessionName()
        {
            return NewName.text;
        }

        public void CheckFileName()
        {
            if (GameFileManager.AreThereDuplicateNames(NewSessionName()))
            {
                DisplayMessage("There is already a file with that name, using this name will overwrite that file", hUBToolsPanel.ErrorWarningColor);
            }
            else
            {
                ClearMessageBox();
            }
        }

    }
}
