/*
 * Receives OSC messages from the DAW side, decodes each one's arguments and forwards the values to
 * abltnMngr.hubDawProfileManager.dawController. oscIn hands every message to ParseOSCIn, which
 * passes it to RouteActions. RouteActions looks up the address in MethodDictionary and calls the
 * matching handler. Start registers that callback and builds the table. OnEnable and OnDisable
 * attach and detach the hub-device event that sets isVRConsoleActive, and OnDisable also closes
 * the port. isVRConsoleActive is the one piece of shared state: it decides whether every known
 * address is dispatched or only transport and ping.
 */
using LanleVik.Profiles;
using LanleVik.Utilities;
using ForieroEngine.MIDIUnified.SysEx;
using HostControl = ForieroEngine.MIDIUnified.SysEx.HostControl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace LanleVik.Network
{
    public class AbletonOSCReceiver : LanlevikNetworkBase
    {
        /// <summary>
        /// Supplies every OSC address used as a table key and holds the controller that receives
        /// each decoded value, so it must be assigned before Start builds the table.
        /// </summary>
        [SerializeField] AbletonManager abltnMngr;
        private const int defaultPort = 9001;
        /// <summary>
        /// Gate read by RouteActions. While false, only play, stop, record and ping are dispatched.
        /// OnVRToolsBeingToggled changes it when the console tool is toggled on the hub device.
        /// </summary>
        [SerializeField] private bool isVRConsoleActive=false; 
        public OscIn oscIn; //in out comes messages
        /// <summary>
        /// Address-to-handler table, built once in AddMethodToDictionary and read for every
        /// incoming message.
        /// </summary>
        private Dictionary<string, Action<OscMessage>> MethodDictionary;

        /// <summary>
        /// RouteActions reads MethodDictionary, so the table has to be built here at start-up
        /// alongside the catch-all callback.
        /// </summary>
        private void Start()
        {
            MapOSCin();
            AddMethodToDictionary();
        }

        void OnEnable()
        {
            SubscribeToHubEvents(); //Subscribing to the static events fired from hub device 
        }

        void OnDisable()
        {
            UnSubscribeFromHubEvents();//UnSubscribing to the static events fired from hub device 
            // OpenPort is public and is not called within this class; disabling the component
            // closes the port either way.
            ClosePort();
        }

        public void OpenPort()
        {
            // Listens on the fixed port 9001; the second argument is passed as an empty string.
            oscIn.Open(defaultPort, "");
        }

        public void ClosePort()
        {
            oscIn.Close();
        }

        void MapOSCin()
        {
            // Every message, whatever its address, is delivered to ParseOSCIn; filtering by
            // address happens later in RouteActions.
            oscIn.MapAnyMessage(ParseOSCIn);
        }

        void AddMethodToDictionary()
        {
            // The collection initializer calls Add for each pair, so if two URL fields on
            // abltnMngr hold the same string this throws ArgumentException and no table is built.
            // Both error addresses lead to Error. Error, Track, Refresh and Beat have empty
            // bodies; their entries make these addresses known, so they are logged rather than
            // rejected at the lookup.
            MethodDictionary = new Dictionary<string, Action<OscMessage>>
            {
                {abltnMngr.undoURL, (OscMessage incomingMessage) => OnUndo(incomingMessage)},
                {abltnMngr.redoURL, (OscMessage incomingMessage) => OnRedo(incomingMessage)},
                {abltnMngr.masterVolumeURL, (OscMessage incomingMessage) => MasterVolChange(incomingMessage)},
                {abltnMngr.volumeURL, (OscMessage incomingMessage) => VolChange(incomingMessage)},
                {abltnMngr.masterPanURL, (OscMessage incomingMessage) => MasterPanChange(incomingMessage)},
                {abltnMngr.panURL, (OscMessage incomingMessage) => PanChange(incomingMessage)},
                {abltnMngr.returnPanURL, (OscMessage incomingMessage) => RetPanChange(incomingMessage)},
                {abltnMngr.muteURL, (OscMessage incomingMessage) => Mute(incomingMessage)},
                {abltnMngr.returnMuteURL, (OscMessage incomingMessage) => RetMute(incomingMessage)},
                {abltnMngr.soloURL, (OscMessage incomingMessage) => Solo(incomingMessage)},
                {abltnMngr.returnSoloURL, (OscMessage incomingMessage) => RetSolo(incomingMessage)},
                {abltnMngr.playURL, (OscMessage incomingMessage) => Play(incomingMessage)},
                {abltnMngr.stopURL, (OscMessage incomingMessage) => Stop(incomingMessage)},
                {abltnMngr.beatURL, (OscMessage incomingMessage) => Beat(incomingMessage)},
                {abltnMngr.armURL, (OscMessage incomingMessage) => Arm(incomingMessage)},
                {abltnMngr.returnVolumeURL, (OscMessage incomingMessage) => RetVolChange(incomingMessage)},
                {abltnMngr.sendURL, (OscMessage incomingMessage) => Send(incomingMessage)},
                {abltnMngr.returnSendURL, (OscMessage incomingMessage) => RetSend(incomingMessage)},
                {abltnMngr.tempoURL, (OscMessage incomingMessage) => Tempo(incomingMessage)},
                {abltnMngr.timeURL, (OscMessage incomingMessage) => Time(incomingMessage)},
                {abltnMngr.stateURL, (OscMessage incomingMessage) => State(incomingMessage)},
                {abltnMngr.tracksURL, (OscMessage incomingMessage) => TrackCount(incomingMessage)},
                {abltnMngr.trackNamesURL, (OscMessage incomingMessage) => TrackName(incomingMessage)},
                {abltnMngr.remixErrorURL, (OscMessage incomingMessage) => Error(incomingMessage)},
                {abltnMngr.remixErrorURL2, (OscMessage incomingMessage) => Error(incomingMessage)},
                {abltnMngr.refreshURL, (OscMessage incomingMessage) => Refresh(incomingMessage)},
                {abltnMngr.trackURL, (OscMessage incomingMessage) => Track(incomingMessage)},
                {abltnMngr.trackMeterURL, (OscMessage incomingMessage) => TrackMeter(incomingMessage)},
                {abltnMngr.masterMeterURL, (OscMessage incomingMessage) => MasterMeter(incomingMessage)},
                {abltnMngr.returnMeterURL, (OscMessage incomingMessage) => ReturnTrackMeter(incomingMessage)},
                {abltnMngr.recordURL, (OscMessage incomingMessage) => Record(incomingMessage)},
                {abltnMngr.pingURL, (OscMessage incomingMessage) => Ping(incomingMessage)},
            };
        }

        private void ParseOSCIn(OscMessage incomingMessage)
        {
            RouteActions(incomingMessage);            
        }

        private void RouteActions(OscMessage incomingMessage)
        {
            // The inbound indicator lights for every address except ping, including addresses
            // missing from the table, because this runs before the lookup.
            if(incomingMessage.address != abltnMngr.pingURL)
            {
                abltnMngr.LightUpInBoundIndicator();
            }            

            // Unknown addresses stop here, so they are neither logged nor dispatched.
            if (!MethodDictionary.ContainsKey(incomingMessage.address))
            {
                return;
            }
            if (DebugLogger.Instance.InDebugMode)
            {
                DebugLogger.Instance.Log(incomingMessage.ToString());
            }
            // With the console inactive, a volume or pan message, for example, is dropped
            // silently. Once the console is active, every known address reaches its handler.
            if(!isVRConsoleActive)
            {
                if(incomingMessage.address == abltnMngr.playURL
                    || incomingMessage.address == abltnMngr.stopURL
                    || incomingMessage.address == abltnMngr.recordURL
                    || incomingMessage.address == abltnMngr.pingURL
                    )
                    {
                        MethodDictionary[incomingMessage.address].Invoke(incomingMessage);                        
                    }
            }
            else
            {
                MethodDictionary[incomingMessage.address].Invoke(incomingMessage);                        
            }
        }

        /// <summary>
        /// Argument 0 is an int flag turned into the record state through the base class's
        /// ConvertIntToBool.
        /// </summary>
        void Record(OscMessage incomingMessage)
        {
            int boolIntValue=GetIntValue(0, incomingMessage);
            abltnMngr.hubDawProfileManager.dawController.OnTransport(HostControl.Transport.Record,ConvertIntToBool(boolIntValue));
        }

        void VolChange(OscMessage incomingMessage)
        {               
            // Argument 0 is the track index and argument 1 the volume float, forwarded without
            // rescaling.
            var trackId=GetIntValue(0, incomingMessage);
            var normalizedVol=GetFloatValue(1, incomingMessage);                       
            abltnMngr.hubDawProfileManager.dawController.OnFaderMoved(trackId,normalizedVol);
        }

        void MasterVolChange(OscMessage incomingMessage)
        {               
            var normalizedVol=GetFloatValue(0, incomingMessage);
            abltnMngr.hubDawProfileManager.dawController.OnMasterVolFaderMoved(normalizedVol);
        }

        void RetVolChange(OscMessage incomingMessage)
        {    
            var trackId=GetIntValue(0, incomingMessage);
            var normalizedVol=GetFloatValue(1, incomingMessage);            
            abltnMngr.hubDawProfileManager.dawController.OnRetVolFaderMoved(trackId,normalizedVol);
        }

        void MasterPanChange(OscMessage incomingMessage)
        {
            // Pan arrives in the range -1..1 and is remapped to 0..1 before forwarding; for
            // example, -0.5 becomes 0.25.
            var pan=GetFloatValue(0, incomingMessage);
            abltnMngr.hubDawProfileManager.dawController.OnMasterPan(ConvertNoramlizedValue(pan));
        }

        void PanChange(OscMessage incomingMessage)
        {
            var trackId = GetIntValue(0, incomingMessage);
            var pan = GetFloatValue(1, incomingMessage);
            abltnMngr.hubDawProfileManager.dawController.OnPan(trackId,ConvertNoramlizedValue(pan));
        }

        void RetPanChange(OscMessage incomingMessage)
        {            
            var trackId = GetIntValue(0, incomingMessage);            
            var pan = GetFloatValue(1, incomingMessage);            
            abltnMngr.hubDawProfileManager.dawController.OnRetPan(trackId,ConvertNoramlizedValue(pan));
        }

        void Mute(OscMessage incomingMessage)
        {
            // Mute, RetMute, Solo, RetSolo and Arm all read a track index at position 0 and an int
            // flag at position 1, converted to bool.
            var trackId=GetIntValue(0,incomingMessage);
            var muteIntValue=GetIntValue(1,incomingMessage);
            bool trackMuted=ConvertIntToBool(muteIntValue);
            abltnMngr.hubDawProfileManager.dawController.OnMute(trackId,trackMuted);
        }

        void RetMute(OscMessage incomingMessage)
        {            
            var trackId=GetIntValue(0,incomingMessage);
            var muteIntValue=GetIntValue(1,incomingMessage);
            bool trackMuted=ConvertIntToBool(muteIntValue);
            abltnMngr.hubDawProfileManager.dawController.OnReturnMuteVolume(trackId,trackMuted);   
        }

        void Solo(OscMessage incomingMessage)
        {
            var trackId=GetIntValue(0,incomingMessage);
            var soloIntValue=GetIntValue(1,incomingMessage);
            bool trackSoloed=ConvertIntToBool(soloIntValue);
            abltnMngr.hubDawProfileManager.dawController.OnSolo(trackId,trackSoloed);
        }

        void RetSolo(OscMessage incomingMessage)
        {            
            var trackId=GetIntValue(0,incomingMessage);
            var soloIntValue=GetIntValue(1,incomingMessage);
            bool trackSoloed=ConvertIntToBool(soloIntValue);
            abltnMngr.hubDawProfileManager.dawController.OnRetSolo(trackId,trackSoloed);   
        }

        void Play(OscMessage incomingMessage)
        {            
            int playIntValue=GetIntValue(0,incomingMessage);
            // Only the value 2 counts as playing: it turns Play on and Stop off. Any other value,
            // such as 0 or 1, turns Stop on and Play off, so both transport states are reported on
            // each message.
            if(playIntValue==2)
            {
                abltnMngr.hubDawProfileManager.dawController.OnTransport(HostControl.Transport.Play,true);
                abltnMngr.hubDawProfileManager.dawController.OnTransport(HostControl.Transport.Stop,false);
            }
            else
            {
                abltnMngr.hubDawProfileManager.dawController.OnTransport(HostControl.Transport.Stop,true);
                abltnMngr.hubDawProfileManager.dawController.OnTransport(HostControl.Transport.Play,false);
            }
        }

        void Stop(OscMessage incomingMessage)
        {         
            // Ignores the message arguments and reports Stop on without touching Play.
            abltnMngr.hubDawProfileManager.dawController.OnTransport(HostControl.Transport.Stop,true);
        }

        void Arm(OscMessage incomingMessage)
        {
            var trackId=GetIntValue(0,incomingMessage);
            var armedIntValue=GetIntValue(1,incomingMessage);
            bool armed=ConvertIntToBool(armedIntValue);
            abltnMngr.hubDawProfileManager.dawController.OnRecordReady(trackId,armed);            
        }

        void Send(OscMessage incomingMessage)
        {
            // Forwards two ints and a float from arguments 0, 1 and 2 in that order; RetSend below
            // does the same for return tracks.
            abltnMngr.hubDawProfileManager.dawController.OnSendFaderMoved(GetIntValue(0, incomingMessage),GetIntValue(1, incomingMessage), GetFloatValue(2, incomingMessage));
        }

        void RetSend(OscMessage incomingMessage)
        {
            abltnMngr.hubDawProfileManager.dawController.OnRetSendFaderMoved(GetIntValue(0, incomingMessage),GetIntValue(1, incomingMessage), GetFloatValue(2, incomingMessage));
        }

        void Tempo(OscMessage incomingMessage)
        {
            OscArgType argType = OscArgType.Null;
            incomingMessage.TryGetArgType(0, out argType);
            // When argument 0 reports its type as Unsupported, no float is read and -1 is sent as
            // a negative marker in place of a tempo.
            if(argType==OscArgType.Unsupported)
            {
                abltnMngr.hubDawProfileManager.dawController.OnTempo(-1f);
                return;
            }

            var tempo=GetFloatValue(0, incomingMessage);
            abltnMngr.hubDawProfileManager.dawController.OnTempo(tempo);
        }

        void Time(OscMessage incomingMessage)
        {            
            var time=GetFloatValue(0, incomingMessage);
            abltnMngr.hubDawProfileManager.dawController.OnTime(time);
        }

        void State(OscMessage incomingMessage)
        {            
            //First value is tempo, second is boolean for overdub or not
            GetFloatValue(0, incomingMessage);
            // The second argument is passed as a raw int, not through ConvertIntToBool.
            abltnMngr.hubDawProfileManager.dawController.OnState(GetFloatValue(0, incomingMessage),GetIntValue(1, incomingMessage));
        }

        void Track(OscMessage incomingMessage)
        {
            //Not required
        }

        void TrackCount(OscMessage incomingMessage)
        {
            abltnMngr.hubDawProfileManager.dawController.OnTrackCount(GetIntValue(0, incomingMessage));                  
        }

        void TrackName(OscMessage incomingMessage)
        {
            abltnMngr.hubDawProfileManager.dawController.OnTrackName(GetIntValue(0, incomingMessage),GetStringValue(1, incomingMessage));            
        }

        void OnUndo(OscMessage incomingMessage)
        {
            abltnMngr.hubDawProfileManager.dawController.OnUndo();
        }

        public void OnRedo(OscMessage incomingMessage)
        {
            abltnMngr.hubDawProfileManager.dawController.OnRedo();
        }
     
        void Ping(OscMessage incomingMessage)
        {
            abltnMngr.hubDawProfileManager.dawController.OnPing();
        }

        void Refresh(OscMessage incomingMessage)
        {
            //No need to handle this 
        }

        void Beat(OscMessage incomingMessage)
        {
            //Not required yet
        }

        void Error(OscMessage incomingMessage)
        {
            //Not required yet
        }

        void TrackMeter(OscMessage incomingMessage)
        {
            // Argument 1 picks the channel through ConvertAudioChannel, and argument 2, a
            // normalized peak, is scaled by ConvertPeakLevel.
            var trackId = GetIntValue(0,incomingMessage);
            var channel = GetIntValue(1,incomingMessage);
            var peakLevel = GetFloatValue(2,incomingMessage);
            abltnMngr.hubDawProfileManager.dawController.OnTrackMeter(trackId,
                ConvertAudioChannel(channel),
                ConvertPeakLevel(peakLevel) 
                );
        }

        void ReturnTrackMeter(OscMessage incomingMessage)
        {
            var trackId = GetIntValue(0,incomingMessage);
            var channel = GetIntValue(1,incomingMessage);
            var peakLevel = GetFloatValue(2,incomingMessage);
            abltnMngr.hubDawProfileManager.dawController.OnReturnTrackMeter(trackId,
                ConvertAudioChannel(channel),
                ConvertPeakLevel(peakLevel) 
                );
        }

        void MasterMeter(OscMessage incomingMessage)
        {
            var channel = GetIntValue(0,incomingMessage);
            var peakLevel = GetFloatValue(1,incomingMessage);
            // Unlike the track and return meters, the master meter receives both the scaled int
            // level and the raw float peak.
            abltnMngr.hubDawProfileManager.dawController.OnMasterMeter(ConvertAudioChannel(channel),
                ConvertPeakLevel(peakLevel),
                peakLevel);
        }

        //Useful helpers
        private HostControl.AudioChannel ConvertAudioChannel(int abletonChannel)
        {
            // Channel 0 is left; any other value maps to right.
            if(abletonChannel==0) return HostControl.AudioChannel.Left;
            return HostControl.AudioChannel.Right;
        }

        private int ConvertPeakLevel(float normalizedValue)
        {
            // Scales to 0..12 and truncates toward zero: 0.5 gives 6, 0.99 gives 11, and only 1.0
            // reaches 12.
            return (int)(normalizedValue*12);
        }

        private int[] TrackToConsoleCombo(int inTrackId)
        {
            int outerInt = Mathf.FloorToInt(inTrackId/8);
            int innerInt = outerInt > 0 ? inTrackId-8 : inTrackId;
            return new int[]{outerInt,innerInt};
        }

        private float ConvertNoramlizedValue(float negativeOneToOne)
        {
            // Mathf.InverseLerp clamps, so -1 gives 0, 0 gives 0.5, 1 gives 1, and inputs beyond
            // ±1 stay at 0 or 1.
            return Mathf.InverseLerp(-1,1,negativeOneToOne);
        }

        #region Communication with VR device on/off switches
        //Objects responsible for subscribing and unsubsribing to static events
        void SubscribeToHubEvents()
        {            
            // Added in OnEnable and removed in OnDisable, so a disabled receiver does not stay
            // attached to the singleton's event. The add and the remove must name the same method
            // for the removal to match.
            HubInbound_S.Instance.OnToolsBeingToggled +=OnVRToolsBeingToggled;
        }

        void UnSubscribeFromHubEvents()
        {
            HubInbound_S.Instance.OnToolsBeingToggled -=OnVRToolsBeingToggled;
        }

        //Methods being hooked to events fired from hub device
        private void OnVRToolsBeingToggled(InteractableType key, bool onOff) 
        {
            // Toggles of other interactable types are ignored; only the console key changes the
            // dispatch gate.
            if(key==InteractableType.console)
            {
                isVRConsoleActive=onOff;
            }            
        }

        #endregion

    }
}
