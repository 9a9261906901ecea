/*
 * Opens the url set in the inspector through Application.OpenURL when GoToURL is called.
 */
using UnityEngine;

namespace LanleVik.UI
{
    public class OpenURL : MonoBehaviour
    {
        [SerializeField]
        string url;


        public void GoToURL()
        {
            Application.OpenURL(url);
        }
    }
}
