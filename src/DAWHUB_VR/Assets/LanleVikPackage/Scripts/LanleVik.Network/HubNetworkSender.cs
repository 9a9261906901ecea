/*
 * Turns events raised by the HubOutbound_S singleton into outgoing network messages, leaving the
 * transport itself to a subclass. The subclass implements socket and port management and every
 * abstract handler. SubscribeAllEvent binds each handler to its event, and UnSubscribeAllEvents
 * removes the same set. Enabling attaches them, disabling detaches them, and quitting the
 * application closes the port. HubOutbound_S.Instance is the shared state: the singleton's events
 * hold delegates pointing at this object for as long as it is subscribed.
 * DisplayOutgoingMessagesForDebug lets subclasses echo what they send into the outbound debug log.
 */
using LanleVik.Utilities;
using UnityEngine;


namespace LanleVik.Network
{
    /// <summary>
    /// Abstract sender component: it owns no transport code, so each concrete subclass decides how
    /// every event payload is encoded and delivered.
    /// </summary>
    public abstract class HubNetworkSender : LanlevikNetworkBase
    {
        /// <summary>
        /// Serialized reference for subclasses to use; nothing in this class reads it.
        /// </summary>
        [SerializeField] protected HubNetworkSwitcher networkSwitcher;

        /// <summary>
        /// Tears down the socket for one client device, found by its IP address alone, so the
        /// subclass must keep its sockets keyed by address.
        /// </summary>
        public abstract void DestroyClientDeviceSocket(string ip);

        /// <summary>
        /// Registers a new remote device at the given port and IP, separately from OpenPort, so the
        /// subclass defines how the two steps relate.
        /// </summary>
        public abstract void CreateNewDevice(int port, string ip);

        /// <summary>
        /// Opens the subclass's port for the given endpoint; ClosePort below takes no endpoint and
        /// so closes whatever this opened.
        /// </summary>
        public abstract void OpenPort(int port, string ip);

        /// <summary>
        /// Called from OnApplicationQuit, so it must work even if no port was ever opened.
        /// </summary>
        public abstract void ClosePort();

        /// <summary>
        /// Per-plugin handlers, each keyed by the plugin's uid string; FFT magnitude and phase
        /// arrive as already-serialized strings and are passed through as text.
        /// </summary>
        protected abstract void OnPluginFFTmag(string uid, string fftmag);
        protected abstract void OnPluginFFTphase(string uid, string fftphase);
        /// <summary>
        /// Compressor controls: switches arrive as bool, continuous parameters as float, and mode
        /// selectors (type, arch) as int enum values whose meaning the subclass must map.
        /// </summary>
        protected abstract void OnPluginCompressorOn(string uid, bool onOff);
        protected abstract void OnPluginCompressorThreshold(string uid, float normalizedValue);
        protected abstract void OnPluginCompressorRatio(string uid, float normalizedValue);
        protected abstract void OnPluginCompressorKnee(string uid, float normalizedValue);
        protected abstract void OnPluginCompressorAttack(string uid, float normalizedValue);
        protected abstract void OnPluginCompressorRelease(string uid, float normalizedValue);
        protected abstract void OnPluginCompressorMix(string uid, float normalizedValue);
        protected abstract void OnPluginCompressorMakeUp(string uid, float normalizedValue);
        protected abstract void OnPluginCompressorMojo(string uid, bool onOff);
        protected abstract void OnPluginCompressorCrush(string uid, bool onOff); 
        protected abstract void OnPluginCompressorType(string uid, int typeEnum);
        protected abstract void OnPluginCompressorArch(string uid, int archEnum);
        protected abstract void OnPluginCompressorLink(string uid, bool onOff);
        /// <summary>
        /// Gain reduction and full status come as strings, so any parsing or re-encoding happens in
        /// the subclass.
        /// </summary>
        protected abstract void OnPluginCompressorGainRed(string uid, string leftRight);
        protected abstract void OnPluginCompressorStatus(string uid, string seralizedStatus);
        protected abstract void OnPluginCompressorAutoMakeUp(string uid, bool onOff);
        /// <summary>
        /// EQ handlers take an eqIndex picking one band within the plugin identified by uid;
        /// EqStatus instead carries the whole state as one JSON string.
        /// </summary>
        protected abstract void OnPluginEqStatus(string uid, string jsonString);
        protected abstract void OnPluginEqOn(string uid, bool onOff);
        protected abstract void OnPluginEqBandOn(string uid, int eqIndex, bool onOff);
        protected abstract void OnPluginEqFreq(string uid, int eqIndex, float normalizedValue);
        protected abstract void OnPluginEqQ(string uid, int eqIndex, float normalizedValue);
        protected abstract void OnPluginEqGain(string uid, int eqIndex, float normalizedValue);
        protected abstract void OnPluginEqSlope(string uid, int eqIndex, float normalizedValue);
        protected abstract void OnPluginEqShape(string uid, int eqIndex, int shapeEnum);
        /// <summary>
        /// Carries only the uid, so the message is just an identifier with no payload.
        /// </summary>
        protected abstract void OnPluginPingEvt(string uid);
        protected abstract void OnPluginProximity(string uid, float normalizedValue);
        /// <summary>
        /// Colour is a single int named as packed ARGB.
        /// </summary>
        protected abstract void OnPluginColor(string uid, int ARGB);
        /// <summary>
        /// Time code and bars/beats carry no uid, so they are not tied to a single plugin instance.
        /// </summary>
        protected abstract void OnPluginTimeCode(int hours, int minute, int second);
        protected abstract void OnPluginBarsBeats(int measure, int beat, int sixteenth);
        protected abstract void OnPluginDetail(string uid, string trackName, int channelCount);
        protected abstract void OnPluginList(string seralizedList);
        protected abstract void OnPluginVolumeChange(string uid, float normalizedValue);
        protected abstract void OnPluginMute(string uid, bool onOff);
        protected abstract void OnPluginSolo(string uid, bool onOff);
        protected abstract void OnPluginPan(string uid, float normalizedValue);
        protected abstract void OnPluginPanWidth(string uid, float normalizedValue);
        /// <summary>
        /// Four meter values per call: left and right before processing, then left and right after.
        /// </summary>
        protected abstract void OnPluginMetering(string uid, float leftValuePre, float rightValuePre, float leftValuePost, float rightValuePost);
        protected abstract void OnPluginFFT(string uid, string valueString);

