/*
 * Bridges sphere events from the hub and a MIDI device in both directions. OnEnable subscribes to
 * four HubInbound_S events and starts Init, which waits for MIDI initialization before listening
 * to the MIDI input. OnDisable undoes both. Incoming MIDI passes device, channel and mapping
 * checks and is then forwarded per sphere, only for spheres switched on through DolbySelectedEvt.
 * Movement events go out as four control-change messages, and list and detail requests are
 * answered through HubOutbound_S.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using UnityEngine;

using LanleVik;
using LanleVik.Utilities;
using LanleVik.Profiles;
using BraraRio;
using ForieroEngine.MIDIUnified;

public class HubDolbyManager : MonoBehaviour
{   
    StringBuilder stringBuilder = new StringBuilder();
    MidiEvents midiEvents = new MidiEvents();
    /// <summary>
    /// Selection state per sphere uid from DolbySelectedEvt; a uid with no entry counts as
    /// inactive, and entries are only added or overwritten, never removed.
    /// </summary>
    Dictionary<string, bool> SpheresActiveStatus = new Dictionary<string, bool>();

    IEnumerator Init()
    {
        // Polled once per frame; the event hookup below runs only after MIDI.initialized becomes
        // true.
        yield return new WaitWhile( () => MIDI.initialized == false );                        

        midiEvents.ShortMessageEvent += InBoundMidiEvent;
        midiEvents.AddGenerator(MidiInput.singleton);
    }

    void OnEnable()
    {        
        StartCoroutine(Init());
        SubscribeToEvents();        
    }

    void OnDisable()
    {
        UnSubscribeFromEvents();

        midiEvents.ShortMessageEvent -= InBoundMidiEvent;
        midiEvents.RemoveGenerator(MidiInput.singleton);
    }
        
    private void SubscribeToEvents()
    {         
        HubInbound_S.Instance.DolbyMovementEvt += DolbyMovementEvt;
        HubInbound_S.Instance.DolbyRequestSphereListEvt += DolbyRequestSphereListEvt;
        HubInbound_S.Instance.DolbyRequestSphereDetailEvt += DolbyRequestSphereDetailEvt;
        HubInbound_S.Instance.DolbySelectedEvt += DolbySelectedEvt;
    }

    private void UnSubscribeFromEvents()
    {                     
        HubInbound_S.Instance.DolbyMovementEvt -= DolbyMovementEvt;
        HubInbound_S.Instance.DolbyRequestSphereListEvt -= DolbyRequestSphereListEvt;
        HubInbound_S.Instance.DolbyRequestSphereDetailEvt -= DolbyRequestSphereDetailEvt;
        HubInbound_S.Instance.DolbySelectedEvt -= DolbySelectedEvt;
    }

    /// <summary>
    /// The checks run in order and any failure drops the message: general MIDI devices, devices
    /// other than the selected input, other channels, and notes with no map.
    /// </summary>
    private void InBoundMidiEvent(int command, int ccnote, int value, int deviceId)
    {
        if (HubDawProfileManager.Instance.IsGeneralMidiMessage(deviceId))
        {
            return;
        }

        if (deviceId != HubDawProfileManager.Instance.selectedMidiInDeviceId)
        {
            return;
        }

        if (command.ToMidiChannel() != GameFileManager.GetDolbyMidiChannel())
        {
            return;
        }

        if (GameFileManager.GetDolbyMidiMap(ccnote) == null) { return; }

        foreach (var item in GameFileManager.GetDolbyMidiMap(ccnote))
        {
            if (SpheresActiveStatus.ContainsKey(item.uid) == false)
            {
                continue;
            }

            // Example: if the note maps to spheres A and B and only A was selected on, only A gets
            // a message.
            if (SpheresActiveStatus[item.uid])
            {
                HubOutbound_S.Instance.InvokeOnDolbyMidiMessageEvt(item.uid, item.index, value.ToVolume());
            }
        }
    }

    private void DolbyMovementEvt(string uid, float x, float y, float z, float scale)
    {
        int channel = GameFileManager.GetDolbyMidiChannel();

        // Indices 0 to 3 pick the outbound controller numbers for x, y, z and scale, matching the
        // four sends below, all on one channel and the selected output device.
        int xcc = GameFileManager.GetDolbyOutboundMidiNote(uid, 0);
        int ycc = GameFileManager.GetDolbyOutboundMidiNote(uid, 1);
        int zcc = GameFileManager.GetDolbyOutboundMidiNote(uid, 2);
        int scalecc = GameFileManager.GetDolbyOutboundMidiNote(uid, 3);

        int xval = HubDawProfileManager.Instance.ConvertToMidiValue(x);
        int yval = HubDawProfileManager.Instance.ConvertToMidiValue(y);
        int zval = HubDawProfileManager.Instance.ConvertToMidiValue(z);
        int scaleVal = HubDawProfileManager.Instance.ConvertToMidiValue(scale);

        int deviceId = HubDawProfileManager.Instance.selectedMidiOutDeviceId;

        MidiOut.SendShortMessage(CommandEnum.CONTROL_CHANGE.ToInt(), channel, xcc, xval, deviceId);
        MidiOut.SendShortMessage(CommandEnum.CONTROL_CHANGE.ToInt(), channel, ycc, yval, deviceId);
        MidiOut.SendShortMessage(CommandEnum.CONTROL_CHANGE.ToInt(), channel, zcc, zval, deviceId);
        MidiOut.SendShortMessage(CommandEnum.CONTROL_CHANGE.ToInt(), channel, scalecc, scaleVal, deviceId);
    }

    private void DolbyRequestSphereListEvt()
    {
        stringBuilder.Clear();

        // Each uid is followed by a comma, so uids a and b give "a,b," with a trailing comma, and
        // no spheres give an empty string; the reused builder is cleared first.
        foreach (var item in GameFileManager.sessionData.GetDolbySettingInfo().spheres)
        {
            stringBuilder.Append(item.uid);
            stringBuilder.Append(",");
        }

        HubOutbound_S.Instance.InvokeDolbySendSphereListEvt(stringBuilder.ToString());
    }

    private void DolbyRequestSphereDetailEvt(string uid)
    {
        string trackname = GameFileManager.GetDolbyTrackName(uid);

        HubOutbound_S.Instance.InvokeDolbySendTrackNameEvt(uid, trackname);
    }

    private void DolbySelectedEvt(string uid, bool onOff)
    {
        // The first selection of a uid creates its entry, and later ones overwrite it.
        if (SpheresActiveStatus.ContainsKey(uid) == false)
        {
            SpheresActiveStatus.Add(uid, onOff);
        }
        else
        {
            SpheresActiveStatus[uid] = onOff;
        }
    }
}
