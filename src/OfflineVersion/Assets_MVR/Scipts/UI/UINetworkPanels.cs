/*
 * Adds nothing to UIPanel; it only gives network panels their own component type.
 */
using UnityEngine;
using UnityEngine.UI;
namespace LanleVik.UI
{
	public class UINetworkPanels : UIPanel
	{}
}
