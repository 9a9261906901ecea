/*
 * Shows the settings editor for one widget. Each Init empties contentArea, loads the prefab mapped
 * to the widget's type from Resources, and places an instance under contentArea. It then hands
 * that instance the hub menu and the settings before calling its Init.
 */
using UnityEngine;

namespace LanleVik.UI
{
    public class WidgetModalPanel : MonoBehaviour
    {
        public Transform contentArea;
        public HUBMain mainMenu;
        public WidgetMapArea objScript;
        GameObject widgetObj;
        LanleVik.Profiles.InteractableType type;

        public void Init(LanleVik.Profiles.SettingsInfo midiInfo)
        {
            ClearSettings();
            type = midiInfo.type;

            var obj = UnityEngine.Resources.Load(PrefabLocations.widgetPrefabMap[type]) as GameObject;
            widgetObj = Instantiate(obj, contentArea.position, contentArea.rotation);
            // Passing false keeps the prefab's local values, and the anchored position of zero
            // then puts the widget on its anchor point.
            widgetObj.transform.SetParent(contentArea, false);
            widgetObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 0f, 0f);
            objScript = widgetObj.GetComponent<WidgetMapArea>();

            UpdateSettings(midiInfo);
        }


        private void UpdateSettings(LanleVik.Profiles.SettingsInfo midiInfo)
        {
            // Assigned before objScript.Init so that Init can read them.
            objScript.hubMain = mainMenu;
            objScript.midiInfo = midiInfo;
            objScript.Init();
        }

        void ClearSettings()
        {
            widgetObj = null;
            foreach (Transform child in contentArea)
            {
                // Destroy takes effect at the end of the frame, so the old children remain under
                // contentArea while the new widget is added.
                Destroy(child.gameObject);
            }
        }
    }
}
