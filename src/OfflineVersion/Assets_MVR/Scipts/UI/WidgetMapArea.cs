using UnityEngine;
using UnityEngine.UI;
using LanleVik.Profiles;
using LanleVik.Utilities;

namespace LanleVik.UI
{
    /// <summary>
    /// Edits one tool's SettingsInfo (name, labels, CC values and MIDI channel) and writes changes
    /// to the session data.
    /// </summary>
    public class WidgetMapArea : MonoBehaviour
    {
        public HUBMain hubMain;

        // Set up all the inputs
        // If input is an Inputfield, set it's text in code
        // setting it's text in Unity might cause it to trigger the OnValueChanged even without user input

        public InputField nameInput;
        public InputField[] labelFields;
        public InputField[] ccInputs;
        public InputField midiChannelInput;

        [SerializeField]
        Text WarningText; // message box for alerting user of something

        SettingsInfo _info;

        public virtual SettingsInfo midiInfo{
            get{
                return _info;
            }
            set{
              _info = value;
            }
        }

        public virtual void Init(){
            // Does nothing until midiInfo is set.
            if(midiInfo == null){
                return;
            }

            if(midiInfo.labels != null && midiInfo.labels.Length != 0)
            {
                // labels must hold at least as many entries as there are label fields.
                for (int i = 0; i < labelFields.Length; i++)
                {
                    labelFields[i].text = midiInfo.labels[i].ToString();
                }
            }
            for(int i = 0; i < midiInfo.notes.Length; i++)
            {
                if (i <= ccInputs.Length - 1) // since channel 10 has 9 inputs the array loop needs to avoid key 4,5,6 as thosewie doesnt have ccs
                {
                    // The note enum is shown as its integer value.
                    ccInputs[i].text = ((int)midiInfo.notes[i]).ToString();
                }
            }
            if(nameInput != null) // not all map areas need to input names
            {
                nameInput.text = midiInfo.name;
            }
           

            // Stored channels are 0 to 15 and shown as 1 to 16; stored 9 shows as 10.
            midiChannelInput.text = (midiInfo.midiChannel + 1).ToString(); // take one away when updating UI Channel values
        }

        //callled when the user presses any of the save buttons
        public void UpdateTexts()
        {
            // Name fields are optional, but labels must hold at least as many entries as there are
            // label fields.
            if(nameInput != null)
                midiInfo.name = nameInput.text;
            // Loop for labels:
            for (int i = 0; i < labelFields.Length; i++)
            {
                midiInfo.labels[i] = labelFields[i].text;
            }
            Save();
            DisplayResult(DefaultSettings.IndicatorPositiveColor, "Changes saved");
        }

