/*
 * Acts as one persistent hub of C# events: code elsewhere adds handlers with += and sends a
 * request by calling the matching public Invoke method, which raises that event with the same
 * arguments, unchanged. Each event declared here is paired with such a method, because C# lets
 * only the declaring class raise an event. Awake keeps one instance in the static Instance field
 * and marks its GameObject to survive scene loads, so subscribers and callers reaching it through
 * Instance meet on the same object across scenes. Raising is synchronous, and it does nothing when
 * no handler is attached. The events are grouped for scene interactables, plugin compressor and
 * equalizer controls, plugin channel details, MIDI, DAW transport and mixer, Dolby Atmos objects
 * and a demo page.
 */
using UnityEngine;

using LanleVik.Profiles;

namespace LanleVik.Utilities
{
    /// <summary>
    /// Holds no data besides Instance. The only other state is each event's invocation list, which
    /// grows and shrinks as other code adds and removes handlers. Because the GameObject survives
    /// scene loads, a handler added by an object in one scene stays in the list after that scene
    /// unloads, until it is removed with -=.
    /// </summary>
    public class LanleVikOutBound_S : MonoBehaviour
    {
        /// <summary>
        /// Set only by Awake, to the first instance that wakes. It stays null until that Awake
        /// runs, so code in another object's Awake can find it null unless the script execution
        /// order runs this one first. The field is public and writable, so any code can replace it.
        /// </summary>
        public static LanleVikOutBound_S Instance;

        /// <summary>
        /// Keeps a single hub. The first instance to wake claims Instance, and any later instance
        /// whose reference differs destroys its own GameObject. A repeated Awake on the claimed
        /// instance changes nothing, since Instance already equals this.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            // Moves the GameObject out of the active scene so that loading another scene does not
            // destroy it. Unity applies this only to root GameObjects, so the hub needs to sit at
            // the root of the hierarchy.
            DontDestroyOnLoad(gameObject);
        }

        #region System

        #region MasterMenuEvents
        
        /// <summary>
        /// A request with no arguments. The delegate returns void, so a handler cannot answer
        /// through this event and has to reply by some other path.
        /// </summary>
        public delegate void GetInteractableDetailsEvent();
        public event GetInteractableDetailsEvent GetInteractableDetailsEvt;

        /// <summary>
        /// sceneIndex is passed through as given. The hub does not check it against the scenes in
        /// the build, so any range check belongs to the handlers.
        /// </summary>
        public delegate void GetInteractablePositionsEvent(int sceneIndex);
        public event GetInteractablePositionsEvent GetInteractablePositionsEvt;

        /// <summary>
        /// position and euler are arrays, which are reference types, so every handler receives the
        /// same array objects the caller passed in. A handler that writes into them changes what
        /// the caller and later handlers see. Their lengths are not checked here. interactableType
        /// is a plain int, unlike the InteractableType key of the tools toggle event, so callers
        /// must cast an enum value themselves.
        /// </summary>
        public delegate void SaveInteractableNewPositionEvent(int sceneIndex, int interactableType, int toolIndex, float[] position, float[] euler);
        public event SaveInteractableNewPositionEvent SaveInteractableNewPositionEvt;
        #endregion

        #region FunctionsHeader

        /// <summary>
        /// Keyed by the InteractableType enum, so subscribers can filter by kind. onOff carries the
        /// new state for that kind.
        /// </summary>
        public delegate void ToolsBeingToggledEvent(InteractableType key, bool onOff);
        public event ToolsBeingToggledEvent OnToolsBeingToggled;

        public delegate void IsHeadSetRiftEvent(bool yesNo);
        public event IsHeadSetRiftEvent IsHeadSetRiftEvt;

        /// <summary>
        /// Carries a whole connection request in one raise: a version string, local and target IP
        /// and port, and a forceConnect flag. The hub passes the strings and ports through
        /// untouched, so any check on address format or port range falls to the handlers.
        /// </summary>
        public delegate void DoAPingEvent(string version, string localIp, int localPort, string targetIp, int targetPort, bool forceConnect);
        public event DoAPingEvent DoAPingEvt;

        public void InvokeDoAPingEvt(string version, string localIp, int localPort, string targetIp, int targetPort, bool forceConnect)
        {
            // Handlers run in the order they were added, on the caller's thread, before this
            // method returns. An exception thrown by one handler stops the remaining handlers and
            // propagates to the caller. The ?. operator skips the raise when nothing is
            // subscribed, so a ping sent before any handler subscribes is dropped without error
            // and is not queued.
            DoAPingEvt?.Invoke(version, localIp, localPort, targetIp, targetPort, forceConnect);
        }

        public void InvokeIsHeadSetRiftEvt(bool yesNo)
        {
            IsHeadSetRiftEvt?.Invoke(yesNo);
        }

