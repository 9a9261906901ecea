using UnityEngine;
using UnityEngine.UI;
using LanleVik.Profiles;

namespace LanleVik.UI
{
	public class WidgetDrumpadHex : MonoBehaviour {
        public Button btn;

        [SerializeField]
        WidgetDrumMap drumMap;
        


        [SerializeField]
        Text labelText;
        [SerializeField]
        Image ring;


        [SerializeField]
        int nte;
        /// <summary>
        /// Setting note refreshes the label; changing nte directly does not.
        /// </summary>
        public int note{
            get{
                return nte;
            }
            set{
                nte = value;
                UpdateDisplay();
            }
        }
        
        bool selected = false;

        public void ToggleSelection(){
            if(selected){
                OnDeselect();
            }else{
                OnSelect();
            }
        }

        void OnSelect(){
            // Everything is cleared first so only this pad ends up selected.
            drumMap.ClearAll();
            selected = true;
            ring.color = btn.colors.pressedColor;
            drumMap.PadSelected(this);    
        }

        public void OnDeselect(){
            selected = false;
            ring.color = btn.colors.normalColor;
            drumMap.ClearSelection();
        }

        public void UpdateDisplay(){
            //notes enum is in the format of xsy or xny, where s = #, n = -, x = note, and y = octave 
            //ex Cn2= C-2, and in a second part we swap out the ss and ns for the actual characters
                string s = drumMap.notesList.GetValue(nte).ToString();
                // Every n and s in the name is replaced, so Cs3 becomes C#3.
                s = s.Replace("n", "-");
                s = s.Replace("s", "#");
                labelText.text = s;
        }

        //the map delays the deselect so the next pad is selected before deselecting this one
        public void CheckToDeselect(){
            drumMap.TryDeselect();
        }
    }
}
