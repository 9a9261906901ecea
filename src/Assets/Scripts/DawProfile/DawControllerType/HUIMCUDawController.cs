using System;
using System.Collections;
using System.Collections.Generic;
using ForieroEngine.MIDIUnified;
using ForieroEngine.MIDIUnified.SysEx.HostControl;
using UnityEngine;

namespace LanleVik.Profiles
{
    [Serializable]
    public class HUIMCUDawController : DawControllerBase
    {
        [SerializeField]
        protected IHostControl MasterHost;
        public List<HubConsole> hubConsoles = new List<HubConsole>();
        public int successfulConnections;
        [SerializeField]
        private bool isReady;
        [SerializeField]
        private bool userChangingAutomation;
        private Coroutine lastCoroutine;
        private int automationChanges;

        public HUIMCUDawController(HubDawProfileManager hubDawProfileMananger, DAWProfile HUIProfile) : base(hubDawProfileMananger, HUIProfile)
        {

        }


        public override void UpdateConsoleCount(int consoleCount)
        {
            for (int index = 0; index < hubConsoles.Count; index++)
            {
                var consoleIndex = index + 1;
                if (consoleIndex > consoleCount)
                {
                    hubConsoles[index].Disconnect();
                }
            }
        }

        //Called by the sysex handler
        public void OnTransport(Transport transport, SwitchState state)
        {
            OnTransport(transport, convertStateToBool(state));
        }

        public void OnAutoModeAnswer(int consoleIndex, TrackID trackID, AutoMode autoMode)
        {
            //if the user is changing the automation mode, disbale inbound listeneing
            if (userChangingAutomation)
            {
                return;
            }
            OnGetAutoStatus(convertTrackIDtoTrackIndex(trackID, consoleIndex), autoMode);
        }

        public void OnConnected(int consoleIndex, bool isConnected)
        {
            if (isConnected)
            {
                successfulConnections++;
            }
            else
            {
                successfulConnections--;
            }

            hubDawProfileMananger.ToggleIndividualConnectionIndicator(consoleIndex, isConnected);

            if (successfulConnections == 0)
            {
                isReady = false;
            }
            else if (successfulConnections == hubDawProfileMananger.GetConsoleCount())
            {
                isReady = true;
            }
            else if (successfulConnections > 0 && successfulConnections != hubDawProfileMananger.GetConsoleCount())
            {
                isReady = false;
            }

            hubDawProfileMananger.OnHUIConnected(successfulConnections);

        }

        public void OnTrackName(int consoleIndex, TrackID trackID, string trackName)
        {
            if ((int)trackID > 7)
            {
                return;
            }

            int justVolumeText = 0;
            if (hubConsoles[consoleIndex].currentFaderMode != SendMode.Volume)
            {
                justVolumeText = 1;
            }
            OnTrackNameBase(convertTrackIDtoTrackIndex(trackID, consoleIndex), trackName, justVolumeText);
        }

        public void OnSolo(int consoleIndex, TrackID trackID, SwitchState status)
        {
            OnSoloBase(convertTrackIDtoTrackIndex(trackID, consoleIndex), convertStateToBool(status));
        }

        public void OnRecordReady(int consoleIndex, TrackID trackID, SwitchState status)
        {
            OnRecordReadyBase(convertTrackIDtoTrackIndex(trackID, consoleIndex), convertStateToBool(status));
        }

        public void OnMute(int consoleIndex, TrackID trackID, SwitchState status)
        {
            OnMuteBase(convertTrackIDtoTrackIndex(trackID, consoleIndex), convertStateToBool(status));
        }

        public void OnTrackMeter(int consoleIndex, TrackID trackID, AudioChannel leftOrRight, int peakValue)
        {
            OnPeakLevelBase(convertTrackIDtoTrackIndex(trackID, consoleIndex), leftOrRight, peakValue);
        }

        public void OnVPotLEDRing(int consoleIndex, TrackID trackID, bool vpot_center_led, VPOTMode vPOTMode,
            int vpot_position)
        {
            OnVPotLEDRing(convertTrackIDtoTrackIndex(trackID, consoleIndex), vpot_center_led, vPOTMode, vpot_position);
        }

        public void OnFaderMoved(int consoleIndex, TrackID trackID, float normalizedValue)
        {
            OnFaderMovedBase(convertTrackIDtoTrackIndex(trackID, consoleIndex), normalizedValue);
        }

        public override void OnTransport(Transport transport, bool onOff)
        {
            OnTransportBase(transport, onOff);
        }

        public override void GetEverything()
        {
            //return out of this function if we are not connected
            if (!isReady)
            {
                return;
            }

            //to retrieve the names of the first two consoles, manually call channel right and than channel left to get back to the first one
            ChannelMoveRight();
            ChannelMoveLeft();

            GlobalVSelectAllConsole();
            GlobalVSelectAllConsole();
        }

        public override bool IsDawControllerConnected()
        {
            return isReady;
        }