        #endregion

        #region ToolsMenuEvents

        /// <summary>
        /// Raises OnToolsBeingToggled. The method name ends in OnEvt, but no separate "on" event
        /// exists, so calls with onOff false go through here as well.
        /// </summary>
        public void InvokeOnToolsBeingToggledOnEvt(InteractableType key, bool onOff)
        {
            OnToolsBeingToggled?.Invoke(key, onOff);
        }

        public void InvokeGetInteractableDetailsEvt()
        {
            GetInteractableDetailsEvt?.Invoke();
        }

        public void InvokeGetInteractablePositionsEvt(int sceneIndex)
        {
            GetInteractablePositionsEvt?.Invoke(sceneIndex);
        }

        /// <summary>
        /// Forwards the position and euler array references as received, so the sharing described
        /// on SaveInteractableNewPositionEvent also applies to callers of this method.
        /// </summary>
        public void InvokeSaveInteractableNewPositionEvt(int sceneIndex, int interactableType, int toolIndex, float[] position, float[] euler)
        {
            SaveInteractableNewPositionEvt?.Invoke(sceneIndex, interactableType, toolIndex, position, euler);
        }

        #endregion

        #region PluginFunctionsEvents

        /// <summary>
        /// Every compressor event is addressed by uid, which picks the plugin instance. The hub
        /// does not look the uid up, so an unknown or null uid reaches the handlers as is.
        /// </summary>
        public delegate void PluginCompressorOnEvent(string uid, bool onOff);
        public event PluginCompressorOnEvent PluginCompressorOnEvt;

        /// <summary>
        /// The continuous controls (threshold, ratio, knee, attack, release, mix and make-up) each
        /// carry touchFlag alongside normalizedValue. The hub treats both as opaque and does not
        /// clamp the float, so the meaning of the flag and the valid range of the value are left to
        /// the handlers.
        /// </summary>
        public delegate void PluginCompressorThresholdEvent(string uid, int touchFlag, float normalizedValue);
        public event PluginCompressorThresholdEvent PluginCompressorThresholdEvt;

        public delegate void PluginCompressorRatioEvent(string uid, int touchFlag, float normalizedValue);
        public event PluginCompressorRatioEvent PluginCompressorRatioEvt;

        public delegate void PluginCompressorKneeEvent(string uid, int touchFlag, float normalizedValue);
        public event PluginCompressorKneeEvent PluginCompressorKneeEvt;

        public delegate void PluginCompressorAttackEvent(string uid, int touchFlag, float normalizedValue);
        public event PluginCompressorAttackEvent PluginCompressorAttackEvt;

        public delegate void PluginCompressorReleaseEvent(string uid, int touchFlag, float normalizedValue);
        public event PluginCompressorReleaseEvent PluginCompressorReleaseEvt;

        public delegate void PluginCompressorMixEvent(string uid, int touchFlag, float normalizedValue);
        public event PluginCompressorMixEvent PluginCompressorMixEvt;

        public delegate void PluginCompressorMakeUpEvent(string uid, int touchFlag, float normalizedValue);
        public event PluginCompressorMakeUpEvent PluginCompressorMakeUpEvt;

        /// <summary>
        /// The switches (on, mojo, crush, link and auto make-up) carry only the uid and the new
        /// state, with no touch flag.
        /// </summary>
        public delegate void PluginCompressorMojoEvent(string uid, bool onOff);
        public event PluginCompressorMojoEvent PluginCompressorMojoEvt;

        public delegate void PluginCompressorCrushEvent(string uid, bool onOff);
        public event PluginCompressorCrushEvent PluginCompressorCrushEvt;

        /// <summary>
        /// compressorTypeEnum here and archTypeEnum below are plain ints. Out-of-range values are
        /// therefore not rejected here, and handlers convert them to whatever enumeration they use.
        /// </summary>
        public delegate void PluginCompressorTypeEvent(string uid, int compressorTypeEnum);
        public event PluginCompressorTypeEvent PluginCompressorTypeEvt;

        public delegate void PluginCompressorArchEvent(string uid, int archTypeEnum);
        public event PluginCompressorArchEvent PluginCompressorArchEvt;

        public delegate void PluginCompressorLinkEvent(string uid, bool onOff);
        public event PluginCompressorLinkEvent PluginCompressorLinkEvt;

        public delegate void PluginCompressorAutoMakeUpEvent(string uid, bool onOff);
        public event PluginCompressorAutoMakeUpEvent PluginCompressorAutoMakeUpEvt;

        /// <summary>
        /// Wrapper names in this group are not uniform. This one and the auto make-up wrapper end
        /// in Evt, while the continuous-control and mojo, crush, type, arch and link wrappers do
        /// not, so callers must match the exact names.
        /// </summary>
        public void InvokePluginCompressorOnEvt(string uid, bool onOff)
        {
            PluginCompressorOnEvt?.Invoke(uid, onOff);
        }

