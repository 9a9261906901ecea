/*
 * Turns each hub event raised through the base class's overridable callbacks into an OSC message
 * and sends it to every registered client device. One OscOut component per remote IP is kept in
 * oscOuts, each on its own child GameObject; CreateNewDevice adds an output and
 * DestroyClientDeviceSocket tears one down. Each event type has one OscMessage field that is
 * reused on every call. Start stamps every message with an address made of a connection id, a
 * message type and the local IP. Each callback then clears its message, appends its arguments in a
 * fixed order and passes it to SendMessageToPlayer, so Start has to run before any callback sends.
 */
using UnityEngine;
using System.Collections.Generic;
using LanleVik.Utilities;

namespace LanleVik.Network
{
    /// <summary>
    /// Gives the base sender an OSC transport: the base class decides when each On... callback
    /// fires, and this class decides the layout. The order of the Add calls in each override is
    /// therefore the argument order of that message on the wire, and changing it changes what every
    /// client receives.
    /// </summary>
    public class HubOSCSender : HubNetworkSender
    {
        /// <summary>
        /// Holds one output per remote address as long as entries are added only through
        /// CreateNewDevice, which refuses an address that is already present. The field is public,
        /// so Unity serializes it and shows it in the Inspector, and other code can add to it
        /// without going through that check.
        /// </summary>
        public List<OscOut> oscOuts = new List<OscOut>();

        /// <summary>
        /// Unity calls Start once for this component before its first frame update.
        /// DefineAllOSCMessageAddress is the only place in this class that assigns message
        /// addresses, so a callback that sends before this runs uses a message whose address this
        /// class has not yet set.
        /// </summary>
        void Start()
        {
            DefineAllOSCMessageAddress();
        }

        /// <summary>
        /// Removes the client output for one remote address. It closes the matching OscOut,
        /// destroys its GameObject, then drops the list entry. If ip matches nothing, the method
        /// changes nothing.
        /// </summary>
        public override void DestroyClientDeviceSocket(string ip)
        {
            // Sentinel value: -1 means no entry matched, and the removal below is then skipped.
            int indexToRemove = -1;
            for (int i = 0; i < oscOuts.Count; i++)
            {
                // Matches by exact string equality on the stored remote address. No trimming or
                // normalisation is done, so the caller must pass the same text that
                // CreateNewDevice received.
                if (oscOuts[i].remoteIpAddress == ip)
                {
                    // Close is called explicitly before Destroy. Unity defers Object.Destroy until
                    // the end of the current frame, so the component and its list slot still exist
                    // while the loop keeps running.
                    oscOuts[i].Close();
                    Destroy(oscOuts[i].gameObject);
                    // When entries were added only by CreateNewDevice there is at most one match
                    // per address, so this records the single entry to drop.
                    indexToRemove = i;
                }
            }
            // The removal runs after the loop, so the indexes being walked are not shifted during
            // iteration.
            if (indexToRemove != -1)
            {
                oscOuts.RemoveAt(indexToRemove);
            }
        }

        /// <summary>
        /// Registers a client by remote IP and opens an output to it. The duplicate check looks at
        /// the IP only. A repeat call for a known address with a different port returns without
        /// changing anything. For example, CreateNewDevice(9000, ip) followed by
        /// CreateNewDevice(9001, ip) leaves one output, opened on port 9000.
        /// </summary>
        public override void CreateNewDevice(int port, string ip)
        {
            bool ipExist = false;
            // Linear scan over all outputs. The loop does not stop at the first hit, but the
            // result is the same because the flag is only ever set to true.
            foreach (OscOut o in oscOuts)
            {
                if (o.remoteIpAddress == ip)
                {
                    ipExist = true;
                }
            }
            if (ipExist)
            {
                return;
            }
            // Creates a new GameObject named after the IP and parents it under this sender's
            // transform through the object initializer. The outputs are grouped beneath the sender
            // in the hierarchy, and each can be destroyed on its own. AddComponent returns the
            // OscOut attached to that object.
            OscOut oscOut = new GameObject("OSC out for device " + ip) { transform = { parent = transform } }.AddComponent<OscOut>();
            // The entry is added to the list before Open runs, so it is tracked, and later matched
            // by address, whatever Open does.
            oscOuts.Add(oscOut);
            oscOut.Open(port, ip);

        }

        /// <summary>
        /// Does nothing in this class; outputs are opened one per device inside CreateNewDevice
        /// instead.
        /// </summary>
        public override void OpenPort(int port, string ip)
        {
        }

        /// <summary>
        /// Closes every output but leaves them in oscOuts and keeps their GameObjects. A later
        /// SendMessageToPlayer still iterates them, and CreateNewDevice still treats their
        /// addresses as present.
        /// </summary>
        public override void ClosePort()
        {
            foreach (OscOut o in oscOuts)
            {
                o.Close();
            }
        }

        /// <summary>
        /// Broadcasts one message to every output in oscOuts. There is no per-device routing, so
        /// each registered client gets every message this class sends. For each output, the network
        /// switcher's sender indicator is flashed with that output's address. With an empty list
        /// nothing is sent and nothing flashes, but the debug display below still runs.
        /// </summary>
        private void SendMessageToPlayer(OscMessage oscMessage)
        {
            foreach (OscOut o in oscOuts)
            {
                o.Send(oscMessage);
                networkSwitcher.FlashSenderMessageIndicator(o.remoteIpAddress);
            }
            // The debug text is produced once per message, after the loop, not once per device.
            // ToString is only called when debug mode is on, so the string is not built otherwise.
            if (DebugLogger.Instance.InDebugMode)
            {
                DisplayOutgoingMessagesForDebug(oscMessage.ToString());
            }
        }

        /// <summary>
        /// Reads the static address held by OscIn at the moment of the call. Because the addresses
        /// below are concatenated into fixed strings, the IP read during Start is the one every
        /// message keeps.
        /// </summary>
        private string GetLocalIp()
        {
            return OscIn.localIpAddress;
        }

