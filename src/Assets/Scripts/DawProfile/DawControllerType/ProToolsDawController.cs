using System;
using ForieroEngine.MIDIUnified;
using ForieroEngine.MIDIUnified.SysEx.HostControl;
using UnityEngine;

namespace LanleVik.Profiles
{
    /// <summary>
    /// class created to facilitate the manipulation of data when walking out of MIDIUNIFIED and to unity - might be use as template for other daws
    /// works as a middle point, this inherits from it's parent and the communication with it should be mostly from the parent point of view: this class will probably only have
    /// basic setups - it might create or destroy host for example
    /// </summary>
    [Serializable]
    public class ProtoolDawController : HUIMCUDawController
    {


        public ProtoolDawController(HubDawProfileManager hubDawProfileMananger) : base(hubDawProfileMananger, DAWProfile.PROTOOLS_HUI)
        {
            
        }

        protected override void ConnectHostControls(string[] inPort, string[] outPort, bool debug)
        {
            for (var x = 0; x < hubConsoles.Count; x++)
            {
                hubConsoles[x].CreateHostControl(inPort[x], outPort[x], HUIHostControl.DAW.HUI_PROTOOLS, debug);
                hubConsoles[x].Connect();
                if (x == 0)
                {
                    MasterHost = hubConsoles[x].iHostControl;
                }
            }

        }
    }
}
