/*
 * Deactivates its own GameObject in Start whenever Debug.isDebugBuild is false, so it shows only
 * in development builds.
 */
using UnityEngine;

namespace LanleVik.UI
{
    public class HideMeIfNotDebug : MonoBehaviour
    {
        [SerializeField]
        private float DebugKeyPressTimer;
        void Start()
        {
            if (!Debug.isDebugBuild)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
