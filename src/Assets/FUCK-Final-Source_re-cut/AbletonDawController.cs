/*
 * Connects a VR mixing console, built from 8-channel consoles, to Ableton over OSC. Receiver
 * methods take events indexed by Ableton track number and subtract trackIndexOffset to get a
 * display slot. They drop events outside the visible window and events from the inactive
 * normal/return mode, then forward the rest to the base-class handlers. Sender methods turn a
 * console and channel pair into an Ableton track index and call abletonManager.abletonOSCSender.
 * Navigation, mode changes and flips all rely on the shared offset, IsInReturnTrackMode and
 * currentMode, and each one calls GetEverything to refresh every visible slot.
 */
using System;
using System.Runtime;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using LanleVik.Profiles;
using LanleVik.Utilities;


namespace LanleVik.Profiles
{
	public class AbletonDawController : DawControllerBase
	{
		/// <summary>
		/// Taken from the profile manager in the constructor. Every sender goes through its
		/// abletonOSCSender, and its GameObject is activated on connect and deactivated on
		/// disconnect.
		/// </summary>
		private AbletonManager abletonManager;

		/// <summary>
		/// Number of visible slots, 8 per console, so valid slots run from 0 to numberOfTrackInVR -
		/// 1; the initial 16 is overwritten in CreateAndConnectHosts.
		/// </summary>
		int numberOfTrackInVR = 16; //should update when console count is updated
		/// <summary>
		/// Set by OnTrackCount; it bounds scrolling in ChannelMoveRight and BankRight, and it
		/// decides which slots MimicEmptyTrack* blanks.
		/// </summary>
		int totalNumberOfTracks = 8; //should everytime we get tracknames 
		/// <summary>
		/// When true, receivers accept only the return-track callbacks and senders address return
		/// tracks; AbletonFlipMode toggles it.
		/// </summary>
		bool IsInReturnTrackMode;


		// These are handled by Nudge
		int trackIndexOffset;


		/// <summary>
		/// Starts at construction time, so the first OnPing measures its gap from when the
		/// controller was created.
		/// </summary>
		float lastTimePinged = Time.time;
		bool isReady;
		bool isRecording;

		/// <summary>
		/// VOL makes faders show and set volume; any other value selects send number
		/// (int)currentMode - 1.
		/// </summary>
		ForieroEngine.MIDIUnified.SysEx.HostControl.SendMode currentMode;

		public AbletonDawController(HubDawProfileManager hubDawProfileMananger) : base(hubDawProfileMananger, DAWProfile.Ableton_OSC)
		{
			abletonManager = hubDawProfileMananger.abletonManager;

			// Connects as soon as the controller is built, so the hub's console count must already
			// be available.
			CreateAndConnectHosts();
		}

		public override bool IsDawControllerConnected()
		{
			return isReady;
		}
		public override void CreateAndConnectHosts()
		{
			// For example, 2 consoles give 16 visible slots.
			numberOfTrackInVR = 8 * hubDawProfileMananger.GetConsoleCount();

			abletonManager.gameObject.SetActive(true);
			abletonManager.ConnectToAbleton();

			// Only requests are sent here; totalNumberOfTracks keeps its default of 8 until
			// OnTrackCount stores the reply.
			GetTrackCount();
			GetTrackNames();
		}
		public override void DisconnectAllHost()
		{
			// Stop is sent twice, the same sequence ReturnToBeginning uses.
			Stop();
			Stop();

			if (abletonManager != null)
			{
				abletonManager.DisconnectFromAbleton();
				abletonManager.gameObject.SetActive(false);
			}
		}
		public override void UpdateConsoleCount(int consoleCount)
		{
			// Reads the count from the hub rather than from the consoleCount argument.
			numberOfTrackInVR = 8 * hubDawProfileMananger.GetConsoleCount();
		}

