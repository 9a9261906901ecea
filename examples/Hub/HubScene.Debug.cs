// The hub's scene: the debug page with its consoles, the usage counters, and the version and data-path displays.
using LanleVik.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        public AllCustomEvents UsageCounters;

        void WireDebugLogger(Transform panel)
        {
            Kit.Set(Logger,
                ("InBoundConsole", Kit.Label("Inbound Console", panel)),
                ("OutBoundConsole", Kit.Label("Outbound Console", panel)),
                ("OtherLogConsole", Kit.Label("Other Console", panel)));
        }

        partial void BuildDebug()
        {
            // The debug page turns the logger's debug mode on while it is shown, and has its own toggle for it.
            Transform page = Panel("Debug");
            page.gameObject.SetActive(false);
            page.gameObject.AddComponent<UIPanel>();
            page.gameObject.AddComponent<HubDebugUIPanel>();
            VRdebugUIPanel consoles = page.gameObject.AddComponent<VRdebugUIPanel>();
            Kit.Set(consoles, ("InConsole", Logger.InBoundConsole), ("OutConsole", Logger.OutBoundConsole), ("OtherConsole", Logger.OtherLogConsole));
            Toggle debugMode = Kit.Add<Toggle>("Debug Mode", page);
            debugMode.onValueChanged.AddListener(_ => consoles.ToggleDebugMode(debugMode));
            Kit.Label("Debug Only", page, "Development build").gameObject.AddComponent<HideMeIfNotDebug>();

            // The usage counters the window's events report to.
            UsageCounters = Kit.Add<AllCustomEvents>("Analytics", Managers.transform);
            Main.startedHub.AddListener(UsageCounters.startedHubMethod);
            DawProfiles.SelectedProToolsEvent.AddListener(UsageCounters.pressedProToolsDAWButtonMethod);
            DawProfiles.SelectedAbletonEvent.AddListener(UsageCounters.pressedAbletonDAWButtonMethod);
            DawProfiles.SelectedMidiToolsEvent.AddListener(UsageCounters.pressedMidiToolsDAWButtonMethod);
            DawProfiles.AttemptedProToolsConnectEvent.AddListener(UsageCounters.attemptedProToolsDAWConnectionMethod);

            Kit.Add<TextMeshProUGUI>("Version", Main.transform).gameObject.AddComponent<VersionDisplayer>();
            Main.gameObject.AddComponent<ShowPersistentDataPath>();
        }
    }
}