        public void InvokePluginCompressorThreshold(string uid, int touchFlag, float normalizedValue)
        {
            PluginCompressorThresholdEvt?.Invoke(uid, touchFlag, normalizedValue);
        }

        public void InvokePluginCompressorRatio(string uid, int touchFlag, float normalizedValue)
        {
            PluginCompressorRatioEvt?.Invoke(uid, touchFlag, normalizedValue);
        }

        public void InvokePluginCompressorKnee(string uid, int touchFlag, float normalizedValue)
        {
            PluginCompressorKneeEvt?.Invoke(uid, touchFlag, normalizedValue);
        }

        public void InvokePluginCompressorAttack(string uid, int touchFlag, float normalizedValue)
        {
            PluginCompressorAttackEvt?.Invoke(uid, touchFlag, normalizedValue);
        }

        public void InvokePluginCompressorRelease(string uid, int touchFlag, float normalizedValue)
        {
            PluginCompressorReleaseEvt?.Invoke(uid, touchFlag, normalizedValue);
        }

        public void InvokePluginCompressorMix(string uid, int touchFlag, float normalizedValue)
        {
            PluginCompressorMixEvt?.Invoke(uid, touchFlag, normalizedValue);
        }

        public void InvokePluginCompressorMakeUp(string uid, int touchFlag, float normalizedValue)
        {
            PluginCompressorMakeUpEvt?.Invoke(uid, touchFlag, normalizedValue);
        }

        public void InvokePluginCompressorMojo(string uid, bool onOff)
        {
            PluginCompressorMojoEvt?.Invoke(uid, onOff);
        }

        public void InvokePluginCompressorCrush(string uid, bool onOff)
        {
            PluginCompressorCrushEvt?.Invoke(uid, onOff);
        }

        public void InvokePluginCompressorType(string uid, int compressorTypeEnum)
        {
            PluginCompressorTypeEvt?.Invoke(uid, compressorTypeEnum);
        }

        public void InvokePluginCompressorArch(string uid, int archTypeEnum)
        {
            PluginCompressorArchEvt?.Invoke(uid, archTypeEnum);
        }

        public void InvokePluginCompressorLink(string uid, bool onOff)
        {
            PluginCompressorLinkEvt?.Invoke(uid, onOff);
        }

        public void InvokePluginCompressorAutoMakeUpEvt(string uid, bool onOff)
        {
            PluginCompressorAutoMakeUpEvt?.Invoke(uid, onOff);
        }

        #endregion

        #region PluginEqualizerEvents

        /// <summary>
        /// The equalizer events below, apart from the plugin on/off switch, add eqIndex to address
        /// one band within the plugin chosen by uid. The hub does no bounds check on eqIndex.
        /// </summary>
        public delegate void PluginEqOnEvent(string uid, bool onOff);
        public event PluginEqOnEvent PluginEqOnEvt;

        public delegate void PluginEqBandOnEvent(string uid, int eqIndex, bool onOff);
        public event PluginEqBandOnEvent PluginEqBandOnEvt;

        /// <summary>
        /// Freq, Q, Gain and Slope each carry one normalized parameter for one band, together with
        /// touchState, which is passed through uninterpreted.
        /// </summary>
        public delegate void PluginEqFreqEvent(string uid, int eqIndex, int touchState, float normalizedValue);
        public event PluginEqFreqEvent PluginEqFreqEvt;

        public delegate void PluginEqQEvent(string uid, int eqIndex, int touchState, float normalizedValue);
        public event PluginEqQEvent PluginEqQEvt;

        public delegate void PluginEqGainEvent(string uid, int eqIndex, int touchState, float normalizedValue);
        public event PluginEqGainEvent PluginEqGainEvt;

        public delegate void PluginEqSlopeEvent(string uid, int eqIndex, int touchState, float normalizedValue);
        public event PluginEqSlopeEvent PluginEqSlopeEvt;

        /// <summary>
        /// shapeEnum is a plain int, passed through without range checking.
        /// </summary>
        public delegate void PluginEqShapeEvent(string uid, int eqIndex, int shapeEnum);
        public event PluginEqShapeEvent PluginEqShapeEvt;

        /// <summary>
        /// Bundles a gain-or-slope value, a frequency and a Q for one band into a single raise, so
        /// a caller can deliver all three at once. The hub does not say which of gain or slope the
        /// first float holds.
        /// </summary>
        public delegate void PluginEqSuperMessageEvent(string uid, int eqIndex, int touchState, float GainOrSlopeValue, float FrequencyValue, float qValue);
        public event PluginEqSuperMessageEvent PluginEqSuperMessageEvt;

