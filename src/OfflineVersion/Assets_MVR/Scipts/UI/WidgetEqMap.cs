/*
 * Uses WidgetMapArea unchanged, adding no members of its own.
 */
using UnityEngine;
using LanleVik.Profiles;

namespace LanleVik.UI
{
    public class WidgetEqMap : WidgetMapArea
    {}
}
