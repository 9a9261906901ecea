/*
 * Shows the current session's name in a UI text. Start subscribes to the static load, save and
 * modify events of GameFileManager, and OnDestroy unsubscribes from them. The first modification
 * after a load or save appends one asterisk, and the next load or save replaces the whole text
 * with the new name.
 */
using UnityEngine;
using UnityEngine.UI;


namespace LanleVik.UI
{
    public class CurrentSessionNameDisplayBox : MonoBehaviour
    {
        [SerializeField]
        Text CurrentSessionNameTextBox;

        /// <summary>
        /// Set once the asterisk has been appended, so later modifications add no second one;
        /// cleared whenever a load or save rewrites the name.
        /// </summary>
        bool alreadyAddedAsterisk;

        void Start()
        {
            GameFileManager.OnSessionLoadEvt += OnSessionLoad;
            GameFileManager.OnSessionSavedEvt += OnSessionSaved;
            GameFileManager.OnSessionModifiedEvt += OnSessionModified;

            CurrentSessionNameTextBox.text = "New Session";
        }

        void OnDestroy()
        {
            GameFileManager.OnSessionLoadEvt -= OnSessionLoad;
            GameFileManager.OnSessionSavedEvt -= OnSessionSaved;
            GameFileManager.OnSessionModifiedEvt -= OnSessionModified;
        }

        void OnSessionLoad(string newName)
        {
            CurrentSessionNameTextBox.text = newName;
            alreadyAddedAsterisk = false;
        }

        void OnSessionSaved(string newName)
        {
            CurrentSessionNameTextBox.text = newName;
            alreadyAddedAsterisk = false;
        }

        void OnSessionModified()
        {
            if (alreadyAddedAsterisk) return;
            CurrentSessionNameTextBox.text += "*";
            alreadyAddedAsterisk = true;
        }
    }
}
