/*
 * In Awake, hands three text boxes to the DebugLogger singleton as its inbound, outbound and other
 * log consoles, and forwards debug toggle changes to that logger.
 */
using UnityEngine;
using LanleVik.Utilities;
using UnityEngine.UI;
namespace LanleVik.UI
{
    public class VRdebugUIPanel : MonoBehaviour
    {
        [SerializeField]
        Text InConsole;
        [SerializeField]
        Text OutConsole;
        [SerializeField]
        Text OtherConsole;

        private void Awake()
        {
            DebugLogger.Instance.InBoundConsole = InConsole;
            DebugLogger.Instance.OutBoundConsole = OutConsole;
            DebugLogger.Instance.OtherLogConsole = OtherConsole;
        }

        public void ToggleDebugMode(Toggle toggle)
        {
            DebugLogger.Instance.ToggleDebugeMode(toggle);
        }

    }
}
