// The hub's scene, the debug consoles.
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
        void WireDebugLogger(Transform panel)
        {
            Kit.Set(Logger,
                ("InBoundConsole", Kit.Label("Inbound Console", panel)),
                ("OutBoundConsole", Kit.Label("Outbound Console", panel)),
                ("OtherLogConsole", Kit.Label("Other Console", panel)));
        }
    }
}