        //Transport
        protected abstract void OnTransport(int transport, bool onOff);

        // ABLETON
        protected abstract void OnAutoModeFlash(int trackIndex, int autoMode, bool onOff);

        /// <summary>
        /// Bound to OnAutoModeEvt, not to an event whose name matches the method.
        /// </summary>
        protected abstract void OnGetAutoStatus(int trackIndex, int autoMode);

        protected abstract void OnTrackName(int trackIndex, string trackName, int displayPosition);

        protected abstract void OnSolo(int trackIndex, bool onOff);

        /// <summary>
        /// Bound to OnMuteEvt, so it handles track mute in spite of the volume in its name.
        /// </summary>
        protected abstract void OnMuteVolume(int trackIndex, bool onOff);

        protected abstract void OnRecordReady(int trackIndex, bool onOff);

        /// <summary>
        /// leftOrRight picks the channel as an int, and peakValue is an integer level, not a
        /// normalized float.
        /// </summary>
        protected abstract void OnPeakLevel(int trackIndex, int leftOrRight, int peakValue);

        /// <summary>
        /// Carries a V-Pot ring state: the centre LED flag, a mode number and a position.
        /// </summary>
        protected abstract void OnVPotLEDRing(int trackIndex, bool vpot_center_led, int vPOTMode, int vpot_position);

        protected abstract void OnFaderMoved(int trackIndex, float normalizedValue);

        /// <summary>
        /// Keyed by console index, not track index.
        /// </summary>
        protected abstract void OnCurrentModeUpdate(int consoleIndex, int currentSendMode);

        /// <summary>
        /// Bound to OnAbletonMasterMeteringEvt; it passes both an integer peak level and a float
        /// value for one audio channel.
        /// </summary>
        protected abstract void OnMasterMeter(int audioChannel, int peakLevel, float normalizedValue);
        protected abstract void OnUndo();

        protected abstract void OnRedo();

        /// <summary>
        /// Master fader and master pan take no track index; OnPan below is the per-track form,
        /// bound to OnNormalizedPanEvt.
        /// </summary>
        protected abstract void OnMasterVolFaderMoved(float normalizedValue);

        protected abstract void OnMasterPan(float normalizedValue);

        protected abstract void OnPan(int trackIndex, float normalizedValue);

        protected abstract void OnTempo(float tempo);

        protected abstract void OnTime(float time);

        /// <summary>
        /// Tempo and overdub state arrive together in one call.
        /// </summary>
        protected abstract void OnState(float tempoVal, int overdubVal);