        /// <summary>
        /// Builds every address as /ControlRoom/{connection id}/{message type}/{local ip}. Both ids
        /// are enum values cast to int, so numbers, not names, appear in the address. For example,
        /// DawTempoMessage gets /ControlRoom/, then the integer of HubConnectionMessageID.Daw, a
        /// slash, the integer of HubMessageType.DawTempo, a slash and the local IP. Renumbering
        /// either enum changes the addresses clients must match.
        /// </summary>
        private void DefineAllOSCMessageAddress()
        {
            // Ping connection group. This ping, the plugin ping, the interactable spawn and
            // position addresses and the headset type request all use HubConnectionMessageID.Ping.
            PingMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Ping + "/" + (int)HubMessageType.Ping + "/" + GetLocalIp();

            DawOnPluginPingMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Ping + "/" + (int)HubMessageType.DawOnPluginPing + "/" + GetLocalIp();

            // These two FFT addresses use HubConnectionMessageID.Daw, as do plugin volume and all
            // track, transport, master, tempo, midi and sphere addresses. Most other plugin
            // addresses below use HubConnectionMessageID.DawMessage. The connection id is fixed
            // per message here, so moving a message to another group changes its address.
            DawPluginFFTmagMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawPluginFFTmag + "/" + GetLocalIp();
            DawPluginFFTphaseMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawPluginFFTphase + "/" + GetLocalIp();

            // Compressor parameter addresses. Each uses its own HubMessageType member and belongs
            // to the compressor override with the same name stem further down.
            DawOnPluginCompressorOnMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorOn + "/" + GetLocalIp();
            DawOnPluginCompressorThresholdMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorThreshold + "/" + GetLocalIp();
            DawOnPluginCompressorRatioMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorRatio + "/" + GetLocalIp();
            DawOnPluginCompressorKneeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorKnee + "/" + GetLocalIp();
            DawOnPluginCompressorAttackMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorAttack + "/" + GetLocalIp();
            DawOnPluginCompressorReleaseMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorRelease + "/" + GetLocalIp();
            DawOnPluginCompressorMixMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorMix + "/" + GetLocalIp();
            DawOnPluginCompressorMakeUpMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorMakeUp + "/" + GetLocalIp();
            DawOnPluginCompressorMojoMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorMojo + "/" + GetLocalIp();
            DawOnPluginCompressorCrushMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorCrush + "/" + GetLocalIp();
            DawOnPluginCompressorTypeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorType + "/" + GetLocalIp();
            DawOnPluginCompressorArchMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorArch + "/" + GetLocalIp();
            DawOnPluginCompressorLinkMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorLink + "/" + GetLocalIp();
            DawOnPluginCompressorGainRedMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorGainRed + "/" + GetLocalIp();
            DawOnPluginCompressorStatusMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorStatus + "/" + GetLocalIp();
            DawOnPluginCompressorAutoMakeupMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginCompressorAutoMakeup + "/" + GetLocalIp();

            // The eq field names leave out the On that their HubMessageType members carry. For
            // example, DawPluginEqFreqMessage is stamped with DawOnPluginEqFreq.
            DawPluginEqOnMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginEqOn + "/" + GetLocalIp();
            DawPluginEqBandOnMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginEqBandOn + "/" + GetLocalIp();
            DawPluginEqFreqMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginEqFreq + "/" + GetLocalIp();
            DawPluginEqQMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginEqQ + "/" + GetLocalIp();
            DawPluginEqGainMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginEqGain + "/" + GetLocalIp();
            DawPluginEqSlopeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginEqSlope + "/" + GetLocalIp();
            DawPluginEqShapeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginEqShape + "/" + GetLocalIp();
            DawPluginEqStatusMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginEqStatus + "/" + GetLocalIp();

            // Plugin volume uses the Daw connection id and HubMessageType.DawPluginVolume, while
            // the mute, solo, pan and width lines next to it use DawMessage.
            DawPluginVolumeChangeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawPluginVolume + "/" + GetLocalIp();
            DawPluginMuteMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginMute + "/" + GetLocalIp();
            DawPluginSoloMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginSolo + "/" + GetLocalIp();
            // DawPluginPanMonoMessage is stamped with DawOnPluginPan, and it is the message
            // OnPluginPan sends.
            DawPluginPanMonoMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginPan + "/" + GetLocalIp();
            DawPluginPanWidthMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginPanWidth + "/" + GetLocalIp();
            // Used by OnPluginList and OnPluginDetail respectively.
            DawPluginListMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginSendList + "/" + GetLocalIp();
            DawSendPluginDetailMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginSendDetail + "/" + GetLocalIp();

            // DawPluginFFTMessage has its own message type, DawOnPluginFFT, separate from the FFT
            // magnitude and phase messages in the Daw group above.
            DawPluginMeterMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginMetering + "/" + GetLocalIp();
            DawPluginFFTMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginFFT + "/" + GetLocalIp();
            DawPluginTimeCodeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginTimeCode + "/" + GetLocalIp();
            DawPluginBarsBeatsMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginBarsBeats + "/" + GetLocalIp();

            DawPluginColorMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginColor + "/" + GetLocalIp();
            DawPluginProximityMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.DawMessage + "/" + (int)HubMessageType.DawOnPluginProximity + "/" + GetLocalIp();


            // Track-level addresses. Their overrides put the track index as the first argument.
            DawTrackNameMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawTrackName + "/" + GetLocalIp();
            DawSoloMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawSolo + "/" + GetLocalIp();
            DawMuteVolumeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawMuteVolume + "/" + GetLocalIp();
            DawRecordReadyMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawRecordReady + "/" + GetLocalIp();
            DawVuMeterMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawVuMeter + "/" + GetLocalIp();
            DawVPotLEDMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawVPotLED + "/" + GetLocalIp();
            // DawVolMoveMessage carries HubMessageType.DawVolFaderMove and is sent by
            // OnFaderMoved.
            DawVolMoveMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawVolFaderMove + "/" + GetLocalIp();
            DawCurrentModeUpdateMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawModeUpdate + "/" + GetLocalIp();

            DawTransportMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawTransport + "/" + GetLocalIp();

            // For "Add interactables"
            HubInteractableSpawnListMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Ping + "/" + (int)HubMessageType.HubInteractableSpawnList + "/" + GetLocalIp();
            // The position message uses HubMessageType.HubInteractablePositionAndRotation and is
            // sent by SendInteractablePositionAndRotation.
            HubInteractablePositionMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Ping + "/" + (int)HubMessageType.HubInteractablePositionAndRotation + "/" + GetLocalIp();

            // DawOnAutomationMessage is the message OnGetAutoStatus fills and sends.
            DawOnAutomationMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawOnAutomation + "/" + GetLocalIp();

            // DawProfileMessage, typed DawSendProfile, is sent by OnDawType.
            DawProfileMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawSendProfile + "/" + GetLocalIp();

            DawMasterVolMoveMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawMasterVolFaderMove + "/" + GetLocalIp();

            DawMasterPanMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawMasterPan + "/" + GetLocalIp();
            DawPanMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawPan + "/" + GetLocalIp();

            DawTempoMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawTempo + "/" + GetLocalIp();
            DawTimeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawTime + "/" + GetLocalIp();
            DawStateMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawState + "/" + GetLocalIp();

            DawSendGetMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawSendGet + "/" + GetLocalIp();

            DawUndoMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawUndo + "/" + GetLocalIp();
            DawRedoMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawRedo + "/" + GetLocalIp();

            DawMasterMeterMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawMasterMeter + "/" + GetLocalIp();

            DawSendMidiMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawSendMidi + "/" + GetLocalIp();

            DawOnAutoModeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawOnUpdateAutomationMode + "/" + GetLocalIp();
            // DawOnFlipModeMessage is sent by OnFlipMode.
            DawOnFlipModeMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DawOnFlipMode + "/" + GetLocalIp();

            // The headset type request is grouped under the Ping connection id, not Daw.
            DawHeadSetTypeRequestMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Ping + "/" + (int)HubMessageType.XemmiHeadsetTypeRequest + "/" + GetLocalIp();

            DolbyMidiMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DolbyMidiMessage + "/" + GetLocalIp();

            // Sphere list and sphere detail each get their own type under the Daw connection id.
            DolbySphereListMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DolbyUpdateSphereList + "/" + GetLocalIp();
            DolbySphereDetailMessage.address = "/ControlRoom/" + (int)HubConnectionMessageID.Daw + "/" + (int)HubMessageType.DolbySphereDetail + "/" + GetLocalIp();

        }

