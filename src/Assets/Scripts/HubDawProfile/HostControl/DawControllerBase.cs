/*
 * Bridges a hub and a DAW host in both directions: commands that arrive as events on the
 * HubInbound_S singleton are routed to overridable handlers here, and state reported back by the
 * host is pushed out through HubOutbound_S. Inbound handlers are mostly empty virtual hooks, so a
 * concrete subclass decides which commands it actually carries out. On the outbound side, public
 * On* hooks are paired with On*Base helpers that do the forwarding, and a few methods forward
 * directly with no hook. The shared state is the manager and profile references passed in at
 * construction plus the singleton subscriptions, which stay in place until UnSubscribleFromEvent
 * is called.
 */
using System;
using LanleVik.Utilities;
using LanleVik.Profiles;
using ForieroEngine.MIDIUnified.SysEx.HostControl;

/// <summary>
/// Abstract base for per-DAW controllers; a subclass must implement OnTransport and
/// UpdateConsoleCount and override whichever inbound handlers and outbound hooks its host supports.
/// </summary>
[System.Serializable]
public abstract class DawControllerBase{
    /// <summary>
    /// Manager reference handed in by the creator; nothing in this class reads it, so it is only
    /// for subclasses.
    /// </summary>
    public HubDawProfileManager hubDawProfileMananger;
    /// <summary>
    /// Profile for the DAW this controller serves, stored as given and not read by this class.
    /// </summary>
    public DAWProfile currentProfile;
    /// <summary>
    /// Subscribing from the base constructor means every handler is live before any subclass
    /// constructor body runs, so an event raised that early reaches overrides whose own fields are
    /// not yet set.
    /// </summary>
    public DawControllerBase(HubDawProfileManager hubDawProfileMananger, DAWProfile currentProfile){
        this.hubDawProfileMananger = hubDawProfileMananger;
        this.currentProfile = currentProfile;

        SubscribeToEvents();
    }

