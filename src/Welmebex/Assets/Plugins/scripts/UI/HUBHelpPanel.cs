/*
 * A UIPanel that loads a button prefab from Resources in Start and can build link buttons that
 * open a URL with Application.OpenURL. CreateButton places the button at manualLinksParent's pose
 * and then reparents it with worldPositionStays false, so parentPos decides where it ends up.
 */
using UnityEngine;
using TMPro;

namespace LanleVik.UI
{
    public class HUBHelpPanel : UIPanel
    {
        public HUBMain mainMenu;
        public Transform manualLinksParent;//place for look up for menual link buttons
        public Transform helpLinksParent;//place for look upk help line link buttons
        GameObject buttonPrefab;
        void Start()
        {
            buttonPrefab = (Resources.Load(PrefabLocations.button) as GameObject);

        }
        public override void OnEnable()
        {
            base.OnEnable();
        }
        void CreateButton(string label, string url, Transform parentPos)
        {
            GameObject thisButton = Instantiate(buttonPrefab, manualLinksParent.position, manualLinksParent.rotation);
            // The lambda captures url, so each button opens its own address.
            thisButton.GetComponentInParent<UnityEngine.UI.Button>().onClick.AddListener(() => { GoToPage(url); });
            thisButton.GetComponentInChildren<TextMeshProUGUI>().text = label;
            thisButton.transform.SetParent(parentPos, false);
        }
        public void GoToPage(string url)
        {
            Application.OpenURL(url);
        }
    }
}