        protected abstract void OnSendGet(string allsendStatus);

        // SMC
        protected abstract void OnFlipMode(bool isFliped);

        /// <summary>
        /// Takes no arguments; it is run when OnDawRequestHeadSetTypeEvt fires.
        /// </summary>
        protected abstract void RequestHeadsetType();

        /// <summary>
        /// Reports the DAW profile as an int together with the number of consoles.
        /// </summary>
        protected abstract void OnDawType(int dAWProfile, int consoleCount);

        /// <summary>
        /// Interactable spawn keys and transforms are already serialized to strings before they
        /// reach the sender.
        /// </summary>
        protected abstract void SendInteractableSpawnList(string seralizedKeys);

        protected abstract void SendInteractablePositionAndRotation(string seralizedData);

        /// <summary>
        /// The ping carries both ends of the link (local and target IP and port), a forceConnect
        /// flag and the device's type and name, so the subclass has everything it needs to address
        /// it.
        /// </summary>
        protected abstract void DoAPing(string version, string localIp, int localPort, string targetIp, int targetPort, bool forceConnect, int deviceType, string deviceName);

        // MIDI
        protected abstract void SendMidiMessage(int type, int toolIndex, int noteIndex, float normalizedValue);

        // Dolby

        protected abstract void OnDolbyMidiMessage(string uid, int index, float normalizedValue);

        /// <summary>
        /// Dolby sphere list and sphere detail mirror the plugin list/detail pair: a serialized uid
        /// list, then a name for one uid.
        /// </summary>
        protected abstract void DolbySendSphereList(string seralizedUid);

        protected abstract void DolbySendSphereDetail(string uid, string trackName);

        /// <summary>
        /// Subscription is tied to the enabled state so that a disabled sender no longer receives
        /// events or sends traffic.
        /// </summary>
        void OnEnable()
        {
            SubscribeAllEvent();
        }

        /// <summary>
        /// Must mirror OnEnable: without it, the singleton keeps delegates to this object and calls
        /// them after it is disabled or destroyed. Each enable then adds another copy, so every
        /// message would be sent twice.
        /// </summary>
        void OnDisable()
        {
            UnSubscribeAllEvents();
        }

        /// <summary>
        /// Closing here releases the port when the application shuts down, separately from the
        /// enable and disable cycle.
        /// </summary>
        void OnApplicationQuit()
        {
            ClosePort();
        }

