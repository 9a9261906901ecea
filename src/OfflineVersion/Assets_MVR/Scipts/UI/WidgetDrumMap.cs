using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LanleVik.Profiles;

namespace LanleVik.UI
{
    public class WidgetDrumMap : WidgetMapArea{
        [SerializeField]
        WidgetDrumpadHex[] hexPads;
        [SerializeField]
        WidgetDrumpadArrow[] arrows;
        //array of all notes
        public System.Array notesList;
        //current drumpad selected by the user
        WidgetDrumpadHex selectedPad;
        WidgetDrumpadHex lastPad;
        //id of selected
        int selectedId;
        int noteMax;

        bool updatingSelected = false;
        bool settingSelected = false;

        bool canWait = false;

        public override void Init(){
            base.Init();
            notesList = System.Enum.GetValues(typeof(NoteOctavesEnum));
            for(int i = 0; i < hexPads.Length; i++){
                hexPads[i].note = System.Array.IndexOf(notesList, midiInfo.notes[i]);
            }
            noteMax = notesList.Length-1;
            canWait = true;
        }

        public void ResetDrumPadMidi() {
            midiInfo = new MidiDrumInfo(midiInfo.toolIndex);
            Init();
            Save();
        }

        public void PadSelected(WidgetDrumpadHex hexP){
            selectedPad = hexP;
            selectedId = System.Array.IndexOf(hexPads, selectedPad);
            settingSelected = true;
        }

        public void ClearSelection(){
            selectedPad = null;
        }

        public void ClearAll(){
            for(int i = 0; i < hexPads.Length; i++){
                hexPads[i].OnDeselect();
            }
        }

        
        public void OctaveUp(){
            if(null != selectedPad){
                int val = selectedPad.note+12;
                SetNote(selectedPad, val, selectedId);
                selectedPad.btn.Select();
                updatingSelected = true;
            }else{
                //no pad is selected, so are going to apply the change to all
                UpdateAllNotes(12);
            }
            Save();
        }

        public void OctaveDown(){
             if(null != selectedPad){
                int val = selectedPad.note-12;
                SetNote(selectedPad, val, selectedId);
                selectedPad.btn.Select();
                updatingSelected = true;
            }else{
                //no pad is selected, so are going to apply the change to all
                UpdateAllNotes(-12);
            }
             Save();
        }

        public void NoteUp(){
            if(null != selectedPad){
                int val = selectedPad.note+1;
                SetNote(selectedPad, val, selectedId);
                selectedPad.btn.Select();
                updatingSelected = true;
            }else{
                //no pad is selected, so are going to apply the change to all
                UpdateAllNotes(1);
            }
            Save();
        }

        public void NoteDown(){
             if(null != selectedPad){
                int val = selectedPad.note-1;
                SetNote(selectedPad, val, selectedId);
                selectedPad.btn.Select();
                updatingSelected = true;
            }else{
                //no pad is selected, so are going to apply the change to all
                UpdateAllNotes(-1);
            }
            Save();
        }

        void UpdateAllNotes(int amount){
            for(int i = 0; i < hexPads.Length; i++){
                int val = hexPads[i].note + amount;
                SetNote(hexPads[i], val, i);
            }
        }

        //sets notes and looped back to the beginning if it's either too high or low
        void SetNote(WidgetDrumpadHex panel, int newVal, int midiId){
            //wrap around the max-min notes so you can't go below lowest or higher than highest number
            if(newVal < 0){
                newVal = noteMax + 1 + newVal;
            }
            if(newVal > noteMax){
                newVal -= noteMax + 1;
            }

            panel.note = newVal;
            //need to make change here into value of enum, 
            midiInfo.notes[midiId] = (NoteOctavesEnum)notesList.GetValue(newVal);
        }

        public void TryDeselect(){
            settingSelected = false;
            if(!updatingSelected){
                if(canWait){
                    //delay till next physics frame to see if new selected was set from other panel
                    StartCoroutine(WaitforValueChange());
                }
                canWait = false;
            }
        }

        IEnumerator WaitforValueChange(){
            for(int i = 0; i < 15; i++){
                yield return new WaitForFixedUpdate();
                if(updatingSelected){
                    break;
                }
            }

            if(!updatingSelected && !settingSelected){
                if(selectedPad){
                    selectedPad.OnDeselect();  
                }
            }
            canWait = true;
            updatingSelected = false;
        }
    }
}