		public override void OnPing()
		{
			// The gap is measured from the previous ping. Pings at t=10 and t=16 leave a 6-second
			// gap, which marks the connection as lost; the next ping within 5 seconds restores it.
			if (Time.time - lastTimePinged > 5) // assume ableton is disconnected
			{
				isReady = false;
				hubDawProfileMananger.SetMasterConnectionIndicator(DefaultSettings.IndicatorNegativeColor);
				hubDawProfileMananger.ToggleDisconnectChallengeAndResetButton(false);
			}
			else
			{
				isReady = true;
				hubDawProfileMananger.SetMasterConnectionIndicator(DefaultSettings.IndicatorPositiveColor);
				hubDawProfileMananger.ToggleDisconnectChallengeAndResetButton(true);
			}

			// Updated on both branches, so each ping is judged only against the one before it.
			lastTimePinged = Time.time;
		}


		#region Receivers
		//AbletonOSCReceiver Wrappers:



		int CalculateOffsettedTrackIndex(int trackIndex)
		{
			// Maps an Ableton index to a display slot: with offset 3, Ableton track 5 shows in
			// slot 2.
			return trackIndex - trackIndexOffset;
		}

		bool IsOutOfRange(int newTrackIndex, int trackIndex)
		{
			// With 16 slots and offset 3, only Ableton tracks 3 to 18 pass: track 2 maps to -1 and
			// track 19 maps to 16. The raw index is also checked against the stored track count.
			if (newTrackIndex < 0 || newTrackIndex > numberOfTrackInVR - 1 || trackIndex > totalNumberOfTracks)
			{
				return true; // an extra check for return tracks
			}
			return false;
		}
		public override void OnTrackCount(int trackCount)
		{
			totalNumberOfTracks = trackCount;
		}

