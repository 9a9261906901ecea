/*
 * Keeps the quick-save button in step with session state through GameFileManager's static events.
 * A modification enables the button and its UITab, while a save or load disables them.
 * Subscriptions made in Start are removed in OnDestroy, so the static events stop calling this
 * object once it is destroyed. Save writes over the current session and reports success or failure
 * in the message box.
 */
using UnityEngine;
namespace LanleVik.UI
{
    public class SessionSaveButton : MonoBehaviour
    {
        [SerializeField]
        UnityEngine.UI.Text SaveMessageBox;

        [SerializeField]
        UnityEngine.UI.Button saveButton;

        [SerializeField]
        UITab uITab;

        [SerializeField]
        HUBToolsPanel hUBToolsPanel;

        // Start is called before the first frame update
        void Start()
        {
            GameFileManager.OnSessionModifiedEvt += EnabelSaveButton;
            GameFileManager.OnSessionSavedEvt += OnSessionSave;
            GameFileManager.OnSessionLoadEvt += OnSessionLoad;
            DisableSaveButton();
        }

        private void OnDestroy()
        {
            GameFileManager.OnSessionModifiedEvt -= EnabelSaveButton;
            GameFileManager.OnSessionSavedEvt -= OnSessionSave;
            GameFileManager.OnSessionLoadEvt -= OnSessionLoad;
        }
        void OnSessionSave(string newName)
        {
            DisableSaveButton();
        }

        void OnSessionLoad(string newName)
        {
            SaveMessageBox.text = "";
            DisableSaveButton();
        }

        void DisableSaveButton()
        {
            saveButton.interactable = false;
            uITab.enabled = false;
        }

        void EnabelSaveButton()
        {
            // The default session is treated as read-only, so modifying it leaves the button
            // disabled.
            if (GameFileManager.IsCurrentSessionDefaultSession())
            {
                return; // deafult profile is read-olny
            }
            SaveMessageBox.text = "";
            saveButton.interactable = true;
            uITab.enabled = true;
        }

        
        public void Save()
        {
            // On success, the message names the saved file and the persistent data folder it was
            // written to.
            if (GameFileManager.SaveOverCurrentSession())
            {
                SaveMessageBox.color = hUBToolsPanel.successColor;
                SaveMessageBox.text = "Save successful. The file " +  GameFileManager.GetCurrentSessionName(true) + " can be found at " + Application.persistentDataPath;
                return;
            }
            SaveMessageBox.color = hUBToolsPanel.ErrorWarningColor;
            SaveMessageBox.text = "Save Failed";
        }

       
    }
}