        /// <summary>
        /// Declared before the other equalizer wrappers but behaves like them: it raises
        /// PluginEqSuperMessageEvt with the six arguments in the order received.
        /// </summary>
        public void InvokePluginEqSuperMessageEvent(string uid, int eqIndex, int touchState, float GainOrSlopeValue, float FrequencyValue, float qValue)
        {
            PluginEqSuperMessageEvt?.Invoke(uid, eqIndex, touchState, GainOrSlopeValue, FrequencyValue, qValue);
        }

        public void InvokePluginEqOnEvent(string uid, bool onOff)
        {
            PluginEqOnEvt?.Invoke(uid, onOff);
        }

        public void InvokePluginEqBandOnEvent(string uid, int eqIndex, bool onOff)
        {
            PluginEqBandOnEvt?.Invoke(uid, eqIndex, onOff);
        }

        public void InvokePluginEqFreqEvent(string uid, int eqIndex, int touchState, float normalizedValue)
        {
            PluginEqFreqEvt?.Invoke(uid, eqIndex, touchState, normalizedValue);
        }

        public void InvokePluginEqQEvent(string uid, int eqIndex, int touchState, float normalizedValue)
        {
            PluginEqQEvt?.Invoke(uid, eqIndex, touchState, normalizedValue);
        }

        public void InvokePluginEqGainEvent(string uid, int eqIndex, int touchState, float normalizedValue)
        {
            PluginEqGainEvt?.Invoke(uid, eqIndex, touchState, normalizedValue);
        }

        public void InvokePluginEqSlopeEvent(string uid, int eqIndex, int touchState, float normalizedValue)
        {
            PluginEqSlopeEvt?.Invoke(uid, eqIndex, touchState, normalizedValue);
        }

        public void InvokePluginEqShapeEvent(string uid, int eqIndex, int shapeEnum)
        {
            PluginEqShapeEvt?.Invoke(uid, eqIndex, shapeEnum);
        }

        #endregion

        #region PluginDetailMessageEvents
        /// <summary>
        /// GetPluginDetails and GetPluginList are requests. Like the other void events here, they
        /// return nothing, so any reply has to come back by another route.
        /// </summary>
        public delegate void GetPluginDetailsEvent(string uid);
        public event GetPluginDetailsEvent GetPluginDetailsEvt;

        public delegate void GetPluginListEvent();
        public event GetPluginListEvent GetPluginListEvt;

        /// <summary>
        /// messages is an array reference handed to each handler unchanged, so the handlers share
        /// it with the caller. A null array is passed through without a check.
        /// </summary>
        public delegate void PluginAllChangeEvent(string uid, PluginMessageBundle[] messages);
        public event PluginAllChangeEvent PluginAllChangeEvt;

        /// <summary>
        /// The wrapper calls this float normalizedValue, while the delegate calls it volValue. It
        /// is the same value, passed straight through with no scaling.
        /// </summary>
        public delegate void PluginVolumeChangeEvent(string uid, int touchState, float volValue);
        public event PluginVolumeChangeEvent PluginVolumeChangeEvt;

        public delegate void PluginPanEvent(string uid, int touchState, float value);
        public event PluginPanEvent PluginPanEvt;

        public delegate void PluginPanWidthEvent(string uid, int touchState, float value);
        public event PluginPanWidthEvent PluginPanWidthEvt;

        public delegate void PluginMuteEvent(string uid, bool onOff);
        public event PluginMuteEvent PluginMuteEvt;

        public delegate void PluginSoloEvent(string uid, bool onOff);
        public event PluginSoloEvent PluginSoloEvt;

        /// <summary>
        /// Raised by InvokeOnPluginToggled, whose name does not match the event's.
        /// </summary>
        public delegate void TogglePluginEvent(string uid, bool OnOff);
        public event TogglePluginEvent TogglePluginEvt;

        /// <summary>
        /// Follows the same uid, touchState and float shape as the volume and pan events, and is
        /// raised only through InvokePluginProximityEvt.
        /// </summary>
        public delegate void PluginProximityEvent(string uid, int touchState, float value);
        public event PluginProximityEvent PluginProximityEvt;

        public void InvokePluginProximityEvt(string uid, int touchState, float value)
        {
            PluginProximityEvt?.Invoke(uid, touchState, value);
        }

        public void InvokeGetPluginDetails(string uid)
        {
            GetPluginDetailsEvt?.Invoke(uid);
        }

        public void InvokeGetPluginList()
        {
            GetPluginListEvt?.Invoke();
        }

        public void InvokePluginAllChange(string uid, PluginMessageBundle[] messages)
        {
            PluginAllChangeEvt?.Invoke(uid, messages);
        }

