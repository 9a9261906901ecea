/*
 * Turns DebugLogger debug mode on while this panel is enabled and off again when it is disabled.
 */
using LanleVik;
using UnityEngine;

namespace LanleVik.UI
{
	public class HubDebugUIPanel : MonoBehaviour
	{
		private void OnEnable()
		{
			LanleVik.Utilities.DebugLogger.Instance.ToggleDebugMode(true);
		}

		private void OnDisable()
		{
			LanleVik.Utilities.DebugLogger.Instance.ToggleDebugMode(false);
		}
	}
}
