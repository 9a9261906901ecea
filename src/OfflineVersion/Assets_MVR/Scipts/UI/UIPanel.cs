using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

namespace LanleVik.UI
{
	/// <summary>
	/// Screen
	/// </summary>
	public class UIPanel : MonoBehaviour
	{
		public GameObject[] subPanels; // sets of UI elements to be switch between like if there's two different menu
		public UITab panelTabButton;
		private Color idleColor, selectColor;

        private bool isTabReady; // for some reason tab button starts selected which causes panel to call set selected when its not ready,
        // because of that we need to wait for the panel to be fully initiated

        [SerializeField]
		RectTransform panelParent; // to rebuild layout for screens ()

        public virtual void OnEnable()
        {
            // Selection on enable waits for TabReady, which the tab calls from its Start.
            if (panelTabButton != null && isTabReady)
            {
                panelTabButton.setSelected();
            }
            
        }

        public void TabReady()
        {
            isTabReady = true; // so it doesn't set selected before tab is fully initialized
            // Makes up for an OnEnable that ran before the tab was ready, if the panel is already
            // active.
            if (!panelTabButton.isSelected && gameObject.activeSelf)
            { 
                panelTabButton.setSelected();
            }
            
        }

        private void OnDisable()
        {
            if (panelTabButton != null)
            {
                // Deselecting on disable makes the tab highlight follow the panel's visibility.
                panelTabButton.setDeselected();
            }
        }



        public void RefreshPanel()
		{
			// StartCoroutine needs this object to be active.
			StartCoroutine(WaitToRebuild());
		}
		
		IEnumerator WaitToRebuild() 
		{
			//for some reason you have to wait till the next frame to rebuild
			yield return new WaitForFixedUpdate();
			LayoutRebuilder.ForceRebuildLayoutImmediate(panelParent);
		}
		
		public void DisplayPanel(int tabNumber)
		{
			// only 1 tab should be visible at a time, so we disabled all other window
			//if array size same or greater than tabNumber index
			if (subPanels.Length >= tabNumber  + 1){
				EnabledDesiredUIElement(tabNumber);
				DisableEverythingElse(tabNumber);
			}else{
				Debug.LogError("the UI element you want does not exist in array, did you forget to set it in " +this.gameObject.name) ;
			}
		}
		
		void DisableEverythingElse(int tabNumber)
		{
			for (int i = 0; i < subPanels.Length; i++)
			{
				if(i != tabNumber)
					subPanels[i].gameObject.SetActive(false);
			}
		}
		
		void EnabledDesiredUIElement(int tabNumber)
		{
			subPanels[tabNumber].gameObject.SetActive(true);
		}
	}
}
