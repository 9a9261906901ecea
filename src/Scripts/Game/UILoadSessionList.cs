/*
 * A MonoBehaviour whose only member is an empty constructor.
 */
using UnityEngine;

using LanleVik.Profiles;
using LanleVik.Player;

namespace LanleVik
{
	public class UILoadSessionList : MonoBehaviour
	{
		public UILoadSessionList()
		{
			
		}
	}
}
