// The hub's scene, the DAW audio plug-in bridge and its page.
using UnityEngine;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        public Toggle ClosePluginPorts, IgnorePluginMetering, IgnorePluginFFT;

        /// <summary>
        /// Puts the plug-in manager's port fields, indicators and consoles on the Plugin page, puts
        /// its OSC components on a Plugin Ports node under the manager, and then adds the page's
        /// three toggles.
        /// </summary>
        void WirePluginManager(Transform panel)
        {
            // The OSC senders and receivers sit under the manager rather than the page, so showing
            // or hiding the page does not activate or deactivate them.
            Transform ports = Kit.Node("Plugin Ports", PluginManager.transform).transform;
            Kit.Set(PluginManager,
                ("pluginIndicator", Kit.Add<Image>("Plugin Indicator", panel)),
                ("pluginOutIP", Kit.Input("Plugin Out IP", panel)),
                ("pluginOutPort", Kit.Input("Plugin Out Port", panel)),
                ("pluginInPort", Kit.Input("Plugin In Port", panel)),
                ("waveformInPort", Kit.Input("Waveform In Port", panel)),
                ("fftInPort", Kit.Input("FFT In Port", panel)),
                ("pluginChannelOSCOut", Kit.Add<OscOut>("Plugin Channel Out", ports)),
                ("pluginMasterOSCOut", Kit.Add<OscOut>("Plugin Master Out", ports)),
                ("pluginOSCIn", Kit.Add<OscIn>("Plugin In", ports)),
                ("waveformOSCIN", Kit.Add<OscIn>("Waveform In", ports)),
                ("fftOscIn", Kit.Add<OscIn>("FFT In", ports)),
                ("outConsole", Kit.Label("Plugin Out Console", panel)),
                ("outIndicator", Kit.Add<Image>("Plugin Out Indicator", panel)),
                ("inConsole", Kit.Label("Plugin In Console", panel)),
                ("inIndicator", Kit.Add<Image>("Plugin In Indicator", panel)),
                ("waveFormConsole", Kit.Label("Waveform Console", panel)),
                ("waveFormIndicator", Kit.Add<Image>("Waveform Indicator", panel)),
                ("fftConsole", Kit.Label("FFT Console", panel)),
                ("fftIndicator", Kit.Add<Image>("FFT Indicator", panel)));

            // The page's toggles, each handing itself to the manager as the editor's event arguments do.
            ClosePluginPorts = Kit.Add<Toggle>("Close Plugin Ports", panel);
            IgnorePluginMetering = Kit.Add<Toggle>("Ignore Plugin Metering", panel);
            IgnorePluginFFT = Kit.Add<Toggle>("Ignore Plugin FFT", panel);
            // Ignore FFT starts on without raising onValueChanged, and before its listener exists,
            // so the manager's ToggleIgnoreFFT is not called at build time.
            IgnorePluginFFT.SetIsOnWithoutNotify(true);
            // Each listener ignores the new bool and passes the toggle itself to the manager.
            ClosePluginPorts.onValueChanged.AddListener(_ => PluginManager.TogglePort(ClosePluginPorts));
            IgnorePluginMetering.onValueChanged.AddListener(_ => PluginManager.ToggleIgnoreMetering(IgnorePluginMetering));
            IgnorePluginFFT.onValueChanged.AddListener(_ => PluginManager.ToggleIgnoreFFT(IgnorePluginFFT));
        }
    }
}