    #region EventSubscription
    /// <summary>
    /// Each method group becomes a delegate bound to this instance, and because the handlers are
    /// virtual the delegate calls the subclass override. Calling this a second time adds a second
    /// copy of every handler, so each event would then fire its handler twice.
    /// </summary>
    public void SubscribeToEvents()
    {
        HubInbound_S.Instance.PlayEvt += Play;
        HubInbound_S.Instance.StopEvt += Stop;
        HubInbound_S.Instance.RecordEvt += Record;
        HubInbound_S.Instance.FastForwardEvt += FastForward;
        HubInbound_S.Instance.RewindEvt += Rewind;
        HubInbound_S.Instance.ReturnToBeginningEvt += ReturnToBeginning;
        HubInbound_S.Instance.ReturnToEndEvt += ReturnToEnd;
        HubInbound_S.Instance.UndoEvt += Undo;
        HubInbound_S.Instance.RedoEvt += Redo;
        HubInbound_S.Instance.ChannelMoveLeftEvt += ChannelMoveLeft;
        HubInbound_S.Instance.ChannelMoveRightEvt += ChannelMoveRight;
        HubInbound_S.Instance.BankLeftEvt += BankLeft;
        HubInbound_S.Instance.BankRightEvt += BankRight;
        // The GlobalVSelect event goes to DoLR, which decides between a single console and all
        // consoles before calling the hooks.
        HubInbound_S.Instance.GlobalVSelectEvt += DoLR;
        HubInbound_S.Instance.GetAutoStatusEvt += GetAutoStatus;
        HubInbound_S.Instance.ChangeAutomationModeEvt += ChangeAutomationMode;
        HubInbound_S.Instance.ToggleTrimEvt += ToggleTrim;
        HubInbound_S.Instance.TrackSelectEvt += SelectTrack;
        HubInbound_S.Instance.PanEvt += PanIncremental;
        HubInbound_S.Instance.PanNormalizedEvt += PanNormalized;
        // One touch event carries both touch and release; FaderTouchRelease splits it on the bool.
        HubInbound_S.Instance.FaderTouchEvt += FaderTouchRelease;
        HubInbound_S.Instance.ChangeConsoleModeEvt += ChangeConsoleMode;
        HubInbound_S.Instance.FaderMoveEvt += FaderMove;
        HubInbound_S.Instance.MuteEvt += Mute;
        HubInbound_S.Instance.RecordReadyEvt += TrackRecordReady;
        HubInbound_S.Instance.SoloEvt += TrackSolo;
        HubInbound_S.Instance.FlipSendModeEvt += DoFlipSendMode;
        // The return-track flip event goes to AbletonFlipMode, an empty hook unless a subclass
        // overrides it.
        HubInbound_S.Instance.FlipToReturnTrackModeEvt += AbletonFlipMode;
        HubInbound_S.Instance.GetTrackNameEvt += GetTrackNames;
        HubInbound_S.Instance.GetMasterVolEvt += GetMasterVolValue;
        HubInbound_S.Instance.GetMasterPanEvt += GetMasterPanValue;
        HubInbound_S.Instance.GetStateEvt += GetState;
        HubInbound_S.Instance.GetTempoEvt += GetSetTempo;
        HubInbound_S.Instance.GetTimeEvt += GetSetTime;
        HubInbound_S.Instance.CuePrevEvt += CuePrev;
        HubInbound_S.Instance.CueNextEvt += CueNext;
        HubInbound_S.Instance.PlayContinueEvt += PlayContinue;
        HubInbound_S.Instance.MasterVolFaderMoveEvt += MasterVolFaderMove;
        HubInbound_S.Instance.MasterPanMovedEvt += MasterPanNormalized;
        HubInbound_S.Instance.GetAllSendsEvt += GetSends;
        HubInbound_S.Instance.GetTrackVolEvt += GetVolValue;
        HubInbound_S.Instance.GetPanValueEvt += GetPanValue;
    }
    #endregion
    #region UnSubscribeEvent
    /// <summary>
    /// Removal matches on the same instance and method, so this detaches what the constructor
    /// attached. Until it is called the singleton still holds this controller and keeps invoking
    /// it, so call it before the controller is discarded. Removing a handler that is not attached
    /// has no effect.
    /// </summary>
    public void UnSubscribleFromEvent()
    {
        HubInbound_S.Instance.PlayEvt -= Play;
        HubInbound_S.Instance.StopEvt -= Stop;
        HubInbound_S.Instance.RecordEvt -= Record;
        HubInbound_S.Instance.FastForwardEvt -= FastForward;
        HubInbound_S.Instance.RewindEvt -= Rewind;
        HubInbound_S.Instance.ReturnToBeginningEvt -= ReturnToBeginning;
        HubInbound_S.Instance.ReturnToEndEvt -= ReturnToEnd;
        HubInbound_S.Instance.UndoEvt -= Undo;
        HubInbound_S.Instance.RedoEvt -= Redo;
        HubInbound_S.Instance.ChannelMoveLeftEvt -= ChannelMoveLeft;
        HubInbound_S.Instance.ChannelMoveRightEvt -= ChannelMoveRight;
        HubInbound_S.Instance.BankLeftEvt -= BankLeft;
        HubInbound_S.Instance.BankRightEvt -= BankRight;
        HubInbound_S.Instance.GlobalVSelectEvt -= DoLR;
        HubInbound_S.Instance.GetAutoStatusEvt -= GetAutoStatus;
        HubInbound_S.Instance.ChangeAutomationModeEvt -= ChangeAutomationMode;
        HubInbound_S.Instance.ToggleTrimEvt -= ToggleTrim;
        HubInbound_S.Instance.TrackSelectEvt -= SelectTrack;
        HubInbound_S.Instance.PanEvt -= PanIncremental;
        HubInbound_S.Instance.PanNormalizedEvt -= PanNormalized;
        HubInbound_S.Instance.FaderTouchEvt -= FaderTouchRelease;
        HubInbound_S.Instance.ChangeConsoleModeEvt -= ChangeConsoleMode;
        HubInbound_S.Instance.FaderMoveEvt -= FaderMove;
        HubInbound_S.Instance.MuteEvt -= Mute;
        HubInbound_S.Instance.RecordReadyEvt -= TrackRecordReady;
        HubInbound_S.Instance.SoloEvt -= TrackSolo;
        HubInbound_S.Instance.FlipSendModeEvt -= DoFlipSendMode;
        HubInbound_S.Instance.FlipToReturnTrackModeEvt -= AbletonFlipMode;
        HubInbound_S.Instance.GetTrackNameEvt -= GetTrackNames;
        HubInbound_S.Instance.GetMasterVolEvt -= GetMasterVolValue;
        HubInbound_S.Instance.GetMasterPanEvt -= GetMasterPanValue;
        HubInbound_S.Instance.GetStateEvt -= GetState;
        HubInbound_S.Instance.GetTempoEvt -= GetSetTempo;
        HubInbound_S.Instance.GetTimeEvt -= GetSetTime;
        HubInbound_S.Instance.CuePrevEvt -= CuePrev;
        HubInbound_S.Instance.CueNextEvt -= CueNext;
        HubInbound_S.Instance.PlayContinueEvt -= PlayContinue;
        HubInbound_S.Instance.MasterVolFaderMoveEvt -= MasterVolFaderMove;
        HubInbound_S.Instance.MasterPanMovedEvt -= MasterPanNormalized;
        HubInbound_S.Instance.GetAllSendsEvt -= GetSends;
        HubInbound_S.Instance.GetTrackVolEvt -= GetVolValue;
        HubInbound_S.Instance.GetPanValueEvt -= GetPanValue;
        HubInbound_S.Instance.CueNextEvt -= CueNext;
        HubInbound_S.Instance.CuePrevEvt -= CuePrev;
        HubInbound_S.Instance.MasterVolFaderMoveEvt -= MasterVolFaderMove;
    }
    #endregion EventSubscription
    #region BackOrSendUpdates

