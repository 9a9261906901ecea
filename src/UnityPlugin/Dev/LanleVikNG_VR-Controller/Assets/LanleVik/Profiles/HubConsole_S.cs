/*
 * Relays one HUI host-control connection to the shared DAW controller, adding this console's index
 * to each inbound event. The constructor subscribes to the hub's tool-toggle event.
 * CreateHostControl builds the host control and wires the offline and transport handlers. Fader,
 * meter, switch, name and v-pot handlers are attached only while the console tool is toggled on.
 * CreateHostControl must run before Connect, and Disconnect detaches every handler before closing
 * the host connection.
 */
using ForieroEngine.MIDIUnified.SysEx.HostControl;
using LanleVik.Utilities;
using System;
using UnityEngine;

namespace LanleVik.Profiles
{
    [Serializable]
  public class HubConsole
  {

    #region FIELDS
    // Late Init'ed Stuff
    private HUIMCUDawController dawController;
    /// <summary>
    /// Null until CreateHostControl runs. While it is null, Connect only logs an error and
    /// Disconnect only drops the hub subscription.
    /// </summary>
    public IHostControl iHostControl;
    public int consoleIndex;
    /// <summary>
    /// Holds the inverse of the last value passed to OnIsOffline.
    /// </summary>
    [SerializeField] private bool isConnected;
    public SendMode currentFaderMode;
    public TrackID currentlySelectedTrack = TrackID.Undefined;
    #endregion

    /// <summary>
    /// Subscribing here lets the hub singleton reference this instance until Disconnect removes the
    /// handler.
    /// </summary>
    public HubConsole(HUIMCUDawController dawController, int consoleIndex)
    {
      this.dawController = dawController;
      this.consoleIndex = consoleIndex;
      SubscribeToHubEvents();
    }
    #region HOST_CONTROL_INBOUND
    private void OnVPot(TrackID trackID, int value)
    {
      // A raw v-pot value is passed on as an LED ring position, with the centre LED off and
      // single-dot mode.
      dawController.OnVPotLEDRing(consoleIndex,  trackID, false, VPOTMode.SingleDot, value);
    }
    public void OnTransport(Transport transport, SwitchState state)
    {
      dawController.OnTransport(transport, state);
    }
    public void OnAutoModeAnswer(TrackID trackID, AutoMode autoMode)
    {
      dawController.OnAutoModeAnswer(consoleIndex, trackID, autoMode);
    }

    private void OnAutoMode(TrackID trackID, AutoMode autoMode, bool onOff)
    {

    }
    private void OnAutoFlash(TrackID trackID, SwitchState state)
    {

    }
    public void OnIsOffline(bool isOffline)
    {
      // For example, OnIsOffline(true) stores false and reports the console as disconnected.
      isConnected = !isOffline;
      dawController.OnConnected(consoleIndex, isConnected);
    }
    public void OnTrackName(TrackID trackID, string trackName)
    {
      dawController.OnTrackName(consoleIndex, trackID, trackName);
    }
    public void OnSolo(TrackID trackID, SwitchState status)
    {
      dawController.OnSolo(consoleIndex, trackID, status);
    }
    public void OnMute(TrackID trackID, SwitchState status)
    {
      dawController.OnMute(consoleIndex ,trackID, status);
    }
    public void OnRecordReady(TrackID trackID, SwitchState status)
    {
      dawController.OnRecordReady(consoleIndex ,trackID, status);
    }
    public void OnPeakLevel(TrackID trackID, AudioChannel leftOrRight, int peakValue)
    {
      dawController.OnTrackMeter(consoleIndex, trackID, leftOrRight, peakValue);
    }

    public void OnVPotLEDRing(TrackID vpot_id, bool vpot_center_led, VPOTMode vPOTMode, int vpot_position)
    {
      dawController.OnVPotLEDRing(consoleIndex, vpot_id, vpot_center_led, vPOTMode, vpot_position);
    }
    public void OnFaderMoved(TrackID trackID, float normalizedValue)
    {
      dawController.OnFaderMoved(consoleIndex, trackID, normalizedValue);
    }
    #endregion



    public void Connect()
    {
      if (iHostControl == null)
      {
        Debug.LogError("iHostControl is null");
        return;
      }
      iHostControl.Connect();
    }

