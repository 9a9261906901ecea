/*
 * Caches the Button on its own GameObject in Awake so other code can turn its interactability off
 * and on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.UI
{
	public class WidgetDrumpadArrow : MonoBehaviour {
        public DrumpadArrowType type;
        Button btn;
        void Awake(){
            btn = GetComponent<Button>();
        }

        public void DisableButton(){
            btn.interactable = false;
        }

        public void EnableButton(){
            btn.interactable = true;
        }
    }
}