        public void InvokePluginVolumeChange(string uid, int touchState, float normalizedValue)
        {
            PluginVolumeChangeEvt?.Invoke(uid, touchState, normalizedValue);
        }

        public void InvokePluginPan(string uid, int touchState, float normalizedValue)
        {
            PluginPanEvt?.Invoke(uid, touchState, normalizedValue);
        }

        public void InvokePluginPanWidth(string uid, int touchState, float normalizedValue)
        {
            PluginPanWidthEvt?.Invoke(uid, touchState, normalizedValue);
        }

        public void InvokePluginMute(string uid, bool onOff)
        {
            PluginMuteEvt?.Invoke(uid, onOff);
        }

        public void InvokePluginSolo(string uid, bool onOff)
        {
            PluginSoloEvt?.Invoke(uid, onOff);
        }

        public void InvokeOnPluginToggled(string uid, bool OnOff)
        {
            TogglePluginEvt?.Invoke(uid, OnOff);
        }
        #endregion

        #region MIDIEvents

        /// <summary>
        /// All five values are passed through as given. commandEnum and type are plain ints, so
        /// their mapping to MIDI commands, and the ranges of toolIndex and noteIndex, are decided
        /// by the handlers, not here.
        /// </summary>
        public delegate void SendMidiMessageEvent(int commandEnum, int type, int toolIndex, int noteIndex, float normalizedValue);
        public event SendMidiMessageEvent SendMidiMessageEvt;

        public void InvokeSendMidiMessage(int commandEnum, int type, int toolIndex, int noteIndex, float normalizedValue)
        {
            SendMidiMessageEvt?.Invoke(commandEnum, type, toolIndex, noteIndex, normalizedValue);
        }

        #endregion

        #endregion

        #region Abelton/DAW

        #region TransportEvents

        /// <summary>
        /// Play, Stop and Record carry no arguments, so a handler cannot tell which caller raised
        /// them. FastForward and Rewind take onOff instead, letting one event carry both a turn-on
        /// and a turn-off.
        /// </summary>
        public delegate void PlayEvent();
        public event PlayEvent PlayEvt;

        public delegate void StopEvent();
        public event StopEvent StopEvt;

        public delegate void RecordEvent();
        public event RecordEvent RecordEvt;

        public delegate void FastForwardEvent(bool onOff);
        public event FastForwardEvent FastForwardEvt;

        public delegate void RewindEvent(bool onOff);
        public event RewindEvent RewindEvt;

        public delegate void ReturnToBeginningEvent();
        public event ReturnToBeginningEvent ReturnToBeginningEvt;

        public delegate void ReturnToEndEvent();
        public event ReturnToEndEvent ReturnToEndEvt;

        /// <summary>
        /// Undo and Redo carry no arguments, so each raise stands for one request. Raising twice
        /// asks the handlers twice.
        /// </summary>
        public delegate void UndoEvent();
        public event UndoEvent UndoEvt;

        public delegate void RedoEvent();
        public event RedoEvent RedoEvt;

        public void InvokePlayEvt()
        {
            PlayEvt?.Invoke();
        }

        public void InvokeStopEvt()
        {
            StopEvt?.Invoke();
        }

        public void InvokeRecordEvt()
        {
            RecordEvt?.Invoke();
        }

        public void InvokeFastForwardEvt(bool onOff)
        {
            FastForwardEvt?.Invoke(onOff);
        }

        public void InvokeRewindEvt(bool onOff)
        {
            RewindEvt?.Invoke(onOff);
        }

        public void InvokeReturnToBeginningEvt()
        {
            ReturnToBeginningEvt?.Invoke();
        }

        public void InvokeReturnToEndEvt()
        {
            ReturnToEndEvt?.Invoke();
        }

        public void InvokeUndoEvt()
        {
            UndoEvt?.Invoke();
        }

        public void InvokeRedoEvt()
        {
            RedoEvt?.Invoke();
        }
        #endregion
        #region ConsoleNavigation

        /// <summary>
        /// Channel and bank navigation carry no console or track index. Each handler must work out
        /// the target from its own state.
        /// </summary>
        public delegate void ChannelMoveLeftEvent();
        public event ChannelMoveLeftEvent ChannelMoveLeftEvt;

        public delegate void ChannelMoveRightEvent();
        public event ChannelMoveRightEvent ChannelMoveRightEvt;

        public delegate void BankLeftEvent();
        public event BankLeftEvent BankLeftEvt;

        public delegate void BankRightEvent();
        public event BankRightEvent BankRightEvt;


        public void InvokeChannelMoveLeftEvt()
        {
            ChannelMoveLeftEvt?.Invoke();
        }

        public void InvokeChannelMoveRightEvt()
        {
            ChannelMoveRightEvt?.Invoke();
        }