        /// <summary>
        /// Each event type owns one OscMessage that is refilled on every send instead of being
        /// created per call. Its address is assigned only in DefineAllOSCMessageAddress, and
        /// nothing else in this class reassigns it.
        /// </summary>
        OscMessage PingMessage = new OscMessage();

        OscMessage DawOnPluginPingMessage = new OscMessage();

        OscMessage DawPluginFFTmagMessage = new OscMessage();

        OscMessage DawPluginFFTphaseMessage = new OscMessage();

        OscMessage DawOnPluginCompressorOnMessage = new OscMessage();

        OscMessage DawOnPluginCompressorThresholdMessage = new OscMessage();

        OscMessage DawOnPluginCompressorRatioMessage = new OscMessage();

        OscMessage DawOnPluginCompressorKneeMessage = new OscMessage();

        OscMessage DawOnPluginCompressorAttackMessage = new OscMessage();

        OscMessage DawOnPluginCompressorReleaseMessage = new OscMessage();

        OscMessage DawOnPluginCompressorMixMessage = new OscMessage();

        OscMessage DawOnPluginCompressorMakeUpMessage = new OscMessage();

        OscMessage DawOnPluginCompressorMojoMessage = new OscMessage();

        OscMessage DawOnPluginCompressorCrushMessage = new OscMessage();

        OscMessage DawOnPluginCompressorTypeMessage = new OscMessage();

        OscMessage DawOnPluginCompressorArchMessage = new OscMessage();
        OscMessage DawOnPluginCompressorLinkMessage = new OscMessage();
        OscMessage DawOnPluginCompressorGainRedMessage = new OscMessage();
        OscMessage DawOnPluginCompressorStatusMessage = new OscMessage();
        OscMessage DawOnPluginCompressorAutoMakeupMessage = new OscMessage();

        OscMessage DawPluginEqOnMessage = new OscMessage();
        OscMessage DawPluginEqBandOnMessage = new OscMessage();
        OscMessage DawPluginEqFreqMessage = new OscMessage();
        OscMessage DawPluginEqQMessage = new OscMessage();
        OscMessage DawPluginEqGainMessage = new OscMessage();
        OscMessage DawPluginEqSlopeMessage = new OscMessage();
        OscMessage DawPluginEqShapeMessage = new OscMessage();
        OscMessage DawPluginEqStatusMessage = new OscMessage();


        OscMessage DawPluginVolumeChangeMessage = new OscMessage();
        OscMessage DawPluginMuteMessage = new OscMessage();
        OscMessage DawPluginSoloMessage = new OscMessage();
        OscMessage DawPluginPanMonoMessage = new OscMessage();
        OscMessage DawPluginPanWidthMessage = new OscMessage();
        OscMessage DawPluginListMessage = new OscMessage();
        OscMessage DawSendPluginDetailMessage = new OscMessage();

        OscMessage DawPluginMeterMessage = new OscMessage();
        OscMessage DawPluginFFTMessage = new OscMessage();
        OscMessage DawPluginTimeCodeMessage = new OscMessage();
        OscMessage DawPluginBarsBeatsMessage = new OscMessage();

        OscMessage DawPluginColorMessage = new OscMessage();
        OscMessage DawPluginProximityMessage = new OscMessage();

        /// <summary>
        /// Track-level messages, filled by the overrides whose first parameter is a track index.
        /// </summary>
        OscMessage DawTrackNameMessage = new OscMessage();
        OscMessage DawSoloMessage = new OscMessage();
        OscMessage DawMuteVolumeMessage = new OscMessage();
        OscMessage DawRecordReadyMessage = new OscMessage();
        OscMessage DawVuMeterMessage = new OscMessage();
        OscMessage DawVPotLEDMessage = new OscMessage();
        OscMessage DawVolMoveMessage = new OscMessage();
        OscMessage DawCurrentModeUpdateMessage = new OscMessage();