        public override void DisconnectAllHost()
        {
            if (IsDawControllerConnected())
            {
                MasterHost.Stop();
                MasterHost.Stop();
                MasterHost.ReturnToBeginning();
                ChangeAllConsoleToTrackMode();
            }

            foreach (var host in hubConsoles)
            {
                host.Disconnect();
            }
        }

        public override void CreateAndConnectHosts()
        {
            var numOfConsole = hubDawProfileMananger.GetConsoleCount();
            //two serial port name at maximum
            string[] consoleInPortNames = new string[2];
            string[] consoleOutPortNames = new string[2];

            for (int i = 0; i < numOfConsole; i++)
            {
                consoleInPortNames[i] = hubDawProfileMananger.GetInPortName(i);
                consoleOutPortNames[i] = hubDawProfileMananger.GetOutPortName(i);
            }

            CreateAndConnectHosts(numOfConsole, consoleInPortNames, consoleOutPortNames,
                hubDawProfileMananger.midiUnifiedDebugLog);
        }

        private void CreateAndConnectHosts(int hostCount, string[] inPort, string[] outPort, bool debug)
        {
            CreateHosts(hostCount);
            ConnectHostControls(inPort, outPort, debug);
        }

        private void CreateHosts(int hostCount)
        {
            hubConsoles.Clear();
            for (int index = 0; index < hostCount; index++)
            {
                hubConsoles.Add(new HubConsole(this, index));
            }
        }

        protected virtual void ConnectHostControls(string[] inPort, string[] outPort, bool debug)
        {
        }

        protected override void Play()
        {
            MasterHost.Play();
        }

        protected override void Stop()
        {
            MasterHost.Stop();
        }

        protected override void Record()
        {
            MasterHost.Record();
        }

        protected override void FastForward(bool onOff)
        {
            MasterHost.FastForward(onOff);
        }

        protected override void Rewind(bool onOff)
        {
            MasterHost.Rewind(onOff);
        }

        protected override void ReturnToBeginning()
        {
            MasterHost.ReturnToBeginning();
        }

        protected override void ReturnToEnd()
        {
            MasterHost.ReturnToEnd();
        }

        protected override void Undo()
        {
            MasterHost.Undo();
        }

        /// <summary>
        /// This function is used after changing channels, banks: Pro Tools would not switch mode immediately when use this chagne channel on Pro Tools HUI protocol
        /// </summary>
        private void DelayedGetAutoState()
        {
            if (lastCoroutine == null)
            {
                lastCoroutine = hubDawProfileMananger.StartCoroutine(DelayedGetAutoStateCoroutine());
            }
            else
            {
                hubDawProfileMananger.StopCoroutine(lastCoroutine);
                lastCoroutine = hubDawProfileMananger.StartCoroutine(DelayedGetAutoStateCoroutine());
            }
        }

        IEnumerator DelayedGetAutoStateCoroutine()
        {
            yield return new WaitForSeconds(0.35f);
            GetAutoStatus();
        }

        protected override void ChannelMoveLeft()
        {
            MasterHost.ChannelMoveLeft();
            DelayedGetAutoState();
        }

        protected override void ChannelMoveRight()
        {
            MasterHost.ChannelMoveRight();
            DelayedGetAutoState();
        }

        protected override void BankLeft()
        {
            MasterHost.BankLeft();
            DelayedGetAutoState();
        }

        protected override void BankRight()
        {
            MasterHost.BankRight();
            DelayedGetAutoState();
        }

        protected override void GlobalVSelect(int consoleIndex)
        {
            hubConsoles[consoleIndex].iHostControl.GlobalVSelect();
        }

        protected override void GlobalVSelectAllConsole()
        {
            foreach (var host in hubConsoles)
            {
                GlobalVSelect(host.consoleIndex);
            }
        }

        private void ChangeAllConsoleToTrackMode()
        {
            foreach (var host in hubConsoles)
            {
                if (!host.IsCurrentlyInTrackMode())
                {
                    host.currentFaderMode = SendMode.Volume;
                    host.iHostControl.ToggleTrackMode();
                    UpdateCurrentMode(host.consoleIndex, host.currentFaderMode);
                }
            }
        }

        protected override void ChangeConsoleMode(int consoleIndex, int sendModeEnum)
        {
            SendMode chosenMode = (SendMode)sendModeEnum;
            if (consoleIndex == -1)
            {
                //choose all consoles
                foreach (var host in hubConsoles)
                {
                    ChangeConsoleModePerBank(host.consoleIndex, chosenMode);
                }
            }
            else
            {
                ChangeConsoleModePerBank(consoleIndex, chosenMode);
            }
        }

        private void ChangeConsoleModePerBank(int consoleIndex, SendMode chosenMode)
        {
            if (consoleIndex > hubConsoles.Count - 1)
            {
                Debug.LogError("trying to change the Track mode of a console that does not exist");
                return;
            }

            if (chosenMode == SendMode.Track)
            {
                //Enter track mode
                //make sure it is not already in track mode
                if (!hubConsoles[consoleIndex].IsCurrentlyInTrackMode())
                {
                    hubConsoles[consoleIndex].iHostControl.ToggleTrackMode();
                }
            }
            else
            {
                //if it was in track mode, use flip mode to get out of it
                if (hubConsoles[consoleIndex].IsCurrentlyInTrackMode())
                {
                    hubConsoles[consoleIndex].iHostControl.ToggleSendMode();
                }

                hubConsoles[consoleIndex].iHostControl.SelectSendMode(chosenMode);
            }

            UpdateCurrentMode(consoleIndex, chosenMode);
        }