        /// <summary>
        /// Accepts 2 to 16 only. Empty, non-numeric, out-of-range and 1 each get their own message.
        /// </summary>
        private bool CheckInput(string userInputString)
        {
            if (userInputString.Length < 1)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Input cant be empty");
                return false ;
            }
            int userInput;
            if (!int.TryParse(userInputString, out userInput))
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Input must be a number");
                return false;
            }
            if (userInput > 16)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Input must be 16 or lower");
                return false;
            }
            if (userInput < 1)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Input must be 1 or higher");
                return false;
            }
            if(userInput == 1)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Midi channel 1 is reserve for drums");
                return false;
            }

            return true;
        }

        public void ChangeChannelForIndividualTool(InputField inputField)
        {
            // After this check the clamp below never changes the value; "5" becomes channel 4.
            if (!CheckInput(inputField.text)) return;

            //get's 1-16 from 16 slot UI,but need to change it to 0-15 for actual midi channels
            int newChannel = Mathf.Clamp(int.Parse(inputField.text) - 1, 0, 15);
            
            // checks to see if other tools are already using this channel
            int duplicates = GameFileManager.CheckMidiChannelDuplicate(newChannel, midiInfo.type, midiInfo.toolIndex);
            
            // Duplicates only warn; the channel is still changed.
            midiInfo.midiChannel = newChannel;

            //do save midi channel in the game files

            GameFileManager.sessionData.UpdateMidiChannelPerTool(midiInfo.type, midiInfo.toolIndex,  newChannel);
            if(duplicates > 0)
            {
                DisplayResult(DefaultSettings.IndicatorNeturalColor, "Midi Channel update succesful, but be aware the same midi channel is also being used by "
                    + duplicates + " other tool(s), this may cause unwanted behavior");
                return;
            }
            DisplayResult(DefaultSettings.IndicatorPositiveColor, "Midi Channel update succesful");
           
        }

        //called when a ccInput looses focus, checks for duplicate cc values that have the same midi channel, and warns the user, but doesnt prevent the save
        public void AttemptToSaveCC(InputField inputField)
        {
            // Accepts 0 to 127 inclusive.
            if (inputField.text.Length < 1)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Input cant be empty");
                return;
            }
            int newCC;
            if (!int.TryParse(inputField.text, out newCC))
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Input must be a number");
                return;
            }
            if (newCC > 127)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Input must be less than 127");
                return;
            }
            if(newCC < 0)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Input must be greater than 0");
                return;
            }
            // Duplicates are counted against the tool's current channel.
            int duplicates = GameFileManager.CheckMidiCCDuplicate(midiInfo.midiChannel, newCC);

            // if ccs are unique then pass validation
            UpdateCC(inputField, newCC, duplicates);
        }

        void DisplayResult(Color color, string Text)
        {
            if (WarningText == null)
            {
                // The missing box is logged only in debug builds.
                if(Debug.isDebugBuild)
                Debug.LogError("Missing warning text");
                return;
            }
            WarningText.color = color;
            WarningText.text = Text;
        }

        public void hideWarning()
        {
            // Cleared by writing empty text.
            DisplayResult(DefaultSettings.IndicatorNegativeColor,"");
        }

        void UpdateCC(InputField inputField, int value, int duplicateCount)
        {
            // The field is matched by reference; one not in ccInputs saves nothing and reports
            // failure.
            for (int i = 0; i < ccInputs.Length; i++)
            {
                // if inputField arg is the same as the indexed ccInput field, then update CC with new value
                if (ccInputs[i] == inputField)
                {
                    // Re-parses the field text that AttemptToSaveCC already checked.
                    midiInfo.notes[i] = (NoteOctavesEnum)int.Parse(ccInputs[i].text);

                    Save();

                    if (duplicateCount > 0)
                    {
                        DisplayResult(DefaultSettings.IndicatorNeturalColor, "CC value saved successfully, but be aware the same midi channel and note is also assigned to "
                        + duplicateCount + " other tools");
                        return;
                    }
                    DisplayResult(DefaultSettings.IndicatorPositiveColor,"CC value saved successfully!");
                    
                    return;
                }
            }
            DisplayResult(DefaultSettings.IndicatorNegativeColor, "CC value save failed unexpectedly!");
        }

        /// <summary>
        /// Writes midiInfo to the session, then raises the interactable list event so listeners see
        /// the change.
        /// </summary>
        public virtual void Save()
        {
            GameFileManager.sessionData.UpdateInteractableInfo(midiInfo);

            HubInbound_S.Instance.InvokeGetInteractableListEvt();
        }

        public void MapMidi(int noteIndex){

            // Cleared first so a warning from an earlier call does not linger.
            DisplayResult(DefaultSettings.IndicatorNegativeColor, ""); // clears warning message
            // A device id of -1 shows the port warning; MapMidiMessage is called either way.
            if (hubMain.hubDawProfileMananger.selectedMidiOutDeviceId == -1)
            {
                DisplayResult(DefaultSettings.IndicatorNegativeColor, "Midi ports are not set correctly in settings");
            }
            // noteIndex must index into midiInfo.notes.
            hubMain.hubDawProfileMananger.MapMidiMessage(midiInfo.midiCommandType, midiInfo.midiChannel, midiInfo.notes[noteIndex]);
        }
    }

}