    /// <summary>
    /// Required hook for a host reporting a transport state change; a subclass can pass the result
    /// on with OnTransportBase.
    /// </summary>
    public abstract void OnTransport(Transport transport, bool onOff);

    /// <summary>
    /// Required hook for reporting how many consoles exist; this class gives no default.
    /// </summary>
    public abstract void UpdateConsoleCount(int consoleCount);

    public virtual void OnTrackCount(int trackCount){

    }
    /// <summary>
    /// Inbound request for one track's volume on one console; the base does nothing, so no reply is
    /// sent unless a subclass overrides it.
    /// </summary>
    protected virtual void GetVolValue(int trackIndex, int consoleIndex){

    }
    protected virtual void GetPanValue(int trackIndex, int consoleIndex){

    }

    protected virtual void GetMasterPanValue(){

    }
    protected virtual void GetMasterVolValue(){

    }
    /// <summary>
    /// Empty outbound hook for send and return-track changes; with no Base helper for these here, a
    /// subclass does its own forwarding.
    /// </summary>
    public virtual void OnSendFaderMoved(int trackIndex, int SendNumber ,float value){
    }
    public virtual void OnRetVolFaderMoved(int trackIndex, float value){
    }
    public virtual void OnRetPan(int trackId, float normalizedValue){
    }
    public virtual void OnReturnMuteVolume(int trackIndex, bool onOff){
    }

    public virtual void OnRetSolo(int trackIndex, bool onOff){
    }

    public virtual void OnRetSendFaderMoved(int trackIndex, int sendNumber, float normalizedValue){
    }

    /// <summary>
    /// Forwards straight to HubOutbound_S with no overridable step, unlike the paired hook-and-Base
    /// methods.
    /// </summary>
    public void OnState(float tempoVal, int overdubVal){
        HubOutbound_S.Instance.InvokeOnState(tempoVal, overdubVal);
    }

    public void OnTempo(float tempo){
        HubOutbound_S.Instance.InvokeOnTempo(tempo);
    }
    
    public void OnUndo(){
        HubOutbound_S.Instance.InvokeOnUndoEvt();
    }

    public void OnRedo(){
        HubOutbound_S.Instance.InvokeOnRedoEvt();
    }
    public virtual void OnPing(){
    }
    public void OnTime(float value){
        HubOutbound_S.Instance.InvokeOnTime(value);
    }
    /// <summary>
    /// Empty by default; an override can forward through OnMasterMeterBase.
    /// </summary>
    public virtual void OnMasterMeter(AudioChannel leftOrRight, int peakValue = -1, float normalizedValue = -1){
    }
    /// <summary>
    /// The channel enum is sent as its int value, and the -1 defaults pass through unchanged when
    /// the caller omits the peak or normalized value.
    /// </summary>
    protected void OnMasterMeterBase(AudioChannel leftOrRight, int peakValue = -1, float normalizedValue = -1){
        HubOutbound_S.Instance.InvokeOnMasterMeteringEvt((int)leftOrRight, peakValue, normalizedValue);
    }
    public virtual void OnTrackMeter(int trackIndex, AudioChannel leftOrRight, int peakValue){
    }
    public virtual void OnReturnTrackMeter(int trackIndex, AudioChannel leftOrRight, int peakValue){
    }

    protected void OnFlipModeBase(bool isFliped){
        HubOutbound_S.Instance.InvokeOnFlipMode(isFliped);
    }

    public virtual void GetCurrentFlipMode(){
    }

    public virtual void OnPan(int trackId, float normalizedValue){

    }
    /// <summary>
    /// Sends the normalized pan for a track to the hub, with the track id passed as given and no
    /// range check here.
    /// </summary>
    protected void OnPanBase(int trackId, float normalizedValue){
        
        HubOutbound_S.Instance.InvokeOnNormalizedPan(trackId, normalizedValue);
    }

