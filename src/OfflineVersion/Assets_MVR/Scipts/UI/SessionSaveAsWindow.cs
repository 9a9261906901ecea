/*
 * Backs the save-as dialog. Enabling it empties the name field, and NewSessionName returns
 * whatever is typed. CheckFileName asks GameFileManager whether that name already exists, showing
 * an overwrite warning if so and clearing the message otherwise.
 */
using UnityEngine;
using UnityEngine.UI;


namespace LanleVik.UI
{
    public class SessionSaveAsWindow : SessionWindows
    {
        
        [SerializeField]
        InputField SaveAsName;

        [SerializeField]
        HUBToolsPanel hUBToolsPanel;

        private void OnEnable()
        {
            SaveAsName.text = "";
        }

        public string NewSessionName()
        {
            return SaveAsName.text;
        }

        public void CheckFileName()
        {
            if (GameFileManager.AreThereDuplicateNames(NewSessionName()))
            {
                // warning Text
                
                DisplayMessage("There is already a file with that name, using this name will overwrite that file", hUBToolsPanel.ErrorWarningColor);
                return;
            }
            ClearMessageBox();
        }
    }
}