        /// <summary>
        /// Every += here needs a matching -= in UnSubscribeAllEvents. Any handler added here
        /// without one stays attached to the singleton after the sender is disabled.
        /// </summary>
        void SubscribeAllEvent()
        {
            // Reads HubOutbound_S.Instance on each line, so the singleton must exist before this
            // component is enabled.
            HubOutbound_S.Instance.OnDawRequestHeadSetTypeEvt += RequestHeadsetType;
            HubOutbound_S.Instance.OnDawProfileEvt += OnDawType;
            HubOutbound_S.Instance.OnDawSendInteractableSpawnListEvt += SendInteractableSpawnList;
            HubOutbound_S.Instance.OnDawSendInteractableTransformEvt += SendInteractablePositionAndRotation;
            HubOutbound_S.Instance.DoAPingEvt += DoAPing;

            //Midi Messages
            HubOutbound_S.Instance.OnMidiMessageEvt += SendMidiMessage;
            // DAW-side mixer state (metering, faders, pan, tempo, transport, track strips) is
            // wired from here down to the plugin block.
            HubOutbound_S.Instance.OnAbletonMasterMeteringEvt += OnMasterMeter;
            HubOutbound_S.Instance.OnAbletonMasterVolumeFaderMoveEvt += OnMasterVolFaderMoved;
            HubOutbound_S.Instance.OnMasterPanEvt += OnMasterPan;
            HubOutbound_S.Instance.OnNormalizedPanEvt += OnPan;

            HubOutbound_S.Instance.OnTempoEvt += OnTempo;
            HubOutbound_S.Instance.OnTimeEvt += OnTime;
            HubOutbound_S.Instance.OnStateEvt += OnState;

            HubOutbound_S.Instance.OnFlipModeEvt += OnFlipMode;

            HubOutbound_S.Instance.OnUndoEvt += OnUndo;
            HubOutbound_S.Instance.OnRedoEvt += OnRedo;
            HubOutbound_S.Instance.OnAutoModeEvt += OnGetAutoStatus;
            HubOutbound_S.Instance.OnTransportEvt += OnTransport;
            HubOutbound_S.Instance.OnTrackNameEvt += OnTrackName;
            HubOutbound_S.Instance.OnSoloEvt += OnSolo;
            HubOutbound_S.Instance.OnMuteEvt += OnMuteVolume;
            HubOutbound_S.Instance.OnRecordReadyEvt += OnRecordReady;
            HubOutbound_S.Instance.OnPeakLevelEvt += OnPeakLevel;
            HubOutbound_S.Instance.OnVpotLEDRingEvt += OnVPotLEDRing;
            HubOutbound_S.Instance.OnFaderMovedEvt += OnFaderMoved;

            HubOutbound_S.Instance.OnCurrentModeUpdateEvt += OnCurrentModeUpdate;
            HubOutbound_S.Instance.OnAutoModeFlashEvt += OnAutoModeFlash;
            // Plugin-instance events: each handler receives the uid that identifies the plugin,
            // plus the Dolby sphere messages.
            HubOutbound_S.Instance.OnPluginVolumeEvt += OnPluginVolumeChange;
            HubOutbound_S.Instance.OnPluginPanEvt += OnPluginPan;
            HubOutbound_S.Instance.OnPluginProximityEvt += OnPluginProximity;
            HubOutbound_S.Instance.OnPluginPanWidthEvt += OnPluginPanWidth;
            HubOutbound_S.Instance.OnPluginSoloEvt += OnPluginSolo;
            HubOutbound_S.Instance.OnPluginMuteEvt += OnPluginMute;
            HubOutbound_S.Instance.OnPluginDetailsEvt += OnPluginDetail;
            HubOutbound_S.Instance.OnGetPluginListEvt += OnPluginList;
            HubOutbound_S.Instance.OnPluginMeterEvt += OnPluginMetering;
            HubOutbound_S.Instance.OnPluginFFTEvt += OnPluginFFT;
            HubOutbound_S.Instance.OnPluginTimeCodeEvt += OnPluginTimeCode;
            HubOutbound_S.Instance.OnPluginBarsBeatsEvt += OnPluginBarsBeats;
            HubOutbound_S.Instance.OnPluginColorEvt += OnPluginColor;
            HubOutbound_S.Instance.OnPluginPingEvt += OnPluginPingEvt;
            HubOutbound_S.Instance.OnDolbyMidiMessageEvt += OnDolbyMidiMessage;
            HubOutbound_S.Instance.DolbySendSphereListEvt += DolbySendSphereList;
            HubOutbound_S.Instance.DolbySendTrackNameEvt += DolbySendSphereDetail;

            //EQ
            HubOutbound_S.Instance.OnPluginEqOnEvt += OnPluginEqOn;
            // EQ band events; the eqIndex in each call is passed through unchanged.
            HubOutbound_S.Instance.OnPluginEqBandOnEvt += OnPluginEqBandOn;
            HubOutbound_S.Instance.OnPluginEqFreqEvt += OnPluginEqFreq;
            HubOutbound_S.Instance.OnPluginEqGainEvt += OnPluginEqGain;
            HubOutbound_S.Instance.OnPluginEqQEvt += OnPluginEqQ;
            HubOutbound_S.Instance.OnPluginEqSlopeEvt += OnPluginEqSlope;
            HubOutbound_S.Instance.OnPluginEqShapeEvt += OnPluginEqShape;
            HubOutbound_S.Instance.OnPluginEqStatusEvt += OnPluginEqStatus;
            //Comp
            HubOutbound_S.Instance.OnPluginCompressorOnEvt += OnPluginCompressorOn;
            // Compressor parameter events, one per control.
            HubOutbound_S.Instance.OnPluginCompressorThresholdEvt += OnPluginCompressorThreshold;
            HubOutbound_S.Instance.OnPluginCompressorRatioEvt += OnPluginCompressorRatio;
            HubOutbound_S.Instance.OnPluginCompressorKneeEvt += OnPluginCompressorKnee;
            HubOutbound_S.Instance.OnPluginCompressorAttackEvt += OnPluginCompressorAttack;
            HubOutbound_S.Instance.OnPluginCompressorReleaseEvt += OnPluginCompressorRelease;
            HubOutbound_S.Instance.OnPluginCompressorMixEvt += OnPluginCompressorMix;
            HubOutbound_S.Instance.OnPluginCompressorMakeUpEvt += OnPluginCompressorMakeUp;
            HubOutbound_S.Instance.OnPluginCompressorMojoEvt += OnPluginCompressorMojo;
            HubOutbound_S.Instance.OnPluginCompressorCrushEvt += OnPluginCompressorCrush;
            HubOutbound_S.Instance.OnPluginCompressorTypeEvt += OnPluginCompressorType;
            HubOutbound_S.Instance.OnPluginCompressorArchEvt += OnPluginCompressorArch;
            HubOutbound_S.Instance.OnPluginCompressorLinkEvt += OnPluginCompressorLink;
            HubOutbound_S.Instance.OnPluginCompressorGainRedEvt += OnPluginCompressorGainRed;
            HubOutbound_S.Instance.OnPluginCompressorStatusEvt += OnPluginCompressorStatus;
            HubOutbound_S.Instance.OnPluginCompressorAutoMakeUpEvt += OnPluginCompressorAutoMakeUp;

            // FFT magnitude and phase are separate events, added alongside the combined
            // OnPluginFFTEvt bound above.
            HubOutbound_S.Instance.OnPluginFFTmagEvt += OnPluginFFTmag;
            HubOutbound_S.Instance.OnPluginFFTphaseEvt += OnPluginFFTphase;
        }

