/*
 * Declares both directions of a control-surface link. The settable Action properties are callbacks
 * through which an implementation reports state: switch states, fader values, V-Pot turns and LED
 * rings, peak levels, track names and automation modes. The void methods issue commands the other
 * way, from transport and banking to per-track switches, faders, V-Pots, and send or automation
 * modes. No method returns a value, so every answer reaches the caller only through one of the
 * callbacks.
 */
using System;

namespace ForieroEngine.MIDIUnified.SysEx.HostControl
{
    public interface IHostControl
    {
        /// <summary>
        /// These are properties rather than events, so assigning one replaces the current handler.
        /// Use += to keep earlier handlers and add another.
        /// </summary>
        Action<bool> OnIsOffline { get; set; }
        Action<TrackID, SwitchState> OnRecordReady { get; set; }
        Action<TrackID, SwitchState> OnSolo { get; set; }
        Action<TrackID, SwitchState> OnMute { get; set; }
        Action<TrackID, SwitchState> OnAuto { get; set; }
        Action<TrackID, float> OnFader { get; set; }
        Action<TrackID, int> OnVPot { get; set; }
        Action<TrackID, bool, VPOTMode, int> OnVPotLedRing { get; set; }
        Action<Transport, SwitchState> OnTransport { get; set; }
        Action<TrackID, AudioChannel, int> OnPeakLevel { get; set; }
        Action<TrackID, string> OnTrackName { get; set; }
        Action<TrackID, AutoMode, bool> OnAutoMode { get; set; }
        Action<TrackID, AutoMode> OnAutoModeAnswer { get; set; }

        void Connect();
        void Disconnect();

        void Play();
        void Stop();
        void Record();
        void FastForward(bool onOff);
        void Rewind(bool onOff);
        void ReturnToBeginning();
        void ReturnToEnd();
        void Undo();

        void ChannelMoveLeft();
        void ChannelMoveRight();
        void BankLeft();
        void BankRight();

        void MuteTrack(TrackID trackID);
        void SoloTrack(TrackID trackID);
        void RecordReadyTrack(TrackID trackID);
        void SelectTrack(TrackID trackID);
        void MoveFader(TrackID trackID, float value);
        void FaderPressed(TrackID trackID);
        void FaderReleased(TrackID trackID);
        void MoveVPot(TrackID trackID, VPOTDirection direction, int tick);
        void GlobalVSelect();

        void ToggleTrackMode();
        void ToggleSendMode();
        void SelectSendMode(SendMode sendMode);
        void ChangeAutomationPerTrack(TrackID trackId, AutoMode autoMode);
        void GetAutoState();
    }
}
