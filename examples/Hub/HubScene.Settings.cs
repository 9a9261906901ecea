// The hub's scene, settings: the outbound filters.
using System.Collections.Generic;
using LanleVik;
using LanleVik.Network;
using LanleVik.UI;
using LanleVik.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        void WireOutbound(Transform panel)
        {
            Toggle consoleMeterFilter = Kit.Add<Toggle>("Filter Console Meter Duplicate", panel);
            Toggle pluginMeterFilter = Kit.Add<Toggle>("Filter Plugin Meter Duplicate", panel);
            Slider faderResolution = Kit.Add<Slider>("Daw Fader Resolution", panel);
            Slider pluginResolution = Kit.Add<Slider>("Plugin XYZ Resolution", panel);
            consoleMeterFilter.onValueChanged.AddListener(_ => Outbound.ToggleDawMeterDuplicateFilter(consoleMeterFilter));
            pluginMeterFilter.onValueChanged.AddListener(_ => Outbound.ToggledPluginMeterDuplicateFilter(pluginMeterFilter));
            faderResolution.onValueChanged.AddListener(_ => Outbound.AdjustDawFaderResolution(faderResolution));
            pluginResolution.onValueChanged.AddListener(_ => Outbound.AdjustPluginXYZResolution(pluginResolution));
            Kit.Set(Outbound,
                ("FilterConsoleMeterDuplicateToggle", consoleMeterFilter),
                ("FilterPluginMeterDuplicateToggle", pluginMeterFilter),
                ("dawFaderResolutionSlider", faderResolution),
                ("pluginXYZResolutionSlider", pluginResolution),
                ("dawFaderResolutionValueDisplay", Kit.Add<TextMeshProUGUI>("Daw Fader Resolution Value", panel)),
                ("pluginXYZResolutionValueDisplay", Kit.Add<TextMeshProUGUI>("Plugin XYZ Resolution Value", panel)));
        }
    }
}
