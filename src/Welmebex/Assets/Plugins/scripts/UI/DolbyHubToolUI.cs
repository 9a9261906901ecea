/*
 * Activates the assigned Dolby model panel object when OpenModel is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.UI
{
	public class DolbyHubToolUI : MonoBehaviour
	{
		public GameObject dolbyModelPanel;

		public void OpenModel()
		{
			dolbyModelPanel.SetActive(true);
		}
	}
}