    public void OnMasterPan(float normalizedValue){
        HubOutbound_S.Instance.InvokeOnMasterPan(normalizedValue);
    }

    /// <summary>
    /// The automation mode is sent as its int enum value.
    /// </summary>
    public void OnGetAutoStatus(int trackIndex, AutoMode mode){
        HubOutbound_S.Instance.InvokeOnAutoMode(trackIndex, (int) mode);
    }


    /// <summary>
    /// The transport enum is cast to int for the outbound call.
    /// </summary>
    protected void OnTransportBase(ForieroEngine.MIDIUnified.SysEx.HostControl.Transport transport, bool onOff){
        HubOutbound_S.Instance.InvokeOnTransport((int) transport, onOff);
    }
    
    public virtual void OnTrackName(int trackIndex,string trackName){

    }
    /// <summary>
    /// Unlike the OnTrackName hook, this also takes a display position, which the subclass
    /// supplies.
    /// </summary>
    protected void OnTrackNameBase(int trackIndex, string trackName,int displayPosition){
        HubOutbound_S.Instance.InvokeOnTrackName(trackIndex, trackName, displayPosition);
    }


    public virtual void OnSolo(int trackIndex, bool onOff){

    }
    /// <summary>
    /// Forwards solo state without any check of the track index.
    /// </summary>
    public void OnSoloBase(int trackIndex, bool onOff){
        HubOutbound_S.Instance.InvokeOnSolo(trackIndex, onOff);
    }

    public virtual void OnMute(int trackIndex, bool onOff){

    }
    protected void OnMuteBase(int trackIndex, bool onOff){
        HubOutbound_S.Instance.InvokeOnMute(trackIndex, onOff);
    }

    public virtual void OnRecordReady(int trackIndex, bool onOff){

    }
    protected void OnRecordReadyBase(int trackIndex, bool onOff){
        HubOutbound_S.Instance.InvokeOnRecordReady(trackIndex, onOff);
    }

    protected void OnPeakLevelBase(int trackIndex, AudioChannel leftOrRight, int peakValue){
        HubOutbound_S.Instance.InvokeOnPeakLevel(trackIndex, (int)leftOrRight , peakValue);
    }

    /// <summary>
    /// Forwards the V-Pot ring state directly, with the mode sent as its int enum value.
    /// </summary>
    public void OnVPotLEDRing(int trackIndex,bool vpot_center_led, VPOTMode vPOTMode, int vpot_position){
        HubOutbound_S.Instance.InvokeOnVpotLEDRing(trackIndex, vpot_center_led, (int)vPOTMode, vpot_position);
    }

    public virtual void OnFaderMoved(int trackIndex, float normalizedValue){

    }
    protected void OnFaderMovedBase(int trackIndex, float normalizedValue){
        HubOutbound_S.Instance.InvokeOnFaderMoved(trackIndex, normalizedValue);
    }

    public void OnMasterVolFaderMoved(float value){
        HubOutbound_S.Instance.InvokeOnMasterVolumeFaderMove(value);
    }
    #endregion


    #region BaseClassAbstractHostMethod
    /// <summary>
    /// Empty by default; a subclass can override it to request full state from the host.
    /// </summary>
    public virtual void GetEverything(){

    }

    /// <summary>
    /// Reports not connected unless a subclass overrides it.
    /// </summary>
    public virtual bool IsDawControllerConnected(){
        return false;
    }
    public virtual void DisconnectAllHost(){

    }
    public virtual void CreateAndConnectHosts(){

    }
    /// <summary>
    /// Transport and navigation hooks from here on are called by the inbound events and do nothing
    /// unless overridden.
    /// </summary>
    protected virtual void Play(){

    }
    protected virtual void PlayContinue(){

    }
    protected virtual void Stop(){

    }
    protected virtual void Record(){

    }
    protected virtual void FastForward(bool onOff){

    }
    protected virtual void Rewind(bool onOff){

    }
    protected virtual void ReturnToBeginning(){

    }
    protected virtual void ReturnToEnd(){

    }
    protected virtual void Undo(){

    }
    protected virtual void Redo(){

    }
    protected virtual void CueNext(){

    }
    protected virtual void CuePrev(){

    }
    protected virtual void MasterVolFaderMove(float normalizedValue){

    }
    protected virtual void ChannelMoveLeft(){

    }
    protected virtual void ChannelMoveRight(){

    }
    protected virtual void BankLeft(){

    }
    protected virtual void BankRight(){

    }
    /// <summary>
    /// A console index of -1 stands for every console: DoLR(-1) calls GlobalVSelectAllConsole and
    /// returns, while DoLR(2) calls GlobalVSelect(2). Any other negative value is passed on to
    /// GlobalVSelect unchanged.
    /// </summary>
    public void DoLR(int consoleIndex){
        if(consoleIndex == -1){
            GlobalVSelectAllConsole();
            return;
        }
        GlobalVSelect(consoleIndex);
    }
    protected virtual void GlobalVSelect(int consoleIndex){

    }
    protected virtual void GlobalVSelectAllConsole(){

    }