        OscMessage DawTransportMessage = new OscMessage();

        OscMessage HubInteractableSpawnListMessage = new OscMessage();
        OscMessage HubInteractablePositionMessage = new OscMessage();

        OscMessage DawOnAutomationMessage = new OscMessage();

        OscMessage DawProfileMessage = new OscMessage();

        OscMessage DawMasterVolMoveMessage = new OscMessage();

        OscMessage DawMasterPanMessage = new OscMessage();
        OscMessage DawPanMessage = new OscMessage();

        OscMessage DawTempoMessage = new OscMessage();
        OscMessage DawTimeMessage = new OscMessage();
        OscMessage DawStateMessage = new OscMessage();

        OscMessage DawSendGetMessage = new OscMessage();

        /// <summary>
        /// Undo and redo never receive arguments in this class; their overrides send them as they
        /// are.
        /// </summary>
        OscMessage DawUndoMessage = new OscMessage();
        OscMessage DawRedoMessage = new OscMessage();

        OscMessage DawMasterMeterMessage = new OscMessage();

        OscMessage DawSendMidiMessage = new OscMessage();

        OscMessage DawOnAutoModeMessage = new OscMessage();
        OscMessage DawOnFlipModeMessage = new OscMessage();

        OscMessage DawHeadSetTypeRequestMessage = new OscMessage();

        OscMessage DolbyMidiMessage = new OscMessage();

        OscMessage DolbySphereListMessage = new OscMessage();
        OscMessage DolbySphereDetailMessage = new OscMessage();


        /// <summary>
        /// Layout: the uid string, then the magnitude data as one string. Clear comes before the
        /// Add calls because the same message object serves every call.
        /// </summary>
        protected override void OnPluginFFTmag(string uid, string fftmag)
        {
            DawPluginFFTmagMessage.Clear();
            DawPluginFFTmagMessage.Add(uid);
            DawPluginFFTmagMessage.Add(fftmag);
            SendMessageToPlayer(DawPluginFFTmagMessage);
        }

        /// <summary>
        /// Same two-string layout as the magnitude message, sent under its own message type.
        /// </summary>
        protected override void OnPluginFFTphase(string uid, string fftphase)
        {
            DawPluginFFTphaseMessage.Clear();
            DawPluginFFTphaseMessage.Add(uid);
            DawPluginFFTphaseMessage.Add(fftphase);
            SendMessageToPlayer(DawPluginFFTphaseMessage);
        }


        /// <summary>
        /// The compressor overrides share one layout: the uid, then a single value. That value is a
        /// bool for on/off switches, a float for normalizedValue controls, an int for type and
        /// arch, and a string for gain reduction and status.
        /// </summary>
        protected override void OnPluginCompressorOn(string uid, bool onOff)
        {
            DawOnPluginCompressorOnMessage.Clear();
            DawOnPluginCompressorOnMessage.Add(uid);
            DawOnPluginCompressorOnMessage.Add(onOff);
            SendMessageToPlayer(DawOnPluginCompressorOnMessage);
        }

        /// <summary>
        /// The float is passed through as given. No clamping is done here, so a value outside 0 to
        /// 1 reaches clients unchanged.
        /// </summary>
        protected override void OnPluginCompressorThreshold(string uid, float normalizedValue)
        {
            DawOnPluginCompressorThresholdMessage.Clear();
            DawOnPluginCompressorThresholdMessage.Add(uid);
            DawOnPluginCompressorThresholdMessage.Add(normalizedValue);
            SendMessageToPlayer(DawOnPluginCompressorThresholdMessage);
        }

        protected override void OnPluginCompressorRatio(string uid, float normalizedValue)
        {
            DawOnPluginCompressorRatioMessage.Clear();
            DawOnPluginCompressorRatioMessage.Add(uid);
            DawOnPluginCompressorRatioMessage.Add(normalizedValue);
            SendMessageToPlayer(DawOnPluginCompressorRatioMessage);
        }

        protected override void OnPluginCompressorKnee(string uid, float normalizedValue)
        {
            DawOnPluginCompressorKneeMessage.Clear();
            DawOnPluginCompressorKneeMessage.Add(uid);
            DawOnPluginCompressorKneeMessage.Add(normalizedValue);
            SendMessageToPlayer(DawOnPluginCompressorKneeMessage);
        }

        protected override void OnPluginCompressorAttack(string uid, float normalizedValue)
        {
            DawOnPluginCompressorAttackMessage.Clear();
            DawOnPluginCompressorAttackMessage.Add(uid);
            DawOnPluginCompressorAttackMessage.Add(normalizedValue);
            SendMessageToPlayer(DawOnPluginCompressorAttackMessage);
        }

        protected override void OnPluginCompressorRelease(string uid, float normalizedValue)
        {
            DawOnPluginCompressorReleaseMessage.Clear();
            DawOnPluginCompressorReleaseMessage.Add(uid);
            DawOnPluginCompressorReleaseMessage.Add(normalizedValue);
            SendMessageToPlayer(DawOnPluginCompressorReleaseMessage);
        }

        protected override void OnPluginCompressorMix(string uid, float normalizedValue)
        {
            DawOnPluginCompressorMixMessage.Clear();
            DawOnPluginCompressorMixMessage.Add(uid);
            DawOnPluginCompressorMixMessage.Add(normalizedValue);
            SendMessageToPlayer(DawOnPluginCompressorMixMessage);
        }

        protected override void OnPluginCompressorMakeUp(string uid, float normalizedValue)
        {
            DawOnPluginCompressorMakeUpMessage.Clear();
            DawOnPluginCompressorMakeUpMessage.Add(uid);
            DawOnPluginCompressorMakeUpMessage.Add(normalizedValue);
            SendMessageToPlayer(DawOnPluginCompressorMakeUpMessage);
        }