        /// <summary>
        /// Uses -= on the same method groups; C# removes one matching delegate per call and does
        /// nothing if none is found.
        /// </summary>
        private void UnSubscribeAllEvents()
        {
            // Keep these in the same grouping as SubscribeAllEvent so a handler added to one list
            // is easy to match in the other.
            HubOutbound_S.Instance.OnDawRequestHeadSetTypeEvt -= RequestHeadsetType;
            HubOutbound_S.Instance.OnDawProfileEvt -= OnDawType;
            HubOutbound_S.Instance.OnDawSendInteractableSpawnListEvt -= SendInteractableSpawnList;
            HubOutbound_S.Instance.OnDawSendInteractableTransformEvt -= SendInteractablePositionAndRotation;
            HubOutbound_S.Instance.DoAPingEvt -= DoAPing;

            //Midi Messages
            HubOutbound_S.Instance.OnMidiMessageEvt -= SendMidiMessage;

            HubOutbound_S.Instance.OnAbletonMasterMeteringEvt -= OnMasterMeter;
            HubOutbound_S.Instance.OnAbletonMasterVolumeFaderMoveEvt -= OnMasterVolFaderMoved;
            HubOutbound_S.Instance.OnMasterPanEvt -= OnMasterPan;
            HubOutbound_S.Instance.OnNormalizedPanEvt -= OnPan;
            
            HubOutbound_S.Instance.OnTempoEvt -= OnTempo;
            HubOutbound_S.Instance.OnTimeEvt -= OnTime;
            HubOutbound_S.Instance.OnStateEvt -= OnState;

            HubOutbound_S.Instance.OnFlipModeEvt -= OnFlipMode;

            HubOutbound_S.Instance.OnUndoEvt -= OnUndo;
            HubOutbound_S.Instance.OnRedoEvt -= OnRedo;
            HubOutbound_S.Instance.OnAutoModeEvt -= OnGetAutoStatus;
            HubOutbound_S.Instance.OnTransportEvt -= OnTransport;
            HubOutbound_S.Instance.OnTrackNameEvt -= OnTrackName;
            HubOutbound_S.Instance.OnSoloEvt -= OnSolo;
            HubOutbound_S.Instance.OnMuteEvt -= OnMuteVolume;
            HubOutbound_S.Instance.OnRecordReadyEvt -= OnRecordReady;
            HubOutbound_S.Instance.OnPeakLevelEvt -= OnPeakLevel;
            HubOutbound_S.Instance.OnVpotLEDRingEvt -= OnVPotLEDRing;
            HubOutbound_S.Instance.OnFaderMovedEvt -= OnFaderMoved;

            HubOutbound_S.Instance.OnCurrentModeUpdateEvt -= OnCurrentModeUpdate;
            HubOutbound_S.Instance.OnAutoModeFlashEvt -= OnAutoModeFlash;
            HubOutbound_S.Instance.OnPluginVolumeEvt -= OnPluginVolumeChange;
            HubOutbound_S.Instance.OnPluginPanEvt -= OnPluginPan;
            HubOutbound_S.Instance.OnPluginProximityEvt -= OnPluginProximity;
            HubOutbound_S.Instance.OnPluginPanWidthEvt -= OnPluginPanWidth;
            HubOutbound_S.Instance.OnPluginSoloEvt -= OnPluginSolo;
            HubOutbound_S.Instance.OnPluginMuteEvt -= OnPluginMute;
            HubOutbound_S.Instance.OnPluginDetailsEvt -= OnPluginDetail;
            HubOutbound_S.Instance.OnGetPluginListEvt -= OnPluginList;
            HubOutbound_S.Instance.OnPluginMeterEvt -= OnPluginMetering;
            HubOutbound_S.Instance.OnPluginFFTEvt -= OnPluginFFT;
            HubOutbound_S.Instance.OnPluginTimeCodeEvt -= OnPluginTimeCode;
            HubOutbound_S.Instance.OnPluginBarsBeatsEvt -= OnPluginBarsBeats;
            HubOutbound_S.Instance.OnPluginColorEvt -= OnPluginColor;
            HubOutbound_S.Instance.OnPluginPingEvt -= OnPluginPingEvt;
            HubOutbound_S.Instance.OnDolbyMidiMessageEvt -= OnDolbyMidiMessage;
            HubOutbound_S.Instance.DolbySendSphereListEvt -= DolbySendSphereList;
            HubOutbound_S.Instance.DolbySendTrackNameEvt -= DolbySendSphereDetail;
            //EQ
            HubOutbound_S.Instance.OnPluginEqOnEvt -= OnPluginEqOn;
            HubOutbound_S.Instance.OnPluginEqBandOnEvt -= OnPluginEqBandOn;
            HubOutbound_S.Instance.OnPluginEqFreqEvt -= OnPluginEqFreq;
            HubOutbound_S.Instance.OnPluginEqGainEvt -= OnPluginEqGain;
            HubOutbound_S.Instance.OnPluginEqQEvt -= OnPluginEqQ;
            HubOutbound_S.Instance.OnPluginEqSlopeEvt -= OnPluginEqSlope;
            HubOutbound_S.Instance.OnPluginEqShapeEvt -= OnPluginEqShape;
            HubOutbound_S.Instance.OnPluginEqStatusEvt -= OnPluginEqStatus;
            //Comp
            HubOutbound_S.Instance.OnPluginCompressorOnEvt -= OnPluginCompressorOn;
            HubOutbound_S.Instance.OnPluginCompressorThresholdEvt -= OnPluginCompressorThreshold;
            HubOutbound_S.Instance.OnPluginCompressorRatioEvt -= OnPluginCompressorRatio;
            HubOutbound_S.Instance.OnPluginCompressorKneeEvt -= OnPluginCompressorKnee;
            HubOutbound_S.Instance.OnPluginCompressorAttackEvt -= OnPluginCompressorAttack;
            HubOutbound_S.Instance.OnPluginCompressorReleaseEvt -= OnPluginCompressorRelease;
            HubOutbound_S.Instance.OnPluginCompressorMixEvt -= OnPluginCompressorMix;
            HubOutbound_S.Instance.OnPluginCompressorMakeUpEvt -= OnPluginCompressorMakeUp;
            HubOutbound_S.Instance.OnPluginCompressorMojoEvt -= OnPluginCompressorMojo;
            HubOutbound_S.Instance.OnPluginCompressorCrushEvt -= OnPluginCompressorCrush;
            HubOutbound_S.Instance.OnPluginCompressorTypeEvt -= OnPluginCompressorType;
            HubOutbound_S.Instance.OnPluginCompressorArchEvt -= OnPluginCompressorArch;
            HubOutbound_S.Instance.OnPluginCompressorLinkEvt -= OnPluginCompressorLink;
            HubOutbound_S.Instance.OnPluginCompressorGainRedEvt -= OnPluginCompressorGainRed;
            HubOutbound_S.Instance.OnPluginCompressorStatusEvt -= OnPluginCompressorStatus;
            HubOutbound_S.Instance.OnPluginCompressorAutoMakeUpEvt -= OnPluginCompressorAutoMakeUp;

            HubOutbound_S.Instance.OnPluginFFTmagEvt -= OnPluginFFTmag;
            HubOutbound_S.Instance.OnPluginFFTphaseEvt -= OnPluginFFTphase;
        }

        /// <summary>
        /// Helper for subclasses: forwards the message text to DebugLogger's outbound log and does
        /// not send anything itself.
        /// </summary>
        protected void DisplayOutgoingMessagesForDebug(string message)
        {
            DebugLogger.Instance.LogOutBound(message);
        }

    }
}