		public override void OnTrackName(int trackIndex, string trackName)
		{
			if (IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			int pan_fader_sends_rec_id = 0;
			// Row id 0 carries the track name; ChangeConsoleMode writes the mode label with id 1.
			OnTrackNameBase(newTrackIndex, trackName, pan_fader_sends_rec_id);
		}

		public override void OnRetVolFaderMoved(int trackIndex, float value)
		{
			if (!IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnFaderMovedBase(newTrackIndex, value);
		}



		public override void OnFaderMoved(int trackIndex, float normalizedValue)
		{
			if (IsInReturnTrackMode) //do nothing
				return;
			// In normal mode a volume reply reaches the fader only in VOL mode; in send modes
			// OnSendFaderMoved drives the fader instead.
			if (!IsInReturnTrackMode && currentMode != ForieroEngine.MIDIUnified.SysEx.HostControl.SendMode.VOL)
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnFaderMovedBase(newTrackIndex, normalizedValue);
		}


		public override void OnRetPan(int trackIndex, float normalizedValue)
		{
			if (!IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnPanBase(newTrackIndex, normalizedValue);
		}

		public override void OnPan(int trackIndex, float normalizedValue)
		{
			if (IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnPanBase(newTrackIndex, normalizedValue);
		}

		public override void OnReturnMuteVolume(int trackIndex, bool onOff)
		{
			if (!IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnMuteBase(newTrackIndex, onOff);
		}

		public override void OnMute(int trackIndex, bool onOff)
		{
			if (IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnMuteBase(newTrackIndex, onOff);
		}

		public override void OnSolo(int trackIndex, bool onOff)
		{
			if (IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnSoloBase(newTrackIndex, onOff);
		}

		public override void OnRetSolo(int trackIndex, bool onOff)
		{
			if (!IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnSoloBase(newTrackIndex, onOff);
		}
		public override void OnSendFaderMoved(int trackIndex, int sendNumber, float normalizedValue)
		{
			if (IsInReturnTrackMode) //do nothing
				return;

			// Only the send that matches the fader mode updates the fader; for example, mode value
			// 2 accepts send 1 only.
			if (sendNumber != (int)currentMode - 1)// because current mode 1 = A
				return;
			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnFaderMovedBase(newTrackIndex, normalizedValue);
		}

		public override void OnRetSendFaderMoved(int trackIndex, int sendNumber, float normalizedValue)
		{
			if (!IsInReturnTrackMode) //do nothing
				return;

			if (sendNumber != (int)currentMode - 1)// because current mode 1 = A
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnFaderMovedBase(newTrackIndex, normalizedValue);
		}

		public override void OnRecordReady(int trackIndex, bool onOff)
		{
			if (IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnRecordReadyBase(newTrackIndex, onOff);

			// Arming also sets the slot's automation display: armed shows Write, disarmed shows
			// Off.
			if (onOff)// record is on 
				OnGetAutoStatus(newTrackIndex, ForieroEngine.MIDIUnified.SysEx.HostControl.AutoMode.Write);
			else
				OnGetAutoStatus(newTrackIndex, ForieroEngine.MIDIUnified.SysEx.HostControl.AutoMode.Off);
		}

		// dynamic 
		public override void OnMasterMeter(ForieroEngine.MIDIUnified.SysEx.HostControl.AudioChannel leftOrRight, int peakLevel, float normalizedValue)
		{
			// The master meter is passed on without any mode or offset filtering.
			OnMasterMeterBase(leftOrRight,peakLevel,normalizedValue);
		}

		public override void OnReturnTrackMeter(int trackIndex, ForieroEngine.MIDIUnified.SysEx.HostControl.AudioChannel leftOrRight, int peakValue)
		{
			if (!IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnPeakLevelBase(newTrackIndex, leftOrRight, peakValue);
		}
		public override void OnTrackMeter(int trackIndex, ForieroEngine.MIDIUnified.SysEx.HostControl.AudioChannel leftOrRight, int peakValue)
		{
			if (IsInReturnTrackMode) //do nothing
				return;

			int newTrackIndex = CalculateOffsettedTrackIndex(trackIndex);
			if (IsOutOfRange(newTrackIndex, trackIndex))
				return;

			OnPeakLevelBase(newTrackIndex, leftOrRight, peakValue);
		}



		// static
		public override void OnTransport(ForieroEngine.MIDIUnified.SysEx.HostControl.Transport transport, bool onOff)
		{
			if (transport == ForieroEngine.MIDIUnified.SysEx.HostControl.Transport.Record)
				isRecording = onOff;
			OnTransportBase(transport, onOff);
		}
		#endregion // Receivers

		#region SENDERS
		//AbletonOSCSender Wrappers:

		protected override void Play()
		{
			abletonManager.abletonOSCSender.Play();
		}

		protected override void PlayContinue()
		{
			abletonManager.abletonOSCSender.PlayContinue();
		}

		protected override void Stop()
		{
			abletonManager.abletonOSCSender.Stop();
		}

		protected override void Record()
		{

			// Sends the negated record flag; if the last report was not recording, this asks
			// Ableton to start recording.
			abletonManager.abletonOSCSender.Record(ConvertToBoolInt(!isRecording));
		}

		protected override void FastForward(bool onOff)
		{
			// not implemented
		}

		protected override void Rewind(bool onOff)
		{
			// not implemented
		}

		protected override void ReturnToBeginning()
		{
			// Sends the same double Stop that DisconnectAllHost uses.
			Stop();
			Stop();

		}

		protected override void ReturnToEnd()
		{
			// not implemented

		}

		protected override void Undo()
		{
			abletonManager.abletonOSCSender.Undo();
		}

		protected override void Redo()
		{
			abletonManager.abletonOSCSender.Redo();
		}

		protected override void CueNext()
		{
			abletonManager.abletonOSCSender.CueNext();
		}

		protected override void CuePrev()
		{
			abletonManager.abletonOSCSender.CuePrev();
		}

		protected override void MasterVolFaderMove(float normalizedValue)
		{
			abletonManager.abletonOSCSender.MasterVolume(normalizedValue);
		}

		protected override void MasterPanNormalized(float normalizedValue)
		{
			// Converts the 0..1 control value into the -1..1 pan range before sending.
			abletonManager.abletonOSCSender.MasterPan(ConvertNormalizedValue(normalizedValue));
		}


		protected override void GetMuteStatus(int trackIndex)
		{
			if (IsInReturnTrackMode)
			{
				// Every getter sends the setter's message with an out-of-range value: -1 for
				// on/off states, -1f for volume and -2f for pan, which lies outside the -1..1
				// range that pan setters send.
				abletonManager.abletonOSCSender.ReturnMute(trackIndex, -1);
			}
			else
			{
				abletonManager.abletonOSCSender.Mute(trackIndex, -1);
			}
		}

		protected override void GetSoloStatus(int trackIndex)
		{
			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.ReturnSolo(trackIndex, -1);

			}
			else
			{
				abletonManager.abletonOSCSender.Solo(trackIndex, -1);
			}

		}

		protected override void GetRecordStatus(int trackIndex)
		{
			// No arm request is sent in return mode.
			if (!IsInReturnTrackMode)
				abletonManager.abletonOSCSender.Arm(trackIndex, -1);
		}
		protected override void GetVolValue(int trackIndex, int consoleIndex = -1)
		{
			int abletonTrackIndex = trackIndex;
			// A consoleIndex of -1 means trackIndex is already an Ableton index, which is how
			// GetEverything calls this method.
			if (consoleIndex != -1)
				abletonTrackIndex = ConsoleComboToTrack(consoleIndex, trackIndex);

			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.ReturnVolume(abletonTrackIndex, -1f);
			}
			else
			{
				abletonManager.abletonOSCSender.Volume(abletonTrackIndex, -1f);
			}
		}
		protected override void GetPanValue(int trackIndex, int consoleIndex = -1)
		{
			int abletonTrackIndex = trackIndex;
			if (consoleIndex != -1)
				abletonTrackIndex = ConsoleComboToTrack(consoleIndex, trackIndex);

			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.RetPan(abletonTrackIndex,-2f);
			}
			else
			{
				abletonManager.abletonOSCSender.Pan(abletonTrackIndex,-2f);
			}

		}

		protected override void Mute(int consoleIndex, int trackId, int onOff)
		{
			// Converts the console and channel pair to an Ableton index that includes the current
			// scroll offset.
			int abletonTrackIndex = ConsoleComboToTrack(consoleIndex, trackId);

			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.ReturnMute(abletonTrackIndex, onOff);

			}
			else
			{
				abletonManager.abletonOSCSender.Mute(abletonTrackIndex, onOff);
			}
		}

		protected override void TrackRecordReady(int consoleIndex, int trackId, int onOff)
		{
			int abletonTrackIndex = ConsoleComboToTrack(consoleIndex, trackId);

			abletonManager.abletonOSCSender.Arm(abletonTrackIndex, onOff);
		}

		protected override void TrackSolo(int consoleIndex, int trackId, int onOff)
		{
			int abletonTrackIndex = ConsoleComboToTrack(consoleIndex, trackId);

			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.ReturnSolo(abletonTrackIndex, onOff);

			}
			else
			{
				abletonManager.abletonOSCSender.Solo(abletonTrackIndex, onOff);
			}
		}

		protected override void FaderMove(int consoleIndex, int trackId, float normalizedValue)
		{
			int abletonTrackIndex = ConsoleComboToTrack(consoleIndex, trackId);

			// VOL moves the track volume; any other mode moves send (int)currentMode - 1 of the
			// same track.
			if (currentMode == ForieroEngine.MIDIUnified.SysEx.HostControl.SendMode.VOL)
				VolFaderMove(abletonTrackIndex, normalizedValue);
			else
				SendFaderMove(abletonTrackIndex, normalizedValue, (int)currentMode - 1); // because Ableton starts sends from 0
		}

		void VolFaderMove(int trackIndex, float normalizedValue)
		{
			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.ReturnVolume(trackIndex, normalizedValue);
			}
			else
			{
				abletonManager.abletonOSCSender.Volume(trackIndex,normalizedValue);
			}


		}


		void SendFaderMove(int trackIndex, float normalizedValue, int sendId)
		{
			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.RetSend(trackIndex, sendId, normalizedValue);
			}
			else
			{
				abletonManager.abletonOSCSender.Send(trackIndex, sendId, normalizedValue);
			}
		}
		protected override void PanNormalized(int consoleIndex, int trackId, float normalizedValue)
		{
			int abletonTrackIndex = ConsoleComboToTrack(consoleIndex, trackId);

			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.RetPan(abletonTrackIndex, ConvertNormalizedValue(normalizedValue));
			}
			else
			{
				abletonManager.abletonOSCSender.Pan(abletonTrackIndex, ConvertNormalizedValue(normalizedValue));
			}
		}

		protected override void SelectTrack(int consoleIndex, int trackId)
		{

		}

		protected override void GetTrackCount()
		{
			abletonManager.abletonOSCSender.GetTrackCount();
		}

		protected override void GetTrackNames()
		{
			if (IsInReturnTrackMode)
			{
				int displayPosition = 0;
				// Return-mode names are generated locally instead of being requested. Slot i -
				// offset is labelled "Return " + (i + 1), so with offset 2, slot 0 reads "Return
				// 3".
				for (int i = trackIndexOffset; i < numberOfTrackInVR + trackIndexOffset; i++)
				{
					HubOutbound_S.Instance.InvokeOnTrackName(CalculateOffsettedTrackIndex(i), "Return " + (i + 1), displayPosition);
				}
			}
			else
			{
				abletonManager.abletonOSCSender.GetTrackNames();
			}
		}

		protected override void ChannelMoveLeft()
		{
			// Requests a fresh count, but the clamp below uses the value that is already stored.
			GetTrackCount();
			trackIndexOffset--;
			// Keeps the offset from dropping below the first Ableton track.
			if (trackIndexOffset < 0)
				trackIndexOffset = 0;

			GetEverything();

			MimicEmptyTrackOnNudge();



		}

		protected override void ChannelMoveRight()
		{
			GetTrackCount();
			trackIndexOffset++;
			// Keeps at least the last Ableton track in slot 0; for example, with 10 tracks the
			// offset stops at 9.
			if (trackIndexOffset > totalNumberOfTracks - 1)
				trackIndexOffset = totalNumberOfTracks - 1; // caution!

			GetEverything();

			// GetEverything refreshes the slots that have tracks; this call then blanks the first
			// slot that no longer has a track.
			MimicEmptyTrackOnNudge();



		}

		protected override void BankLeft()
		{
			GetTrackCount();
			// Scrolls by one console width of 8 channels.
			trackIndexOffset -= 8;
			if (trackIndexOffset < 0)
				trackIndexOffset = 0;

			GetEverything();

			// A bank jump can leave several slots without tracks, so every slot from the first
			// empty one onward is blanked.
			MimicEmptyTrackOnBank();

		}

		protected override void BankRight()
		{
			GetTrackCount();
			trackIndexOffset += 8;
			if (trackIndexOffset > totalNumberOfTracks - 1)
				trackIndexOffset = totalNumberOfTracks - 1;

			GetEverything();

			MimicEmptyTrackOnBank();
		}

		protected override void ChangeConsoleMode(int consoleIndex, int sendModeEnum)
		{

			// The integer is cast to the enum without any range check.
			currentMode = (ForieroEngine.MIDIUnified.SysEx.HostControl.SendMode)sendModeEnum;
			GetEverything();

			UpdateCurrentModeBase(-1, (int)currentMode); // or 0 sendMode.VOL

			// Labels each visible slot's row 1 with the mode name, for example "VOL".
			for (int i = trackIndexOffset; i < numberOfTrackInVR + trackIndexOffset; i++)
			{
				OnTrackNameBase(CalculateOffsettedTrackIndex(i), currentMode.ToString(), 1);
			}
		}


		public override void GetCurrentFaderMode()
		{

			UpdateCurrentModeBase(-1, (int)currentMode); // or 0 sendMode.VOL
		}


		public override void GetEverything()
		{
			GetTrackNames();
			GetMasterPanValue();
			GetMasterVolValue();

			// Works with raw Ableton indices from offset up to offset + numberOfTrackInVR - 1;
			// receivers map the replies back to slots.
			for (int i = trackIndexOffset; i < numberOfTrackInVR + trackIndexOffset; i++)
			{
				GetPanValue(i);
				GetSoloStatus(i);
				GetMuteStatus(i);
				GetRecordStatus(i);

				if (currentMode == ForieroEngine.MIDIUnified.SysEx.HostControl.SendMode.VOL)
					GetVolValue(i);
				else
					GetSends(i, (int)currentMode - 1); // because current mode 1 =A

			}

		}

		void MimicEmptyTrackOnNudge()
		{
			// With 10 tracks and offset 4, slot 6 is the first slot without a track and is the
			// only one blanked here.
			int totalNumberOfUncoveredTrack = (totalNumberOfTracks - trackIndexOffset);
			SendDefaultValues(totalNumberOfUncoveredTrack);
		}

		void MimicEmptyTrackOnBank()
		{
			// With 10 tracks, offset 8 and 16 slots, this blanks slots 2 through 15.
			for (int i = totalNumberOfTracks - trackIndexOffset; i < numberOfTrackInVR; i++)
			{
				SendDefaultValues(i);
			}
		}

		void SendDefaultValues(int trackIndex)
		{
			// Indices outside the visible slots are ignored, so a negative start from
			// MimicEmptyTrack* does nothing.
			if (trackIndex > numberOfTrackInVR - 1 || trackIndex < 0)
				return;

			// An empty slot shows a blank name, centred pan (0.5), fader at 0 and every flag off.
			OnTrackNameBase(trackIndex, "    ", 0);
			OnPanBase(trackIndex, 0.5f);
			OnFaderMovedBase(trackIndex, 0f);
			OnSoloBase(trackIndex, false);
			OnMuteBase(trackIndex, false);
			OnRecordReadyBase(trackIndex, false);
		}
		protected override void GetMasterPanValue()
		{
			abletonManager.abletonOSCSender.MasterPan(-2f);
		}

		protected override void GetMasterVolValue()
		{
			abletonManager.abletonOSCSender.MasterVolume(-1f);
		}

		protected override void GetState()
		{
			abletonManager.abletonOSCSender.GetState();
		}



		public override void GetSetTempo(float normalizedValue)
		{
			// A negative value requests the current tempo; any other value sets it.
			if (normalizedValue < 0)
				abletonManager.abletonOSCSender.GetTempo();
			else
				abletonManager.abletonOSCSender.Tempo(normalizedValue);
		}

		public override void GetSetTime(float normalizedValue)
		{
			// Uses the same rule as GetSetTempo: a negative value requests the time and any other
			// value sets it.
			if (normalizedValue < 0)
				abletonManager.abletonOSCSender.GetTime();
			else
				abletonManager.abletonOSCSender.Time(normalizedValue);
		}

		protected override void GetSends(int trackIndex, int sendId, int consoleIndex = -1)
		{
			int abletonTrackIndex = trackIndex;
			if (consoleIndex != -1)
				abletonTrackIndex = ConsoleComboToTrack(consoleIndex, trackIndex);
			if (IsInReturnTrackMode)
			{
				abletonManager.abletonOSCSender.GetRetSends(abletonTrackIndex, sendId);
			}
			else
			{
				abletonManager.abletonOSCSender.GetSends(abletonTrackIndex, sendId);
			}
		}

		protected override void AbletonFlipMode()
		{
			// Flips the mode first, so GetEverything queries the new set of tracks, and only then
			// tells the base class about the change.
			IsInReturnTrackMode = !IsInReturnTrackMode;
			GetEverything();

			OnFlipModeBase(IsInReturnTrackMode);
		}

		public override void GetCurrentFlipMode()
		{

			OnFlipModeBase(IsInReturnTrackMode);
		}


		int ConsoleComboToTrack(int consoleId, int inTrackId)
		{

			// For example, console 1, channel 2 with offset 3 gives Ableton track 13.
			return (consoleId * 8) + inTrackId + trackIndexOffset;
		}
		#endregion // Senders
		#region Utils
		float ConvertNormalizedValue(float zeroToOneValue)
		{
			// Maps 0 to -1, 0.5 to 0 and 1 to 1; Mathf.Lerp clamps its input to 0..1, so
			// out-of-range values stop at the ends.
			return Mathf.Lerp(-1, 1, zeroToOneValue);
		}
		#endregion // Utils
	}
}