        public override void GetCurrentFaderMode()
        {
            foreach (var host in hubConsoles)
            {
                UpdateCurrentModeBase(host.consoleIndex, (int)host.currentFaderMode);
            }
        }

        protected override void UpdateCurrentMode(int consoleIndex, SendMode currentMode)
        {
            hubConsoles[consoleIndex].currentFaderMode = currentMode;
            UpdateCurrentModeBase(consoleIndex, (int)currentMode);
        }

        protected override void FlipSendMode(int consoleIndex)
        {
            hubConsoles[consoleIndex].iHostControl.ToggleTrackMode();
            UpdateCurrentMode(consoleIndex, SendMode.Volume);
        }

        protected override void FlipSendModeAllConsole()
        {
            foreach (var host in hubConsoles)
            {
                FlipSendMode(host.consoleIndex);
            }
        }

        protected override void Mute(int consoleIndex, int trackId, int onOff)
        {
            hubConsoles[consoleIndex].iHostControl.MuteTrack((TrackID)trackId);
        }

        protected override void TrackRecordReady(int consoleIndex, int trackId, int onOff)
        {
            hubConsoles[consoleIndex].iHostControl.RecordReadyTrack((TrackID)trackId);
        }

        protected override void TrackSolo(int consoleIndex, int trackId, int onOff)
        {
            hubConsoles[consoleIndex].iHostControl.SoloTrack((TrackID)trackId);
        }

        protected override void FaderTouch(int consoleIndex, int trackId)
        {
            hubConsoles[consoleIndex].iHostControl.FaderPressed((TrackID)trackId);
        }

        protected override void FaderRelease(int consoleIndex, int trackId)
        {
            hubConsoles[consoleIndex].iHostControl.FaderReleased((TrackID)trackId);
        }

        protected override void FaderMove(int consoleIndex, int trackId, float normalizedValue)
        {
            hubConsoles[consoleIndex].iHostControl.MoveFader((TrackID)trackId, normalizedValue);
        }

        protected override void SelectTrack(int consoleIndex, int trackId)
        {
            if ((int)hubConsoles[consoleIndex].currentlySelectedTrack != trackId)
            {
                //select track called when we first select a track, when we click on the knob, or use the bank select
                hubConsoles[consoleIndex].iHostControl.SelectTrack((TrackID)trackId);
                hubConsoles[consoleIndex].currentlySelectedTrack = (TrackID)trackId;
            }
        }

        protected override void PanIncremental(int consoleIndex, int trackId, int direction, int tick)
        {
            hubConsoles[consoleIndex].iHostControl.MoveVPot((TrackID)trackId, (VPOTDirection)direction, tick);
        }

        protected override void ChangeAutomationMode(int consoleIndex, int trackId, int autoMode)
        {
            //first select track to make sure pro tools is at the correct channel
            SelectTrack(consoleIndex, trackId);
            hubDawProfileMananger.StartCoroutine(DelayedChangeAutomaotion(consoleIndex, trackId, (AutoMode)autoMode));
            hubDawProfileMananger.StartCoroutine(DisableAutoMationInboundListening());
        }

        IEnumerator DelayedChangeAutomaotion(int consoleIndex, int trackId, AutoMode autoMode)
        {
            //(proTools only response when doing something a little bit different than a select track :) weird)
            yield return new WaitForSeconds(0.1f);

            hubConsoles[consoleIndex].iHostControl.ChangeAutomationPerTrack((TrackID)trackId, autoMode);
        }

        protected override void ToggleTrim(int consoleIndex, int trackId)
        {
            //first select track to make sure pro tools is at the correct channel
            SelectTrack(consoleIndex, trackId);
            hubDawProfileMananger.StartCoroutine(DelayedChangeAutomaotion(consoleIndex, trackId, AutoMode.Trim));
            hubDawProfileMananger.StartCoroutine(DisableAutoMationInboundListening());
        }

        IEnumerator DisableAutoMationInboundListening()
        {
            int change = ++automationChanges;
            userChangingAutomation = true;

            yield return new WaitForSeconds(0.5f);

            if (change == automationChanges)
                userChangingAutomation = false;

        }

        protected override void GetAutoStatus()
        {
            foreach (var host in hubConsoles)
            {
                host.iHostControl.GetAutoState();
            }
        }

        private int convertTrackIDtoTrackIndex(TrackID trackID, int consoleIndex)
        {
            return consoleIndex * 8 + (int)trackID;
        }

        protected bool convertStateToBool(SwitchState state)
        {
            if (state == SwitchState.Off)
            {
                return false;
            }

            return true;
        }
    }
}