        public void InvokeBankLeftEvt()
        {
            BankLeftEvt?.Invoke();
        }

        public void InvokeBankRightEvt()
        {
            BankRightEvt?.Invoke();
        }

        #endregion
        #region MixerSpecificEvents

        /// <summary>
        /// A request with no arguments. The answer, if any, comes back outside this event, as with
        /// the other void requests.
        /// </summary>
        public delegate void RequestDawProfileEvent();
        public event RequestDawProfileEvent RequestDawProfileEvt;

        /// <summary>
        /// consoleIndex is the only argument for GlobalVSelect and FlipSendMode, and it is not
        /// range checked here.
        /// </summary>
        public delegate void GlobalVSelectEvent(int consoleIndex);
        public event GlobalVSelectEvent GlobalVSelectEvt;

        public delegate void FlipSendModeEvent(int consoleIndex);
        public event FlipSendModeEvent FlipSendModeEvt;

        public void InvokeRequestDawProfileEvt()
        {
            RequestDawProfileEvt?.Invoke();
        }

        public void InvokeGlobalVSelectEvt(int consoleIndex)
        {
            GlobalVSelectEvt?.Invoke(consoleIndex);
        }

        public void InvokeFlipSendModeEvt(int consoleIndex)
        {
            FlipSendModeEvt?.Invoke(consoleIndex);
        }
        #endregion
        #region AbletonSpectificEvents
        public delegate void GetAutoStatusEvent();
        public event GetAutoStatusEvent GetAutoStatusEvt;

        /// <summary>
        /// autoMode is a plain int, and trackId is passed in the same consoleIndex-then-trackId
        /// order as the track events below.
        /// </summary>
        public delegate void ChangeAutomationModeEvent(int consoleIndex, int trackId, int autoMode);
        public event ChangeAutomationModeEvent ChangeAutomationModeEvt;

        public delegate void ToggleTrimEvent(int consoleIndex, int trackId);
        public event ToggleTrimEvent ToggleTrimEvt;


        public void InvokeGetAutoStatusEvt()
        {
            GetAutoStatusEvt?.Invoke();
        }

        public void InvokeChangeAutomationModeEvt(int consoleIndex, int trackId, int autoMode)
        {
            ChangeAutomationModeEvt?.Invoke(consoleIndex, trackId, autoMode);
        }

        public void InvokeToggleTrimEvt(int consoleIndex, int trackId)
        {
            ToggleTrimEvt?.Invoke(consoleIndex, trackId);
        }

        #endregion

        #region TrackCommonEvents 

        /// <summary>
        /// Track events address a track by the pair consoleIndex, trackId, in that order. Both are
        /// passed through without validation.
        /// </summary>
        public delegate void TrackSelectEvent(int consoleIndex, int trackId);
        public event TrackSelectEvent TrackSelectEvt;
        
        /// <summary>
        /// Panning has two forms. This one carries two ints, direction and tick, while
        /// PanNormalizedEvt carries one float. The hub does not convert between them, so each form
        /// needs its own handler.
        /// </summary>
        public delegate void PanEvent(int consoleIndex, int trackId, int direction, int tick);
        public event PanEvent PanEvt;

        public delegate void PanNormalizedEvent(int consoleIndex, int trackId, float value);
        public event PanNormalizedEvent PanNormalizedEvt;

        public delegate void PanTouchEvent(int consoleIndex, int trackId, bool onOff);
        public event PanTouchEvent PanTouchEvt;

        /// <summary>
        /// The fader and pan touch events carry a bool, separate from the move events. A handler
        /// that needs touch state must subscribe to both kinds of event.
        /// </summary>
        public delegate void FaderTouchEvent(int consoleIndex, int trackId, bool OnOff);
        public event FaderTouchEvent FaderTouchEvt;

        public delegate void ChangeConsoleModeEvent(int consoleIndex, int modeEnum);
        public event ChangeConsoleModeEvent ChangeConsoleModeEvt;

        public delegate void FaderMoveEvent(int consoleIndex, int trackId, float normalizedValue);
        public event FaderMoveEvent FaderMoveEvt;

        /// <summary>
        /// The default of false on the delegate applies only when a delegate instance is called
        /// directly with two arguments. The wrapper InvokeMuteVolumeEvt has its own default, so
        /// InvokeMuteVolumeEvt(0, 5) raises MuteEvt(0, 5, false).
        /// </summary>
        public delegate void MuteEvent(int consoleIndex, int trackId, bool onOff = false);
        public event MuteEvent MuteEvt;

        public delegate void RecordReadyEvent(int consoleIndex, int trackId, bool onOff = false);
        public event RecordReadyEvent RecordReadyEvt;

        public delegate void SoloEvent(int consoleIndex, int trackId, bool onOff = false);
        public event SoloEvent SoloEvt;