    public void Disconnect()
    {
      if (iHostControl == null)
      {
        UnSubscribeFromHubEvents();
        return;
      }
      // When the recorded mode is not Track, one mode toggle is sent before the handlers are
      // removed and the connection closes.
      if (currentFaderMode != SendMode.Track)
      {
        iHostControl.ToggleTrackMode();
      }
      UnSubscribeFromConsoleEvents();
      UnSubscribeFromTransportEvents();
      UnSubscribeFromHubEvents();
      iHostControl.Disconnect();
    }

    /// <summary>
    /// Creates a new HUI Host control for a console.
    /// </summary>
    public void CreateHostControl(string inPort, string outPort, HUIHostControl.DAW daw, bool debug)
    {
      // A new host control replaces any earlier reference.
      iHostControl = null;
      bool isVirtualPort = false;
      // The ports count as virtual only when both the in and out ports are default virtual ports.
      // A virtual in port paired with a physical out port gives false.
      if (DefaultVirtualPorts.IsPortVirtualInPort(inPort) && DefaultVirtualPorts.IsPortVirtualOutPort(outPort))
      {
        isVirtualPort = true;
      }
      iHostControl = new HUIHostControl(daw, "1.0", inPort, outPort, isVirtualPort, debug);
      // The offline and transport handlers are attached as soon as the host control is built,
      // whatever the tool state.
      iHostControl.OnIsOffline += OnIsOffline;

      //Sub to transport stuff independent of mode
      SubscribeToTransportEvents();
    }

    /// <summary>
    /// Returns the same result as currentFaderMode == SendMode.Track.
    /// </summary>
    public bool IsCurrentlyInTrackMode()
    {
      if (currentFaderMode == SendMode.Track)
      {
        return true;
      }
      return false;
    }

    private void SubscribeToConsoleEvents()
    {
      iHostControl.OnVPotLedRing += OnVPotLEDRing;
      iHostControl.OnFader += OnFaderMoved;
      iHostControl.OnPeakLevel += OnPeakLevel;
      iHostControl.OnSolo += OnSolo;
      iHostControl.OnMute += OnMute;
      iHostControl.OnRecordReady += OnRecordReady;
      iHostControl.OnTrackName += OnTrackName;
      iHostControl.OnAutoModeAnswer += OnAutoModeAnswer;
      iHostControl.OnVPot += OnVPot;
      iHostControl.OnAutoMode += OnAutoMode;
      iHostControl.OnAuto += OnAutoFlash;
    }
    private void SubscribeToTransportEvents()
    {
      iHostControl.OnTransport += OnTransport;
    }
    private void UnSubscribeFromConsoleEvents()
    {
      iHostControl.OnVPotLedRing -= OnVPotLEDRing;
      iHostControl.OnFader -= OnFaderMoved;
      iHostControl.OnPeakLevel -= OnPeakLevel;
      iHostControl.OnSolo -= OnSolo;
      iHostControl.OnMute -= OnMute;
      iHostControl.OnRecordReady -= OnRecordReady;
      iHostControl.OnTrackName -= OnTrackName;
      iHostControl.OnAutoModeAnswer -= OnAutoModeAnswer;
      iHostControl.OnVPot -= OnVPot;
      iHostControl.OnAutoMode -= OnAutoMode;
      iHostControl.OnAuto -= OnAutoFlash;
    }
    private void UnSubscribeFromTransportEvents()
    {
      iHostControl.OnTransport -= OnTransport;
    }

    private void SubscribeToHubEvents()
    {
      HubInbound_S.Instance.OnToolsBeingToggled += OnVRToolsBeingToggled;
    }
    private void UnSubscribeFromHubEvents()
    {
      HubInbound_S.Instance.OnToolsBeingToggled -= OnVRToolsBeingToggled;

    }
    private void OnVRToolsBeingToggled(InteractableType key, bool onOff)
    {
      // Toggles of other tool types are ignored, as is any toggle that arrives before a host
      // control exists.
      if (key == InteractableType.console && iHostControl != null)
      {
        if (onOff == true)
        {
          // C# += adds a delegate again even if it is already present, so removing first keeps
          // each handler attached once across repeated toggles; without it, events would be
          // forwarded twice. Removing a handler that is not attached does nothing.
          UnSubscribeFromConsoleEvents();
          SubscribeToConsoleEvents();
        }
        else
        {
          UnSubscribeFromConsoleEvents();
        }
      }
    }
  }
}