        /// <summary>
        /// Bool switch, same layout as OnPluginCompressorOn.
        /// </summary>
        protected override void OnPluginCompressorMojo(string uid, bool onOff)
        {
            DawOnPluginCompressorMojoMessage.Clear();
            DawOnPluginCompressorMojoMessage.Add(uid);
            DawOnPluginCompressorMojoMessage.Add(onOff);
            SendMessageToPlayer(DawOnPluginCompressorMojoMessage);
        }

        protected override void OnPluginCompressorCrush(string uid, bool onOff)
        {
            DawOnPluginCompressorCrushMessage.Clear();
            DawOnPluginCompressorCrushMessage.Add(uid);
            DawOnPluginCompressorCrushMessage.Add(onOff);
            SendMessageToPlayer(DawOnPluginCompressorCrushMessage);
        }

        /// <summary>
        /// The enum arrives as an int and goes out as an int, so sender and receiver must use the
        /// same numbering.
        /// </summary>
        protected override void OnPluginCompressorType(string uid, int typeEnum)
        {
            DawOnPluginCompressorTypeMessage.Clear();
            DawOnPluginCompressorTypeMessage.Add(uid);
            DawOnPluginCompressorTypeMessage.Add(typeEnum);
            SendMessageToPlayer(DawOnPluginCompressorTypeMessage);
        }
        protected override void OnPluginCompressorArch(string uid, int archEnum)
        {
            DawOnPluginCompressorArchMessage.Clear();
            DawOnPluginCompressorArchMessage.Add(uid);
            DawOnPluginCompressorArchMessage.Add(archEnum);
            SendMessageToPlayer(DawOnPluginCompressorArchMessage);
        }
        protected override void OnPluginCompressorLink(string uid, bool onOff)
        {
            DawOnPluginCompressorLinkMessage.Clear();
            DawOnPluginCompressorLinkMessage.Add(uid);
            DawOnPluginCompressorLinkMessage.Add(onOff);
            SendMessageToPlayer(DawOnPluginCompressorLinkMessage);
        }
        /// <summary>
        /// Left and right gain reduction travel together in one string argument, not as two
        /// numbers.
        /// </summary>
        protected override void OnPluginCompressorGainRed(string uid, string leftRight)
        {
            DawOnPluginCompressorGainRedMessage.Clear();
            DawOnPluginCompressorGainRedMessage.Add(uid);
            DawOnPluginCompressorGainRedMessage.Add(leftRight);
            SendMessageToPlayer(DawOnPluginCompressorGainRedMessage);
        }
        /// <summary>
        /// The whole compressor status goes as one serialized string after the uid.
        /// </summary>
        protected override void OnPluginCompressorStatus(string uid, string seralizedStatus)
        {
            DawOnPluginCompressorStatusMessage.Clear();
            DawOnPluginCompressorStatusMessage.Add(uid);
            DawOnPluginCompressorStatusMessage.Add(seralizedStatus);
            SendMessageToPlayer(DawOnPluginCompressorStatusMessage);
        }
        protected override void OnPluginCompressorAutoMakeUp(string uid, bool onOff)
        {
            DawOnPluginCompressorAutoMakeupMessage.Clear();
            DawOnPluginCompressorAutoMakeupMessage.Add(uid);
            DawOnPluginCompressorAutoMakeupMessage.Add(onOff);
            SendMessageToPlayer(DawOnPluginCompressorAutoMakeupMessage);
        }

        /// <summary>
        /// The eq state goes as one string, the parameter named jsonString, after the uid; this
        /// method does not parse or check it.
        /// </summary>
        protected override void OnPluginEqStatus(string uid, string jsonString)
        {
            DawPluginEqStatusMessage.Clear();
            DawPluginEqStatusMessage.Add(uid);
            DawPluginEqStatusMessage.Add(jsonString);
            SendMessageToPlayer(DawPluginEqStatusMessage);
        }