        public void InvokeTrackSelectEvt(int consoleIndex, int trackId)
        {
            TrackSelectEvt?.Invoke(consoleIndex, trackId);
        }

        public void InvokePanTouch(int consoleIndex, int trackId, bool onOff)
        {
            PanTouchEvt?.Invoke(consoleIndex, trackId, onOff);
        }

        public void InvokePanEvt(int consoleIndex, int trackId, int direction, int tick)
        {
            PanEvt?.Invoke(consoleIndex, trackId, direction, tick);
        }

        public void InvokePanNormalizedEvt(int consoleIndex, int trackId, float value)
        {
            PanNormalizedEvt?.Invoke(consoleIndex, trackId, value);
        }

        public void InvokeFaderTouchEvt(int consoleIndex, int trackId, bool OnOff)
        {
            FaderTouchEvt?.Invoke(consoleIndex, trackId, OnOff);
        }

        public void InvokeChangeConsoleModeEvt(int consoleIndex, int modeEnum)
        {
            ChangeConsoleModeEvt?.Invoke(consoleIndex, modeEnum);
        }

        public void InvokeFaderMoveEvt(int consoleIndex, int trackId, float normalizedValue)
        {
            FaderMoveEvt?.Invoke(consoleIndex, trackId, normalizedValue);
        }

        /// <summary>
        /// Named MuteVolume but raises MuteEvt, the same event that mute handlers subscribe to.
        /// </summary>
        public void InvokeMuteVolumeEvt(int consoleIndex, int trackId, bool onOff = false)
        {
            MuteEvt?.Invoke(consoleIndex, trackId, onOff);
        }

        public void InvokeRecordReadyEvt(int consoleIndex, int trackId, bool onOff = false)
        {
            RecordReadyEvt?.Invoke(consoleIndex, trackId, onOff);
        }

        /// <summary>
        /// As with mute and record-ready, leaving out onOff sends false. For example,
        /// InvokeSoloEvt(1, 2) raises SoloEvt(1, 2, false).
        /// </summary>
        public void InvokeSoloEvt(int consoleIndex, int trackId, bool onOff = false)
        {
            SoloEvt?.Invoke(consoleIndex, trackId, onOff);
        }
        #endregion

        #region use for return tracks - navigation buttons only

        /// <summary>
        /// Takes no arguments, so each raise is a plain request to switch, with no target state.
        /// </summary>
        public delegate void FlipToReturnTrackModeEvent();
        public event FlipToReturnTrackModeEvent FlipToReturnTrackModeEvt;

        public void InvokeFlipToReturnTrackModeEvt()
        {
            FlipToReturnTrackModeEvt?.Invoke();
        }

        #endregion

        #region Data/Retrieval Events

        public delegate void GetTrackNameEvent();
        public event GetTrackNameEvent GetTrackNameEvt;

        public delegate void GetMasterVolEvent();
        public event GetMasterVolEvent GetMasterVolEvt;

        public delegate void GetMasterPanEvent();
        public event GetMasterPanEvent GetMasterPanEvt;

        public delegate void GetStateEvent();
        public event GetStateEvent GetStateEvt;

        /// <summary>
        /// GetTempo and GetTime carry a float, unlike the other Get requests in this group. Their
        /// wrappers default that float to -1.
        /// </summary>
        public delegate void GetTempoEvent(float tempoValue);
        public event GetTempoEvent GetTempoEvt;

        public delegate void GetTimeEvent(float timeValue);
        public event GetTimeEvent GetTimeEvt;

        public delegate void CuePrevEvent();
        public event CuePrevEvent CuePrevEvt;

        public delegate void CueNextEvent();
        public event CueNextEvent CueNextEvt;

        public delegate void PlayContinueEvent();
        public event PlayContinueEvent PlayContinueEvt;

        public delegate void MasterVolFaderMoveEvent(float normalizedValue);
        public event MasterVolFaderMoveEvent MasterVolFaderMoveEvt;

        public delegate void MasterPanMovedEvent(float normalizedValue);
        public event MasterPanMovedEvent MasterPanMovedEvt;

        /// <summary>
        /// trackId comes before consoleIndex here and in the track volume and pan requests, which
        /// is the reverse of the track events above. Callers must pass the two ints in this order.
        /// </summary>
        public delegate void GetAllSendsEvent(int trackId, int consoleIndex, int sendIndex);
        public event GetAllSendsEvent GetAllSendsEvt;

        public delegate void GetTrackVolEvent(int trackId, int consoleIndex);
        public event GetTrackVolEvent GetTrackVolEvt;

        public delegate void GetPanValueEvent(int trackId, int consoleIndex);
        public event GetPanValueEvent GetPanValueEvt;