    protected virtual void ChangeConsoleMode(int consoleIndex, int sendModeEnum){

    }
    /// <summary>
    /// The mode arrives here as a SendMode enum, but UpdateCurrentModeBase takes an int, so an
    /// override that forwards must cast it.
    /// </summary>
    protected virtual void UpdateCurrentMode(int consoleIndex, SendMode currentMode){

    }
    public virtual void GetCurrentFaderMode(){

    }

    /// <summary>
    /// Sends the console index and mode number to the hub as given.
    /// </summary>
    protected void UpdateCurrentModeBase(int consoleIndex, int currentSendMode){
        HubOutbound_S.Instance.InvokeOnCurrentModeUpdate(consoleIndex, currentSendMode);
    }
    /// <summary>
    /// Same -1 rule as DoLR: -1 flips every console through FlipSendModeAllConsole; any other value
    /// flips only that console.
    /// </summary>
    public void DoFlipSendMode(int consoleIndex){
        if(consoleIndex == -1){
            FlipSendModeAllConsole();
            return;
        }
        FlipSendMode(consoleIndex);
    }
    protected virtual void FlipSendMode(int consoleIndex){

    }
    protected virtual void FlipSendModeAllConsole(){

    }
    protected virtual void AbletonFlipMode(){

    }

    /// <summary>
    /// Bound directly to the tempo event, so an override receives the event's float value as is.
    /// </summary>
    public virtual void GetSetTempo(float normalizedValue){

    }
    public virtual void GetSetTime(float normalizedValue){

    }

    protected virtual void GetState(){

    }

    protected virtual void GetTrackCount(){

    }

    protected virtual void GetTrackNames(){

    }
    /// <summary>
    /// The on/off state arrives as an int here, unlike the bool used by the touch event and the
    /// outbound calls; ConvertToBoolInt maps a bool back to that form.
    /// </summary>
    protected virtual void Mute(int consoleIndex, int trackId, int onOff){

    }
    protected virtual void TrackRecordReady(int consoleIndex, int trackId, int onOff){

    }
    protected virtual void TrackSolo(int consoleIndex, int trackId, int onOff){

    }
    /// <summary>
    /// true calls FaderTouch and false calls FaderRelease, with the same console and track passed
    /// to either.
    /// </summary>
    private void FaderTouchRelease(int consoleIndex, int trackId, bool onOff){
        
        if(onOff){
            FaderTouch(consoleIndex, trackId);
        }else{
            FaderRelease(consoleIndex, trackId);
        }
    }
    protected virtual void FaderTouch(int consoleIndex, int trackId){

    }
    protected virtual void FaderRelease(int consoleIndex, int trackId){

    }
    protected virtual void FaderMove(int consoleIndex, int trackId, float normalizedValue){

    }

    protected virtual void GetMuteStatus(int trackIndex){

    }
    protected virtual void GetSoloStatus(int trackIndex){

    }
    protected virtual void GetRecordStatus(int trackIndex){

    }

    /// <summary>
    /// Called with a track, a send and a console index; empty unless overridden.
    /// </summary>
    protected virtual void GetSends(int trackId, int sendId, int consoleIndex){

    }
    /// <summary>
    /// Pan by direction and tick count, as opposed to PanNormalized, which sets an absolute
    /// normalized position.
    /// </summary>
    protected virtual void PanIncremental(int consoleIndex, int trackId, int direction, int tick){

    }
    protected virtual void PanNormalized(int consoleIndex, int trackId, float normalizedValue){

    }

    protected virtual void MasterPanNormalized(float normalizedValue){

    }

    protected virtual void SelectTrack(int consoleIndex, int trackId){

    }
    protected virtual void ChangeAutomationMode(int consoleIndex, int trackId, int autoMode){

    }
    protected virtual void ToggleTrim(int consoleIndex, int trackId){

    }

    protected virtual void GetAutoStatus(){

    }
    #endregion
    /// <summary>
    /// Maps true to 1 and false to 0, matching the int on/off form used by the inbound track
    /// handlers.
    /// </summary>
    protected int ConvertToBoolInt(bool onOff){
        if (onOff){return 1;} else {return 0;}
    }
}