        protected override void OnPluginEqOn(string uid, bool onOff)
        {
            DawPluginEqOnMessage.Clear();
            DawPluginEqOnMessage.Add(uid);
            DawPluginEqOnMessage.Add(onOff);
            SendMessageToPlayer(DawPluginEqOnMessage);
        }
        /// <summary>
        /// Band-level eq messages insert the band index between uid and value, giving the layout
        /// uid, eqIndex, value. Example: band 2 switched on gives uid, 2, true.
        /// </summary>
        protected override void OnPluginEqBandOn(string uid, int eqIndex, bool onOff)
        {
            DawPluginEqBandOnMessage.Clear();
            DawPluginEqBandOnMessage.Add(uid);
            DawPluginEqBandOnMessage.Add(eqIndex);
            DawPluginEqBandOnMessage.Add(onOff);
            SendMessageToPlayer(DawPluginEqBandOnMessage);
        }
        /// <summary>
        /// Layout uid, eqIndex, float. The index is not range-checked here.
        /// </summary>
        protected override void OnPluginEqFreq(string uid, int eqIndex, float normalizedValue)
        {
            DawPluginEqFreqMessage.Clear();
            DawPluginEqFreqMessage.Add(uid);
            DawPluginEqFreqMessage.Add(eqIndex);
            DawPluginEqFreqMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPluginEqFreqMessage);
        }
        protected override void OnPluginEqQ(string uid, int eqIndex, float normalizedValue)
        {
            DawPluginEqQMessage.Clear();
            DawPluginEqQMessage.Add(uid);
            DawPluginEqQMessage.Add(eqIndex);
            DawPluginEqQMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPluginEqQMessage);
        }
        protected override void OnPluginEqGain(string uid, int eqIndex, float normalizedValue)
        {
            DawPluginEqGainMessage.Clear();
            DawPluginEqGainMessage.Add(uid);
            DawPluginEqGainMessage.Add(eqIndex);
            DawPluginEqGainMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPluginEqGainMessage);
        }
        protected override void OnPluginEqSlope(string uid, int eqIndex, float normalizedValue)
        {
            DawPluginEqSlopeMessage.Clear();
            DawPluginEqSlopeMessage.Add(uid);
            DawPluginEqSlopeMessage.Add(eqIndex);
            DawPluginEqSlopeMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPluginEqSlopeMessage);
        }
        /// <summary>
        /// The shape enum goes out as an int in the third position.
        /// </summary>
        protected override void OnPluginEqShape(string uid, int eqIndex, int shapeEnum)
        {
            DawPluginEqShapeMessage.Clear();
            DawPluginEqShapeMessage.Add(uid);
            DawPluginEqShapeMessage.Add(eqIndex);
            DawPluginEqShapeMessage.Add(shapeEnum);
            SendMessageToPlayer(DawPluginEqShapeMessage);
        }

        /// <summary>
        /// The only payload is the uid.
        /// </summary>
        protected override void OnPluginPingEvt(string uid)
        {
            DawOnPluginPingMessage.Clear();
            DawOnPluginPingMessage.Add(uid);
            SendMessageToPlayer(DawOnPluginPingMessage);
        }
        /// <summary>
        /// Layout uid, float, with the value passed through unchanged.
        /// </summary>
        protected override void OnPluginProximity(string uid, float normalizedValue)
        {
            DawPluginProximityMessage.Clear();
            DawPluginProximityMessage.Add(uid);
            DawPluginProximityMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPluginProximityMessage);
        }

        /// <summary>
        /// The colour is sent as a single int; it is not split into channels here.
        /// </summary>
        protected override void OnPluginColor(string uid, int ARGB)
        {
            DawPluginColorMessage.Clear();
            DawPluginColorMessage.Add(uid);
            DawPluginColorMessage.Add(ARGB);
            SendMessageToPlayer(DawPluginColorMessage);
        }

        /// <summary>
        /// No uid: timecode is three ints in the order hours, minute, second. Example: 1:02:03 goes
        /// out as 1, 2, 3.
        /// </summary>
        protected override void OnPluginTimeCode(int hours, int minute, int second)
        {
            DawPluginTimeCodeMessage.Clear();
            DawPluginTimeCodeMessage.Add(hours);
            DawPluginTimeCodeMessage.Add(minute);
            DawPluginTimeCodeMessage.Add(second);
            SendMessageToPlayer(DawPluginTimeCodeMessage);
        }

        /// <summary>
        /// Three ints in the order measure, beat, sixteenth, with no uid.
        /// </summary>
        protected override void OnPluginBarsBeats(int measure, int beat, int sixteenth)
        {
            DawPluginBarsBeatsMessage.Clear();
            DawPluginBarsBeatsMessage.Add(measure);
            DawPluginBarsBeatsMessage.Add(beat);
            DawPluginBarsBeatsMessage.Add(sixteenth);
            SendMessageToPlayer(DawPluginBarsBeatsMessage);
        }

        /// <summary>
        /// Layout uid, track name, channel count.
        /// </summary>
        protected override void OnPluginDetail(string uid, string trackName, int channelCount)
        {
            DawSendPluginDetailMessage.Clear();
            DawSendPluginDetailMessage.Add(uid);
            DawSendPluginDetailMessage.Add(trackName);
            DawSendPluginDetailMessage.Add(channelCount);
            SendMessageToPlayer(DawSendPluginDetailMessage);
        }

        /// <summary>
        /// The only argument is the serialized list; there is no uid.
        /// </summary>
        protected override void OnPluginList(string seralizedList)
        {
            DawPluginListMessage.Clear();
            DawPluginListMessage.Add(seralizedList);
            SendMessageToPlayer(DawPluginListMessage);
        }

        /// <summary>
        /// Layout uid, float.
        /// </summary>
        protected override void OnPluginVolumeChange(string uid, float normalizedValue)
        {
            DawPluginVolumeChangeMessage.Clear();
            DawPluginVolumeChangeMessage.Add(uid);
            DawPluginVolumeChangeMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPluginVolumeChangeMessage);
        }

        /// <summary>
        /// Layout uid, bool; solo below uses the same shape under its own type.
        /// </summary>
        protected override void OnPluginMute(string uid, bool onOff)
        {
            DawPluginMuteMessage.Clear();
            DawPluginMuteMessage.Add(uid);
            DawPluginMuteMessage.Add(onOff);
            SendMessageToPlayer(DawPluginMuteMessage);
        }

        protected override void OnPluginSolo(string uid, bool onOff)
        {
            DawPluginSoloMessage.Clear();
            DawPluginSoloMessage.Add(uid);
            DawPluginSoloMessage.Add(onOff);
            SendMessageToPlayer(DawPluginSoloMessage);
        }

        /// <summary>
        /// Sent through DawPluginPanMonoMessage with layout uid, float.
        /// </summary>
        protected override void OnPluginPan(string uid, float normalizedValue)
        {
            DawPluginPanMonoMessage.Clear();
            DawPluginPanMonoMessage.Add(uid);
            DawPluginPanMonoMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPluginPanMonoMessage);
        }

        protected override void OnPluginPanWidth(string uid, float normalizedValue)
        {
            DawPluginPanWidthMessage.Clear();
            DawPluginPanWidthMessage.Add(uid);
            DawPluginPanWidthMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPluginPanWidthMessage);
        }

        /// <summary>
        /// Five arguments: the uid, then the pre values left and right, then the post values left
        /// and right.
        /// </summary>
        protected override void OnPluginMetering(string uid, float leftValuePre, float rightValuePre, float leftValuePost, float rightValuePost)
        {
            DawPluginMeterMessage.Clear();
            DawPluginMeterMessage.Add(uid);
            DawPluginMeterMessage.Add(leftValuePre);
            DawPluginMeterMessage.Add(rightValuePre);
            DawPluginMeterMessage.Add(leftValuePost);
            DawPluginMeterMessage.Add(rightValuePost);
            SendMessageToPlayer(DawPluginMeterMessage);
        }

        /// <summary>
        /// The FFT data goes as one string after the uid.
        /// </summary>
        protected override void OnPluginFFT(string uid, string valueString)
        {
            DawPluginFFTMessage.Clear();
            DawPluginFFTMessage.Add(uid);
            DawPluginFFTMessage.Add(valueString);
            SendMessageToPlayer(DawPluginFFTMessage);
        }

        /// <summary>
        /// The transport int comes first, then the bool state.
        /// </summary>
        protected override void OnTransport(int transport, bool onOff)
        {
            DawTransportMessage.Clear();
            DawTransportMessage.Add(transport);
            DawTransportMessage.Add(onOff);
            SendMessageToPlayer(DawTransportMessage);
        }

        protected override void OnAutoModeFlash(int trackIndex, int autoMode, bool onOff)
        {

        }

        /// <summary>
        /// Layout trackIndex, autoMode, sent through DawOnAutomationMessage.
        /// </summary>
        protected override void OnGetAutoStatus(int trackIndex, int autoMode)
        {
            DawOnAutomationMessage.Clear();
            DawOnAutomationMessage.Add(trackIndex);
            DawOnAutomationMessage.Add(autoMode);
            SendMessageToPlayer(DawOnAutomationMessage);
        }

        /// <summary>
        /// Layout trackIndex, trackName, displayPosition.
        /// </summary>
        protected override void OnTrackName(int trackIndex, string trackName, int displayPosition)
        {
            DawTrackNameMessage.Clear();
            DawTrackNameMessage.Add(trackIndex);
            DawTrackNameMessage.Add(trackName);
            DawTrackNameMessage.Add(displayPosition);
            SendMessageToPlayer(DawTrackNameMessage);
        }

        /// <summary>
        /// Layout trackIndex, bool; mute and record ready below follow the same shape.
        /// </summary>
        protected override void OnSolo(int trackIndex, bool onOff)
        {
            DawSoloMessage.Clear();
            DawSoloMessage.Add(trackIndex);
            DawSoloMessage.Add(onOff);
            SendMessageToPlayer(DawSoloMessage);
        }

        protected override void OnMuteVolume(int trackIndex, bool onOff)
        {
            DawMuteVolumeMessage.Clear();
            DawMuteVolumeMessage.Add(trackIndex);
            DawMuteVolumeMessage.Add(onOff);
            SendMessageToPlayer(DawMuteVolumeMessage);
        }

        protected override void OnRecordReady(int trackIndex, bool onOff)
        {
            DawRecordReadyMessage.Clear();
            DawRecordReadyMessage.Add(trackIndex);
            DawRecordReadyMessage.Add(onOff);
            SendMessageToPlayer(DawRecordReadyMessage);
        }

        /// <summary>
        /// Layout trackIndex, leftOrRight, peakValue, all ints; the channel selector is an int, not
        /// a bool.
        /// </summary>
        protected override void OnPeakLevel(int trackIndex, int leftOrRight, int peakValue)
        {
            DawVuMeterMessage.Clear();
            DawVuMeterMessage.Add(trackIndex);
            DawVuMeterMessage.Add(leftOrRight);
            DawVuMeterMessage.Add(peakValue);
            SendMessageToPlayer(DawVuMeterMessage);
        }

        /// <summary>
        /// Four arguments: trackIndex, the centre LED bool, the mode int, the position int.
        /// </summary>
        protected override void OnVPotLEDRing(int trackIndex, bool vpot_center_led, int vPOTMode, int vpot_position)
        {
            DawVPotLEDMessage.Clear();
            DawVPotLEDMessage.Add(trackIndex);
            DawVPotLEDMessage.Add(vpot_center_led);
            DawVPotLEDMessage.Add(vPOTMode);
            DawVPotLEDMessage.Add(vpot_position);
            SendMessageToPlayer(DawVPotLEDMessage);
        }

        /// <summary>
        /// Layout trackIndex, float.
        /// </summary>
        protected override void OnFaderMoved(int trackIndex, float normalizedValue)
        {
            DawVolMoveMessage.Clear();
            DawVolMoveMessage.Add(trackIndex);
            DawVolMoveMessage.Add(normalizedValue);
            SendMessageToPlayer(DawVolMoveMessage);
        }

        /// <summary>
        /// The first argument is a console index, not a track index, followed by the send mode.
        /// </summary>
        protected override void OnCurrentModeUpdate(int consoleIndex, int currentSendMode)
        {
            DawCurrentModeUpdateMessage.Clear();
            DawCurrentModeUpdateMessage.Add(consoleIndex);
            DawCurrentModeUpdateMessage.Add(currentSendMode);
            SendMessageToPlayer(DawCurrentModeUpdateMessage);
        }

        /// <summary>
        /// Layout audioChannel, peakLevel, then the float value.
        /// </summary>
        protected override void OnMasterMeter(int audioChannel, int peakLevel, float normalizedValue)
        {
            DawMasterMeterMessage.Clear();
            DawMasterMeterMessage.Add(audioChannel);
            DawMasterMeterMessage.Add(peakLevel);
            DawMasterMeterMessage.Add(normalizedValue);
            SendMessageToPlayer(DawMasterMeterMessage);
        }

        /// <summary>
        /// Sent without Clear or Add. Nothing in this class adds arguments to DawUndoMessage, so it
        /// goes out with its address only.
        /// </summary>
        protected override void OnUndo()
        {
            SendMessageToPlayer(DawUndoMessage);
        }

        /// <summary>
        /// Same as OnUndo: the address alone carries the event.
        /// </summary>
        protected override void OnRedo()
        {
            SendMessageToPlayer(DawRedoMessage);
        }

        /// <summary>
        /// A single float with no index.
        /// </summary>
        protected override void OnMasterVolFaderMoved(float normalizedValue)
        {
            DawMasterVolMoveMessage.Clear();
            DawMasterVolMoveMessage.Add(normalizedValue);
            SendMessageToPlayer(DawMasterVolMoveMessage);
        }

        protected override void OnMasterPan(float normalizedValue)
        {
            DawMasterPanMessage.Clear();
            DawMasterPanMessage.Add(normalizedValue);
            SendMessageToPlayer(DawMasterPanMessage);
        }

        /// <summary>
        /// Layout trackIndex, float, unlike OnMasterPan, which sends the float alone.
        /// </summary>
        protected override void OnPan(int trackIndex, float normalizedValue)
        {
            DawPanMessage.Clear();
            DawPanMessage.Add(trackIndex);
            DawPanMessage.Add(normalizedValue);
            SendMessageToPlayer(DawPanMessage);
        }

        /// <summary>
        /// A negative tempo still sends the message, just with no argument. Example: 120 sends one
        /// float, 120; -1 sends an empty message. Zero counts as valid and is sent as a value.
        /// </summary>
        protected override void OnTempo(float tempo)
        {
            DawTempoMessage.Clear();
            if (tempo >= 0)
            {
                DawTempoMessage.Add(tempo);
            }
            SendMessageToPlayer(DawTempoMessage);
        }

        /// <summary>
        /// Same rule as OnTempo: time 0 or above goes out as one float, a negative time as an empty
        /// message.
        /// </summary>
        protected override void OnTime(float time)
        {
            DawTimeMessage.Clear();
            if (time >= 0)
            {
                DawTimeMessage.Add(time);
            }
            SendMessageToPlayer(DawTimeMessage);
        }

        /// <summary>
        /// Unlike OnTempo, tempoVal is sent here even when it is negative; it is followed by the
        /// overdub int.
        /// </summary>
        protected override void OnState(float tempoVal, int overdubVal)
        {
            DawStateMessage.Clear();
            DawStateMessage.Add(tempoVal);
            DawStateMessage.Add(overdubVal);
            SendMessageToPlayer(DawStateMessage);
        }

        /// <summary>
        /// All send status goes as one string argument.
        /// </summary>
        protected override void OnSendGet(string allsendStatus)
        {
            DawSendGetMessage.Clear();
            DawSendGetMessage.Add(allsendStatus);
            SendMessageToPlayer(DawSendGetMessage);
        }

        /// <summary>
        /// A single bool argument.
        /// </summary>
        protected override void OnFlipMode(bool isFliped)
        {
            DawOnFlipModeMessage.Clear();
            DawOnFlipModeMessage.Add(isFliped);
            SendMessageToPlayer(DawOnFlipModeMessage);
        }

        /// <summary>
        /// Clear leaves the message empty, so the address alone makes up the request.
        /// </summary>
        protected override void RequestHeadsetType()
        {
            DawHeadSetTypeRequestMessage.Clear();
            SendMessageToPlayer(DawHeadSetTypeRequestMessage);
        }

        /// <summary>
        /// Layout dAWProfile, consoleCount.
        /// </summary>
        protected override void OnDawType(int dAWProfile, int consoleCount)
        {
            DawProfileMessage.Clear();
            DawProfileMessage.Add(dAWProfile);
            DawProfileMessage.Add(consoleCount);
            SendMessageToPlayer(DawProfileMessage);
        }

        /// <summary>
        /// The spawn keys travel as one serialized string.
        /// </summary>
        protected override void SendInteractableSpawnList(string seralizedKeys)
        {
            HubInteractableSpawnListMessage.Clear();
            HubInteractableSpawnListMessage.Add(seralizedKeys);
            SendMessageToPlayer(HubInteractableSpawnListMessage);
        }
        /// <summary>
        /// Position and rotation data travel as one serialized string.
        /// </summary>
        protected override void SendInteractablePositionAndRotation(string seralizedData)
        {
            HubInteractablePositionMessage.Clear();
            HubInteractablePositionMessage.Add(seralizedData);
            SendMessageToPlayer(HubInteractablePositionMessage);
        }

        /// <summary>
        /// Eight arguments in a fixed order: version, localIp, localPort, targetIp, targetPort,
        /// forceConnect, deviceType, deviceName. Like every message here, the ping goes to all
        /// registered outputs; targetIp and targetPort are only carried as arguments and do not
        /// choose the destination.
        /// </summary>
        protected override void DoAPing(string version, string localIp, int localPort, string targetIp, int targetPort, bool forceConnect, int deviceType, string deviceName)
        {
            PingMessage.Clear();
            PingMessage.Add(version);
            PingMessage.Add(localIp);
            PingMessage.Add(localPort);
            PingMessage.Add(targetIp);
            PingMessage.Add(targetPort);
            PingMessage.Add(forceConnect);
            PingMessage.Add(deviceType);
            PingMessage.Add(deviceName);
            SendMessageToPlayer(PingMessage);
        }

        /// <summary>
        /// Four arguments: type, toolIndex, noteIndex, then the float value.
        /// </summary>
        protected override void SendMidiMessage(int type, int toolIndex, int noteIndex, float normalizedValue)
        {
            DawSendMidiMessage.Clear();
            DawSendMidiMessage.Add(type);
            DawSendMidiMessage.Add(toolIndex);
            DawSendMidiMessage.Add(noteIndex);
            DawSendMidiMessage.Add(normalizedValue);
            SendMessageToPlayer(DawSendMidiMessage);
        }


        /// <summary>
        /// Layout uid, index, float.
        /// </summary>
        protected override void OnDolbyMidiMessage(string uid, int index, float normalizedValue)
        {
            DolbyMidiMessage.Clear();
            DolbyMidiMessage.Add(uid);
            DolbyMidiMessage.Add(index);
            DolbyMidiMessage.Add(normalizedValue);
            SendMessageToPlayer(DolbyMidiMessage);
        }

        /// <summary>
        /// The uid list travels as one serialized string.
        /// </summary>
        protected override void DolbySendSphereList(string seralizedUid)
        {
            DolbySphereListMessage.Clear();
            DolbySphereListMessage.Add(seralizedUid);
            SendMessageToPlayer(DolbySphereListMessage);
        }

        /// <summary>
        /// Layout uid, trackName.
        /// </summary>
        protected override void DolbySendSphereDetail(string uid, string trackName)
        {
            DolbySphereDetailMessage.Clear();
            DolbySphereDetailMessage.Add(uid);
            DolbySphereDetailMessage.Add(trackName);
            SendMessageToPlayer(DolbySphereDetailMessage);
        }
    }
}