        public void InvokeGetAllSendsEvt(int trackId, int consoleIndex, int sendIndex)
        {
            GetAllSendsEvt?.Invoke(trackId, consoleIndex, sendIndex);
        }

        public void InvokeGetTrackVolEvt(int trackId, int consoleIndex)
        {
            GetTrackVolEvt?.Invoke(trackId, consoleIndex);
        }

        /// <summary>
        /// Named GetTrackPanValue but raises GetPanValueEvt, with the arguments in
        /// trackId-then-consoleIndex order.
        /// </summary>
        public void InvokeGetTrackPanValueEvt(int trackId, int consoleIndex)
        {
            GetPanValueEvt?.Invoke(trackId, consoleIndex);
        }

        /// <summary>
        /// Named with Ableton but raises the general MasterVolFaderMoveEvt. The normalized value is
        /// passed through without clamping.
        /// </summary>
        public void InvokeAbletonMasterVolFaderMoveEvt(float normalizedValue)
        {
            MasterVolFaderMoveEvt?.Invoke(normalizedValue);
        }

        public void InvokeMasterPanMovedEvt(float normalizedValue)
        {
            MasterPanMovedEvt?.Invoke(normalizedValue);
        }

        public void InvokeGetTrackNameEvt()
        {
            GetTrackNameEvt?.Invoke();
        }

        public void InvokeGetMasterVolEvt()
        {
            GetMasterVolEvt?.Invoke();
        }

        public void InvokeGetMasterPanEvt()
        {
            GetMasterPanEvt?.Invoke();
        }

        public void InvokeGetStateEvt()
        {
            GetStateEvt?.Invoke();
        }

        /// <summary>
        /// InvokeGetTempoEvt() raises GetTempoEvt(-1), and InvokeGetTempoEvt(120f) raises it with
        /// 120. Handlers have no other sign of whether a value was supplied, so an explicit -1 and
        /// an omitted argument look the same. InvokeGetTimeEvt works the same way.
        /// </summary>
        public void InvokeGetTempoEvt(float tempoValue = -1)
        {
            GetTempoEvt?.Invoke(tempoValue);
        }

        public void InvokeGetTimeEvt(float timeValue = -1)
        {
            GetTimeEvt?.Invoke(timeValue);
        }

        public void InvokePlayContinueEvt()
        {
            PlayContinueEvt?.Invoke();
        }

        public void InvokeCuePrevEvt()
        {
            CuePrevEvt?.Invoke();
        }

        public void InvokeCueNextEvt()
        {
            CueNextEvt?.Invoke();
        }

        #endregion

        #endregion

        #region Dolby Atmos Renderer Events

        /// <summary>
        /// uid identifies the object. x, y, z and scale are four separate floats rather than a
        /// vector, passed through unchanged with no range check.
        /// </summary>
        public delegate void DolbyMovementEvent(string uid, float x, float y, float z, float scale);
        public event DolbyMovementEvent DolbyMovementEvt;

        /// <summary>
        /// Requests the object list with no arguments. As with the other void requests, the reply
        /// comes back outside this event.
        /// </summary>
        public delegate void DolbyRequestSphereListEvent();
        public event DolbyRequestSphereListEvent DolbyRequestSphereListEvt;

        public delegate void DolbyRequestSphereDetailEvent(string uid);
        public event DolbyRequestSphereDetailEvent DolbyRequestSphereDetailEvt;

        /// <summary>
        /// onOff carries the new selection state for the object named by uid.
        /// </summary>
        public delegate void DolbySelectedEvent(string uid, bool onOff);
        public event DolbySelectedEvent DolbySelectedEvt;

        public void InvokeDolbyMovementEvt(string uid, float x, float y, float z, float scale)
        {
            DolbyMovementEvt?.Invoke(uid, x, y, z, scale);
        }

        public void InvokeDolbyRequestSphereListEvt()
        {
            DolbyRequestSphereListEvt?.Invoke();
        }

        public void InvokeDolbyRequestSphereDetailEvt(string uid)
        {
            DolbyRequestSphereDetailEvt?.Invoke(uid);
        }

        public void InvokeDolbySelectedEvt(string uid, bool onOff)
        {
            DolbySelectedEvt?.Invoke(uid, onOff);
        }


        #endregion
        #region Demo Pages

        /// <summary>
        /// effectIndex and normalizedV are passed through as given, with no bounds or range checks,
        /// like the other events in the hub.
        /// </summary>
        public delegate void DemoMasterSendsEvent(int effectIndex, float normalizedV);

        public event DemoMasterSendsEvent DemoMasterSendsEvt;

        public void InvokeDemoMasterSendsEvt(int effectIndex, float normalizedV)
        {
            DemoMasterSendsEvt?.Invoke(effectIndex, normalizedV);
        }
        #endregion
    }
}
