/*
 * A UIPanel subclass that adds no members to its base class.
 */
using UnityEngine;

namespace LanleVik.UI
{
    public class HUBMidiPanel : UIPanel
    {
    }
}
