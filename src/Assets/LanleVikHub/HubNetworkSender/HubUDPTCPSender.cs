/*
 * Relays DAW and plugin events to networked devices. Each hook inherited from HubNetworkSender
 * fills a payload object created once at construction, attaches it to a message object also
 * created once, and passes the message to one of two broadcast helpers. The TCP helper writes to
 * every per-device TCPSender and then to the hub's own TCPSender; the UDP helper does the same
 * with UDPSenders. OpenPort must run before any send or ClosePort, because both helpers and
 * ClosePort use the hub senders without a null check. Device senders live in two IP-keyed
 * dictionaries that CreateNewDevice and DestroyClientDeviceSocket keep in step, with TCP on the
 * given port and UDP five ports higher.
 */
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Events;
using BraraRio;


namespace LanleVik.Network
{
    /// <summary>
    /// Implements each event hook the same way: assign the payload, fill its fields, then
    /// broadcast. Payload objects are shared between message types, so a payload's fields hold
    /// whatever the most recent handler using it wrote, and each handler sets Payload again before
    /// sending.
    /// </summary>
    public class HubUDPTCPSender : HubNetworkSender
    {
        /// <summary>
        /// Reused by NetworkConnectionUpdated. It is cleared before each log line so no text from
        /// an earlier status change carries over into the next one.
        /// </summary>
        private StringBuilder stringBuilder = new StringBuilder();

        /// <summary>
        /// The hub's TCP connection. OpenPort creates it only when null and reopens the same
        /// instance on later calls, so its status listener is attached once. ClosePort sets it back
        /// to null, so the next OpenPort creates a new instance and subscribes a new listener.
        /// </summary>
        TCPSender tcpSender;

        /// <summary>
        /// Each message is built once with a connection ID and a message type and reused for every
        /// send of that type. Most messages in this block use HubConnectionMessageID.Daw. The spawn
        /// list, interactable position and headset-request messages use Ping instead.
        /// </summary>
        private LanleVikMessage DawTrackNameMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawTrackName);
        private LanleVikMessage DawSoloMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawSolo);
        private LanleVikMessage DawMuteVolumeMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawMuteVolume);
        private LanleVikMessage DawRecordReadyMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawRecordReady);
        private LanleVikMessage DawVuMeterMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawVuMeter);
        private LanleVikMessage DawVPotLEDMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawVPotLED);
        private LanleVikMessage DawVolMoveMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawVolFaderMove);
        private LanleVikMessage DawCurrentModeUpdateMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawModeUpdate);

        private LanleVikMessage DawTransportMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawTransport);
        private LanleVikMessage HubInteractableSpawnListMessage = new LanleVikMessage((int)HubConnectionMessageID.Ping, (int)HubMessageType.HubInteractableSpawnList);
        private LanleVikMessage HubInteractablePositionMessage = new LanleVikMessage((int)HubConnectionMessageID.Ping, (int)HubMessageType.HubInteractablePositionAndRotation);
        private LanleVikMessage DawOnAutomationMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawOnAutomation);

        private LanleVikMessage DawProfileMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawSendProfile);
        private LanleVikMessage DawMasterVolMoveMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawMasterVolFaderMove);
        private LanleVikMessage DawMasterPanMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawMasterPan);
        private LanleVikMessage DawPanMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawPan);
        private LanleVikMessage DawTempoMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawTempo);
        private LanleVikMessage DawTimeMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawTime);
        private LanleVikMessage DawStateMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawState);
        private LanleVikMessage DawSendGetMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawSendGet);
        /// <summary>
        /// Undo and redo never get a payload assigned in this class, so they are sent exactly as
        /// constructed.
        /// </summary>
        private LanleVikMessage DawUndoMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawUndo);
        private LanleVikMessage DawRedoMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawRedo);
        private LanleVikMessage DawMasterMeterMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawMasterMeter);

        private LanleVikMessage DawSendMidiMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawSendMidi); // Midi Control Controller on Interactables to Send
        private LanleVikMessage DawOnAutoModeMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawOnUpdateAutomationMode);
        private LanleVikMessage DawOnFlipModeMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawOnFlipMode);
        /// <summary>
        /// Tagged with the Ping connection ID even though its field name starts with Daw.
        /// RequestHeadsetType sends it without assigning a payload.
        /// </summary>
        private LanleVikMessage DawHeadSetTypeRequestMessage = new LanleVikMessage((int)HubConnectionMessageID.Ping, (int)HubMessageType.XemmiHeadsetTypeRequest);

        private LanleVikMessage DawDolbyMidiMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DolbyMidiMessage);
        private LanleVikMessage DawDolbySphereListMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DolbyUpdateSphereList);
        private LanleVikMessage DawDolbySphereDetailMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DolbySphereDetail);

        /// <summary>
        /// Shared payloads. intBoolPayLoad backs transport, solo, mute and record-ready.
        /// twoIntPayLoad backs automation status, mode update and DAW profile. trackValuePayLoad
        /// backs fader, pan and state. floatPayLoad backs master volume, master pan, tempo and
        /// time. stringPayLoad backs send status, spawn list, interactable position and the sphere
        /// list.
        /// </summary>
        IntBoolPayLoad intBoolPayLoad = new IntBoolPayLoad();
        TwoIntPayLoad twoIntPayLoad = new TwoIntPayLoad();
        DawPeakLevelMessagePayLoad peakLevelPayLoad = new DawPeakLevelMessagePayLoad();
        DawTrackNameMessagePayLoad trackNamePayLoad = new DawTrackNameMessagePayLoad();
        DawVPotLEDMessagePayLoad VPotLEDPayLoad = new DawVPotLEDMessagePayLoad();
        TrackValuePayLoad trackValuePayLoad = new TrackValuePayLoad();
        ConsoleTrackValuePayLoad consoleTrackValuePayLoad = new ConsoleTrackValuePayLoad();
        FloatPayLoad floatPayLoad = new FloatPayLoad();
        StringPayLoad stringPayLoad = new StringPayLoad();
        BoolPayLoad boolPayLoad = new BoolPayLoad();
        ProtoBufMidiMessagePayLoad midiPayLoad = new ProtoBufMidiMessagePayLoad();
        /// <summary>
        /// Shared by the EQ frequency, Q, gain and slope handlers and by the Dolby MIDI handler.
        /// The band or control index goes into intValue.
        /// </summary>
        StringIntFloatPayLoad stringIntFloatPayLoad = new StringIntFloatPayLoad();
        ProtoBufDolbySphereDetailMessagePayLoad dolbySphereDetailPayLoad = new ProtoBufDolbySphereDetailMessagePayLoad();

        //<summary>PluginConfig>
        private LanleVikMessage DawPluginFFTmagMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawPluginFFTmag);
        /// <summary>
        /// Both FFT messages use the Daw connection ID, while the compressor and EQ messages below
        /// use DawMessage.
        /// </summary>
        private LanleVikMessage DawPluginFFTphaseMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawPluginFFTphase);

        //<summary>PluginCompression>
        private LanleVikMessage DawOnPluginCompressorOnMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorOn);
        /// <summary>
        /// Every compressor message is tagged DawMessage and keyed by the plugin uid in its
        /// payload.
        /// </summary>
        private LanleVikMessage DawOnPluginCompressorThresholdMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorThreshold);
        private LanleVikMessage DawOnPluginCompressorRatioMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorRatio);
        private LanleVikMessage DawOnPluginCompressorKneeMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorKnee);
        private LanleVikMessage DawOnPluginCompressorAttackMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorAttack);
        private LanleVikMessage DawOnPluginCompressorReleaseMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorRelease);
        private LanleVikMessage DawOnPluginCompressorMixMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorMix);
        private LanleVikMessage DawOnPluginCompressorMakeUpMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorMakeUp);
        private LanleVikMessage DawOnPluginCompressorMojoMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorMojo);
        private LanleVikMessage DawOnPluginCompressorCrushMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorCrush);
        private LanleVikMessage DawOnPluginCompressorTypeMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorType);
        private LanleVikMessage DawOnPluginCompressorArchMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorArch);
        private LanleVikMessage DawOnPluginCompressorLinkMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorLink);
        private LanleVikMessage DawOnPluginCompressorGainRedMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorGainRed);
        private LanleVikMessage DawOnPluginCompressorStatusMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorStatus);
        private LanleVikMessage DawOnPluginCompressorAutoMakeupMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginCompressorAutoMakeup);
        /// <summary>
        /// stringFloatPayLoad backs all seven compressor float parameters. stringIntPayLoad backs
        /// compressor type and arch and the plugin ping. stringStringPayLoad backs the two FFT
        /// messages and compressor gain reduction and status.
        /// </summary>
        private StringFloatPayLoad stringFloatPayLoad = new StringFloatPayLoad();
        private StringIntPayLoad stringIntPayLoad = new StringIntPayLoad();
        private StringStringPayLoad stringStringPayLoad = new StringStringPayLoad();

        //<summary>PluginEQ>
        private LanleVikMessage DawPluginEqOnMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginEqOn);
        private LanleVikMessage DawPluginEqBandOnMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginEqBandOn);
        private LanleVikMessage DawPluginEqFreqMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginEqFreq);
        private LanleVikMessage DawPluginEqQMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginEqQ);
        private LanleVikMessage DawPluginEqGainMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginEqGain);
        private LanleVikMessage DawPluginEqSlopeMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginEqSlope);
        private LanleVikMessage DawPluginEqShapeMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginEqShape);
        private LanleVikMessage DawPluginEqStatusMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginEqStatus);
        /// <summary>
        /// stringBooleanPayLoad backs the compressor on, mojo, crush, link and auto-makeup toggles
        /// and EQ on. stringIntBooleanPayLoad backs only EQ band on. stringIntIntPayLoad backs only
        /// EQ band shape.
        /// </summary>
        private StringBooleanPayLoad stringBooleanPayLoad = new StringBooleanPayLoad();
        private StringIntBooleanPayLoad stringIntBooleanPayLoad = new StringIntBooleanPayLoad();
        private StringIntIntPayLoad stringIntIntPayLoad = new StringIntIntPayLoad();
        /// <summary>
        /// Used only by OnPluginEqStatus. It has named uid and JSON fields rather than the generic
        /// string pair.
        /// </summary>
        private DawPluginEqStatusPayLoad pluginEqStatusPayLoad = new DawPluginEqStatusPayLoad();

        //<summary>Plugin Info/Utility>
        private LanleVikMessage DawPluginVolumeChangeMessage = new LanleVikMessage((int)HubConnectionMessageID.Daw, (int)HubMessageType.DawPluginVolume);
        private LanleVikMessage DawPluginMuteMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginMute);
        private LanleVikMessage DawPluginSoloMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginSolo);
        private LanleVikMessage DawPluginPanMonoMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginPan);
        private LanleVikMessage DawPluginPanWidthMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginPanWidth);
        private LanleVikMessage DawPluginListMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginSendList);
        private LanleVikMessage DawSendPluginDetailMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginSendDetail);
        private LanleVikMessage DawPluginMeterMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginMetering);
        private LanleVikMessage DawPluginFFTMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginFFT);
        private LanleVikMessage DawPluginTimeCodeMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginTimeCode);
        private LanleVikMessage DawPluginBarsBeatsMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginBarsBeats);
        private LanleVikMessage DawPluginColorMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginColor);
        private LanleVikMessage DawPluginProximityMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginProximity);
        private LanleVikMessage DawPluginPingMessage = new LanleVikMessage((int)HubConnectionMessageID.DawMessage, (int)HubMessageType.DawOnPluginPing);

        /// <summary>
        /// dawPluginVolumeChangeMessagePayLoad and dawPluginNormalizedValuePayLoad share a type but
        /// are separate instances. Volume has its own, while proximity, pan and pan width share the
        /// second. dawPluginBooleanPayLoad is a second StringBooleanPayLoad kept for plugin mute
        /// and solo.
        /// </summary>
        private DawPluginListMessagePayLoad dawPluginListMessagePayLoad = new DawPluginListMessagePayLoad();
        private DawPluginNormalizedValuePayLoad dawPluginVolumeChangeMessagePayLoad = new DawPluginNormalizedValuePayLoad();
        private StringBooleanPayLoad dawPluginBooleanPayLoad = new StringBooleanPayLoad();
        private DawSendPluginDetailMessagePayLoad dawSendPluginDetailMessagePayLoad = new DawSendPluginDetailMessagePayLoad();

        private DawPluginBarsBeatsMessagePayLoad dawPluginBarsBeatsMessagePayLoad = new DawPluginBarsBeatsMessagePayLoad();
        private DawPluginTimeCodeMessagePayLoad dawPluginTimeCodeMessagePayLoad = new DawPluginTimeCodeMessagePayLoad();
        private DawPluginColorMessagePayLoad dawPluginColorMessagePayLoad = new DawPluginColorMessagePayLoad();
        private DawPluginNormalizedValuePayLoad dawPluginNormalizedValuePayLoad = new DawPluginNormalizedValuePayLoad();
        private DawPluginMeterMessagePayLoad dawPluginMeterMessagePayLoad = new DawPluginMeterMessagePayLoad();
        private DawPluginFFTMessagePayLoad dawPluginFFTMessagePayLoad = new DawPluginFFTMessagePayLoad();

        /// <summary>
        /// The hub's UDP connection. Unlike tcpSender, it is replaced with a new instance on every
        /// OpenPort, after the previous one is closed.
        /// </summary>
        UDPSender udpSender;

        /// <summary>
        /// Per-device senders keyed by the IP string passed to CreateNewDevice. An entry is added
        /// to the UDP map only after the matching TCP entry. DestroyClientDeviceSocket checks only
        /// the TCP map and then indexes the UDP map, so it depends on the two maps holding the same
        /// keys.
        /// </summary>
        Dictionary<string, TCPSender> deviceTcpSenders = new Dictionary<string, TCPSender>();
        Dictionary<string, UDPSender> deviceUdpSenders = new Dictionary<string, UDPSender>();

        /// <summary>
        /// Opens a TCP and a UDP connection to one device and registers them under its IP. If the
        /// IP is already registered, the call returns at once, even when the port differs. Reaching
        /// the same device on a new port therefore needs DestroyClientDeviceSocket first. Example:
        /// port 9000 gives TCP on 9000 and UDP on 9005.
        /// </summary>
        public override void CreateNewDevice(int port, string ip)
        {
            if (deviceTcpSenders.ContainsKey(ip))
            {
                return;
            }
            TCPSender deviceTcpSender = new TCPSender();
            deviceTcpSender.name = ip;
            // Only the device TCP sender reports status changes to this class; the device UDP
            // sender gets no listener.
            deviceTcpSender.networkConnectionUpdates.AddListener(NetworkConnectionUpdated);
            deviceTcpSender.OpenPort(port, ip);
            // The TCP entry is added after OpenPort returns, so an exception while opening leaves
            // nothing registered for this IP.
            deviceTcpSenders.Add(ip, deviceTcpSender);

            UDPSender deviceUdpSender = new UDPSender();
            deviceUdpSender.name = ip;
            // UDP sits five ports above TCP, the same offset OpenPort uses for the hub pair.
            deviceUdpSender.OpenPort(port + 5, ip);
            deviceUdpSenders.Add(ip, deviceUdpSender);
        }

        /// <summary>
        /// Closes both of a device's senders and removes them from the maps. An IP that was never
        /// registered is ignored. Both sockets are closed before either entry is removed.
        /// </summary>
        public override void DestroyClientDeviceSocket(string ip)
        {
            if (!deviceTcpSenders.ContainsKey(ip))
            {
                return;
            }
            deviceTcpSenders[ip].Close();
            deviceUdpSenders[ip].Close();
            deviceTcpSenders.Remove(ip);
            deviceUdpSenders.Remove(ip);
        }

        /// <summary>
        /// Opens the hub's own pair, TCP on port and UDP on port + 5; with port 9000, UDP uses
        /// 9005. It can be called again to retarget. The TCP sender object is reused and reopened
        /// with the new values, while the UDP sender is rebuilt.
        /// </summary>
        public override void OpenPort(int port, string ip)
        {
            // Creating and subscribing only when the field is null keeps a single listener on the
            // hub TCP sender however many times OpenPort runs.
            if (tcpSender == null)
            {
                tcpSender = new TCPSender();
                tcpSender.networkConnectionUpdates.AddListener(NetworkConnectionUpdated);
            }
            tcpSender.name = "Hub";
            tcpSender.OpenPort(port, ip);

            // The earlier UDP sender is closed before the field is overwritten, so its socket is
            // not left open once nothing refers to it.
            if (udpSender != null)
            {
                udpSender.Close();
            }
            udpSender = new UDPSender();
            udpSender.name = "Hub";
            // Each new UDP instance gets its own listener, so hub UDP status changes are logged as
            // well.
            udpSender.networkConnectionUpdates.AddListener(NetworkConnectionUpdated);
            udpSender.OpenPort(port + 5, ip);
        }

        /// <summary>
        /// Shuts the hub pair and then every device pair. tcpSender and udpSender are used
        /// directly, so OpenPort must have run since the last ClosePort; a second ClosePort in a
        /// row reaches a null tcpSender.
        /// </summary>
        public override void ClosePort()
        {
            tcpSender.Close();
            udpSender.Close();
            // The keys are copied into a new list because DestroyClientDeviceSocket removes
            // entries. Removing from a Dictionary while enumerating its live Keys collection
            // throws InvalidOperationException.
            foreach (string ip in new List<string>(deviceTcpSenders.Keys))
            {
                DestroyClientDeviceSocket(ip);
            }

            // Clearing both fields makes the next OpenPort build new senders and subscribe a new
            // TCP listener.
            tcpSender = null;
            udpSender = null;
        }

        /// <summary>
        /// Status listener for every sender that subscribed to it. It logs one line of the form
        /// "&lt;connectionName&gt; &lt;connectionType&gt; NetworkNodeStatus to &lt;status&gt;",
        /// with the enum value written by name.
        /// </summary>
        private void NetworkConnectionUpdated(string connectionName, string connectionType, NetworkNodeStatus status)
        {
            stringBuilder.Clear();
            stringBuilder.Append(connectionName).Append(" ").Append(connectionType).Append(" NetworkNodeStatus to ").Append(status);
            // Debug.Log takes the StringBuilder as an object and logs its ToString text.
            Debug.Log(stringBuilder);
        }

        /// <summary>
        /// Broadcasts one message over TCP, to every device sender first and then the hub sender.
        /// Device results are discarded, so a failing device neither stops the loop nor appears in
        /// the log. Only the hub's boolean result decides which debug line is written.
        /// </summary>
        private void SendTCPMessageToPlayers(LanleVikMessage message)
        {
            foreach (TCPSender deviceTcpSender in deviceTcpSenders.Values)
            {
                deviceTcpSender.SendLanleVikTCPMessage(message);
            }
            // On a hub failure the method returns after the failure note, so the message text is
            // logged only when the hub send succeeds.
            if (!tcpSender.SendLanleVikTCPMessage(message))
            {
                DisplayOutgoingMessagesForDebug("Hub Failed sending Message");
                return;
            }
            DisplayOutgoingMessagesForDebug(message.ToString());
        }

        /// <summary>
        /// The same pattern over UDP through SendLanleVikMessage. It carries most frequently
        /// changing values, such as faders, meters, FFT strings and continuous plugin parameters,
        /// though ping, time code and bars/beats use it too.
        /// </summary>
        private void SendUDPMessageToPlayers(LanleVikMessage message)
        {
            foreach (UDPSender deviceUdpSender in deviceUdpSenders.Values)
            {
                deviceUdpSender.SendLanleVikMessage(message);
            }
            if (!udpSender.SendLanleVikMessage(message))
            {
                DisplayOutgoingMessagesForDebug("Hub Failed sending Message");
                return;
            }
            DisplayOutgoingMessagesForDebug(message.ToString());
        }

        /// <summary>
        /// Sends a plugin's FFT magnitude string, paired with its uid, over UDP. The string is
        /// passed through unparsed, so its format is whatever the caller produced.
        /// </summary>
        protected override void OnPluginFFTmag(string uid, string fftmag)
        {
            DawPluginFFTmagMessage.Payload = stringStringPayLoad;

            stringStringPayLoad.stringValue1 = uid;
            stringStringPayLoad.stringValue2 = fftmag;

            SendUDPMessageToPlayers(DawPluginFFTmagMessage);
        }
        /// <summary>
        /// Matches OnPluginFFTmag except for the message type. Both write the same
        /// stringStringPayLoad before their UDP send.
        /// </summary>
        protected override void OnPluginFFTphase(string uid, string fftphase)
        {
            DawPluginFFTphaseMessage.Payload = stringStringPayLoad;

            stringStringPayLoad.stringValue1 = uid;
            stringStringPayLoad.stringValue2 = fftphase;

            SendUDPMessageToPlayers(DawPluginFFTphaseMessage);
        }

        /// <summary>
        /// Compressor toggles (on, mojo, crush, link, auto makeup) go over TCP through
        /// stringBooleanPayLoad. The compressor's continuous knobs go over UDP.
        /// </summary>
        protected override void OnPluginCompressorOn(string uid, bool onOff)
        {
            DawOnPluginCompressorOnMessage.Payload = stringBooleanPayLoad;

            stringBooleanPayLoad.stringValue = uid;
            stringBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawOnPluginCompressorOnMessage);
        }
        /// <summary>
        /// Threshold and the ratio, knee, attack, release, mix and make-up handlers that follow
        /// differ only in their message. Each writes the uid and the normalized value into
        /// stringFloatPayLoad and sends over UDP.
        /// </summary>
        protected override void OnPluginCompressorThreshold(string uid, float normalizedValue)
        {
            DawOnPluginCompressorThresholdMessage.Payload = stringFloatPayLoad;

            stringFloatPayLoad.stringValue = uid;
            stringFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawOnPluginCompressorThresholdMessage);
        }
        /// <summary>
        /// Ratio, handled like threshold. The normalized value is forwarded without clamping or
        /// scaling.
        /// </summary>
        protected override void OnPluginCompressorRatio(string uid, float normalizedValue)
        {
            DawOnPluginCompressorRatioMessage.Payload = stringFloatPayLoad;

            stringFloatPayLoad.stringValue = uid;
            stringFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawOnPluginCompressorRatioMessage);
        }
        protected override void OnPluginCompressorKnee(string uid, float normalizedValue)
        {
            DawOnPluginCompressorKneeMessage.Payload = stringFloatPayLoad;

            stringFloatPayLoad.stringValue = uid;
            stringFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawOnPluginCompressorKneeMessage);
        }
        protected override void OnPluginCompressorAttack(string uid, float normalizedValue)
        {
            DawOnPluginCompressorAttackMessage.Payload = stringFloatPayLoad;

            stringFloatPayLoad.stringValue = uid;
            stringFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawOnPluginCompressorAttackMessage);
        }
        /// <summary>
        /// Release, sent the same way as attack with its own message type.
        /// </summary>
        protected override void OnPluginCompressorRelease(string uid, float normalizedValue)
        {
            DawOnPluginCompressorReleaseMessage.Payload = stringFloatPayLoad;

            stringFloatPayLoad.stringValue = uid;
            stringFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawOnPluginCompressorReleaseMessage);
        }
        protected override void OnPluginCompressorMix(string uid, float normalizedValue)
        {
            DawOnPluginCompressorMixMessage.Payload = stringFloatPayLoad;

            stringFloatPayLoad.stringValue = uid;
            stringFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawOnPluginCompressorMixMessage);
        }
        protected override void OnPluginCompressorMakeUp(string uid, float normalizedValue)
        {
            DawOnPluginCompressorMakeUpMessage.Payload = stringFloatPayLoad;

            stringFloatPayLoad.stringValue = uid;
            stringFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawOnPluginCompressorMakeUpMessage);
        }
        /// <summary>
        /// Mojo toggle, sent over TCP using the payload shared with the other compressor and EQ
        /// toggles.
        /// </summary>
        protected override void OnPluginCompressorMojo(string uid, bool onOff)
        {
            DawOnPluginCompressorMojoMessage.Payload = stringBooleanPayLoad;

            stringBooleanPayLoad.stringValue = uid;
            stringBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawOnPluginCompressorMojoMessage);
        }
        protected override void OnPluginCompressorCrush(string uid, bool onOff)
        {
            DawOnPluginCompressorCrushMessage.Payload = stringBooleanPayLoad;

            stringBooleanPayLoad.stringValue = uid;
            stringBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawOnPluginCompressorCrushMessage);
        }

        /// <summary>
        /// Type and arch carry an integer enum in stringIntPayLoad over TCP. The integer is
        /// forwarded unchecked, so any range rules are left to the receiver.
        /// </summary>
        protected override void OnPluginCompressorType(string uid, int typeEnum)
        {
            DawOnPluginCompressorTypeMessage.Payload = stringIntPayLoad;

            stringIntPayLoad.stringValue = uid;
            stringIntPayLoad.intValue = typeEnum;

            SendTCPMessageToPlayers(DawOnPluginCompressorTypeMessage);
        }
        protected override void OnPluginCompressorArch(string uid, int archEnum)
        {
            DawOnPluginCompressorArchMessage.Payload = stringIntPayLoad;

            stringIntPayLoad.stringValue = uid;
            stringIntPayLoad.intValue = archEnum;

            SendTCPMessageToPlayers(DawOnPluginCompressorArchMessage);
        }
        /// <summary>
        /// Link toggle; same TCP pattern as on, mojo and crush.
        /// </summary>
        protected override void OnPluginCompressorLink(string uid, bool onOff)
        {
            DawOnPluginCompressorLinkMessage.Payload = stringBooleanPayLoad;

            stringBooleanPayLoad.stringValue = uid;
            stringBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawOnPluginCompressorLinkMessage);
        }

        /// <summary>
        /// The leftRight string is forwarded unparsed over UDP. It shares stringStringPayLoad with
        /// the FFT handlers and compressor status.
        /// </summary>
        protected override void OnPluginCompressorGainRed(string uid, string leftRight)
        {
            DawOnPluginCompressorGainRedMessage.Payload = stringStringPayLoad;

            stringStringPayLoad.stringValue1 = uid;
            stringStringPayLoad.stringValue2 = leftRight;

            SendUDPMessageToPlayers(DawOnPluginCompressorGainRedMessage);
        }

        /// <summary>
        /// The serialized status is forwarded unparsed over TCP, although it shares its payload
        /// object with the UDP gain-reduction and FFT messages.
        /// </summary>
        protected override void OnPluginCompressorStatus(string uid, string seralizedStatus)
        {
            DawOnPluginCompressorStatusMessage.Payload = stringStringPayLoad;

            stringStringPayLoad.stringValue1 = uid;
            stringStringPayLoad.stringValue2 = seralizedStatus;

            SendTCPMessageToPlayers(DawOnPluginCompressorStatusMessage);
        }

        /// <summary>
        /// Auto make-up toggle, sent over TCP like the other compressor switches.
        /// </summary>
        protected override void OnPluginCompressorAutoMakeUp(string uid, bool onOff)
        {
            DawOnPluginCompressorAutoMakeupMessage.Payload = stringBooleanPayLoad;

            stringBooleanPayLoad.stringValue = uid;
            stringBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawOnPluginCompressorAutoMakeupMessage);
        }

        /// <summary>
        /// EQ status uses its own payload object and TCP. The JSON string is not checked or parsed
        /// here.
        /// </summary>
        protected override void OnPluginEqStatus(string uid, string jsonString)
        {
            DawPluginEqStatusMessage.Payload = pluginEqStatusPayLoad;

            pluginEqStatusPayLoad.uid = uid;
            pluginEqStatusPayLoad.EqStatusJson = jsonString;

            SendTCPMessageToPlayers(DawPluginEqStatusMessage);
        }
        /// <summary>
        /// EQ on/off uses the stringBooleanPayLoad shared with the compressor toggles.
        /// </summary>
        protected override void OnPluginEqOn(string uid, bool onOff)
        {
            DawPluginEqOnMessage.Payload = stringBooleanPayLoad;

            stringBooleanPayLoad.stringValue = uid;
            stringBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawPluginEqOnMessage);
        }
        /// <summary>
        /// Band on/off puts the band index in intValue and the state in boolValue, over TCP. The
        /// index is not range-checked here.
        /// </summary>
        protected override void OnPluginEqBandOn(string uid, int eqIndex, bool onOff)
        {
            DawPluginEqBandOnMessage.Payload = stringIntBooleanPayLoad;

            stringIntBooleanPayLoad.stringValue = uid;
            stringIntBooleanPayLoad.intValue = eqIndex;
            stringIntBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawPluginEqBandOnMessage);
        }
        /// <summary>
        /// Frequency, Q, gain and slope each write the uid, band index and normalized value into
        /// stringIntFloatPayLoad and send over UDP. OnDolbyMidiMessage writes the same object.
        /// </summary>
        protected override void OnPluginEqFreq(string uid, int eqIndex, float normalizedValue)
        {
            DawPluginEqFreqMessage.Payload = stringIntFloatPayLoad;

            stringIntFloatPayLoad.stringValue = uid;
            stringIntFloatPayLoad.intValue = eqIndex;
            stringIntFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawPluginEqFreqMessage);
        }
        protected override void OnPluginEqQ(string uid, int eqIndex, float normalizedValue)
        {
            DawPluginEqQMessage.Payload = stringIntFloatPayLoad;

            stringIntFloatPayLoad.stringValue = uid;
            stringIntFloatPayLoad.intValue = eqIndex;
            stringIntFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawPluginEqQMessage);
        }
        protected override void OnPluginEqGain(string uid, int eqIndex, float normalizedValue)
        {
            DawPluginEqGainMessage.Payload = stringIntFloatPayLoad;

            stringIntFloatPayLoad.stringValue = uid;
            stringIntFloatPayLoad.intValue = eqIndex;
            stringIntFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawPluginEqGainMessage);
        }
        protected override void OnPluginEqSlope(string uid, int eqIndex, float normalizedValue)
        {
            DawPluginEqSlopeMessage.Payload = stringIntFloatPayLoad;

            stringIntFloatPayLoad.stringValue = uid;
            stringIntFloatPayLoad.intValue = eqIndex;
            stringIntFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawPluginEqSlopeMessage);
        }
        /// <summary>
        /// Shape uses stringIntIntPayLoad, with intValue1 holding the band index and intValue2 the
        /// shape enum, sent over TCP.
        /// </summary>
        protected override void OnPluginEqShape(string uid, int eqIndex, int shapeEnum)
        {
            DawPluginEqShapeMessage.Payload = stringIntIntPayLoad;

            stringIntIntPayLoad.stringValue = uid;
            stringIntIntPayLoad.intValue1 = eqIndex;
            stringIntIntPayLoad.intValue2 = shapeEnum;

            SendTCPMessageToPlayers(DawPluginEqShapeMessage);
        }

        /// <summary>
        /// Writes only the uid into stringIntPayLoad before the UDP send.
        /// </summary>
        protected override void OnPluginPingEvt(string uid)
        {
            DawPluginPingMessage.Payload = stringIntPayLoad;

            stringIntPayLoad.stringValue = uid;

            SendUDPMessageToPlayers(DawPluginPingMessage);
        }

        //<summary>Plugin Utilities/Info>
        protected override void OnPluginProximity(string uid, float normalizedValue)
        {
            // dawPluginNormalizedValuePayLoad is shared with pan and pan width; all three go over
            // UDP with uid and value.
            DawPluginProximityMessage.Payload = dawPluginNormalizedValuePayLoad;

            dawPluginNormalizedValuePayLoad.uid = uid;
            dawPluginNormalizedValuePayLoad.value = normalizedValue;
            SendUDPMessageToPlayers(DawPluginProximityMessage);
        }
        /// <summary>
        /// Colour travels as one packed ARGB int, forwarded unchanged over TCP.
        /// </summary>
        protected override void OnPluginColor(string uid, int ARGB)
        {
            DawPluginColorMessage.Payload = dawPluginColorMessagePayLoad;

            dawPluginColorMessagePayLoad.uid = uid;
            dawPluginColorMessagePayLoad.ARGB = ARGB;

            SendTCPMessageToPlayers(DawPluginColorMessage);
        }
        /// <summary>
        /// Time code fields are copied as given, with no range or carry handling, and sent over
        /// UDP. Bars/beats below is handled the same way.
        /// </summary>
        protected override void OnPluginTimeCode(int hours, int minute, int second)
        {
            DawPluginTimeCodeMessage.Payload = dawPluginTimeCodeMessagePayLoad;

            dawPluginTimeCodeMessagePayLoad.hours = hours;
            dawPluginTimeCodeMessagePayLoad.minute = minute;
            dawPluginTimeCodeMessagePayLoad.second = second;

            SendUDPMessageToPlayers(DawPluginTimeCodeMessage);
        }
        protected override void OnPluginBarsBeats(int measure, int beat, int sixteenth)
        {
            DawPluginBarsBeatsMessage.Payload = dawPluginBarsBeatsMessagePayLoad;

            dawPluginBarsBeatsMessagePayLoad.measure = measure;
            dawPluginBarsBeatsMessagePayLoad.beat = beat;
            dawPluginBarsBeatsMessagePayLoad.sixteenth = sixteenth;

            SendUDPMessageToPlayers(DawPluginBarsBeatsMessage);
        }
        /// <summary>
        /// Plugin detail pairs the uid with its track name and channel count and goes over TCP.
        /// </summary>
        protected override void OnPluginDetail(string uid, string trackName, int channelCount)
        {
            DawSendPluginDetailMessage.Payload = dawSendPluginDetailMessagePayLoad;

            dawSendPluginDetailMessagePayLoad.uid = uid;
            dawSendPluginDetailMessagePayLoad.trackName = trackName;
            dawSendPluginDetailMessagePayLoad.channelCount = channelCount;

            SendTCPMessageToPlayers(DawSendPluginDetailMessage);
        }
        /// <summary>
        /// The plugin list arrives already serialized and is sent over TCP without inspection.
        /// </summary>
        protected override void OnPluginList(string seralizedList)
        {
            DawPluginListMessage.Payload = dawPluginListMessagePayLoad;

            dawPluginListMessagePayLoad.seralizedList = seralizedList;

            SendTCPMessageToPlayers(DawPluginListMessage);
        }
        /// <summary>
        /// Volume uses its own normalized-value payload instance, so it never writes the object
        /// that proximity and pan share. It goes over UDP.
        /// </summary>
        protected override void OnPluginVolumeChange(string uid, float normalizedValue)
        {
            DawPluginVolumeChangeMessage.Payload = dawPluginVolumeChangeMessagePayLoad;

            dawPluginVolumeChangeMessagePayLoad.uid = uid;
            dawPluginVolumeChangeMessagePayLoad.value = normalizedValue;

            SendUDPMessageToPlayers(DawPluginVolumeChangeMessage);
        }
        /// <summary>
        /// Mute and solo use dawPluginBooleanPayLoad rather than stringBooleanPayLoad, so they do
        /// not write the object the compressor and EQ toggles use.
        /// </summary>
        protected override void OnPluginMute(string uid, bool onOff)
        {
            DawPluginMuteMessage.Payload = dawPluginBooleanPayLoad;
            dawPluginBooleanPayLoad.stringValue = uid;
            dawPluginBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawPluginMuteMessage);
        }
        protected override void OnPluginSolo(string uid, bool onOff)
        {
            DawPluginSoloMessage.Payload = dawPluginBooleanPayLoad;
            dawPluginBooleanPayLoad.stringValue = uid;
            dawPluginBooleanPayLoad.boolValue = onOff;

            SendTCPMessageToPlayers(DawPluginSoloMessage);
        }
        /// <summary>
        /// Mono pan writes the same shared normalized-value payload as proximity and pan width.
        /// </summary>
        protected override void OnPluginPan(string uid, float normalizedValue)
        {
            DawPluginPanMonoMessage.Payload = dawPluginNormalizedValuePayLoad;

            dawPluginNormalizedValuePayLoad.uid = uid;
            dawPluginNormalizedValuePayLoad.value = normalizedValue;

            SendUDPMessageToPlayers(DawPluginPanMonoMessage);
        }
        protected override void OnPluginPanWidth(string uid, float normalizedValue)
        {
            DawPluginPanWidthMessage.Payload = dawPluginNormalizedValuePayLoad;

            dawPluginNormalizedValuePayLoad.uid = uid;
            dawPluginNormalizedValuePayLoad.value = normalizedValue;

            SendUDPMessageToPlayers(DawPluginPanWidthMessage);
        }
        /// <summary>
        /// Metering sends pre and post levels for both channels with the uid in one payload over
        /// UDP.
        /// </summary>
        protected override void OnPluginMetering(string uid, float leftValuePre, float rightValuePre, float leftValuePost, float rightValuePost)
        {
            DawPluginMeterMessage.Payload = dawPluginMeterMessagePayLoad;

            dawPluginMeterMessagePayLoad.uid = uid;
            dawPluginMeterMessagePayLoad.leftValuePre = leftValuePre;
            dawPluginMeterMessagePayLoad.rightValuePre = rightValuePre;
            dawPluginMeterMessagePayLoad.leftValuePost = leftValuePost;
            dawPluginMeterMessagePayLoad.rightValuePost = rightValuePost;

            SendUDPMessageToPlayers(DawPluginMeterMessage);
        }
        /// <summary>
        /// The FFT value string is forwarded unparsed over UDP, under a message type separate from
        /// the magnitude and phase handlers.
        /// </summary>
        protected override void OnPluginFFT(string uid, string valueString)
        {
            DawPluginFFTMessage.Payload = dawPluginFFTMessagePayLoad;

            dawPluginFFTMessagePayLoad.uid = uid;
            dawPluginFFTMessagePayLoad.fftValueString = valueString;

            SendUDPMessageToPlayers(DawPluginFFTMessage);
        }
        /// <summary>
        /// Transport sends the transport code and its state through the shared intBoolPayLoad over
        /// TCP. The code is not mapped or checked here.
        /// </summary>
        protected override void OnTransport(int transport, bool onOff)
        {
            DawTransportMessage.Payload = intBoolPayLoad;
            intBoolPayLoad.intValue = transport;
            intBoolPayLoad.boolValue = onOff;
            SendTCPMessageToPlayers(DawTransportMessage);
        }

        protected override void OnAutoModeFlash(int trackIndex, int autoMode, bool onOff)
        {
        }
        /// <summary>
        /// Automation status pairs the track index and mode in twoIntPayLoad, over TCP.
        /// </summary>
        protected override void OnGetAutoStatus(int trackIndex, int autoMode)
        {
            DawOnAutomationMessage.Payload = twoIntPayLoad;
            twoIntPayLoad.intValueOne = trackIndex;
            twoIntPayLoad.intValueTwo = autoMode;
            SendTCPMessageToPlayers(DawOnAutomationMessage);
        }
        /// <summary>
        /// Track name carries the index, name and display position in a dedicated payload, over
        /// TCP.
        /// </summary>
        protected override void OnTrackName(int trackIndex, string trackName, int displayPosition)
        {
            DawTrackNameMessage.Payload = trackNamePayLoad;
            trackNamePayLoad.track_index = trackIndex;
            trackNamePayLoad.track_name = trackName;
            trackNamePayLoad.display_position = displayPosition;

            SendTCPMessageToPlayers(DawTrackNameMessage);
        }
        /// <summary>
        /// Solo, mute and record-ready each put the track index in intValue and the state in
        /// boolValue of intBoolPayLoad and send over TCP.
        /// </summary>
        protected override void OnSolo(int trackIndex, bool onOff)
        {
            DawSoloMessage.Payload = intBoolPayLoad;
            intBoolPayLoad.intValue = trackIndex;
            intBoolPayLoad.boolValue = onOff;
            SendTCPMessageToPlayers(DawSoloMessage);

        }
        protected override void OnMuteVolume(int trackIndex, bool onOff)
        {
            DawMuteVolumeMessage.Payload = intBoolPayLoad;
            intBoolPayLoad.intValue = trackIndex;
            intBoolPayLoad.boolValue = onOff;
            SendTCPMessageToPlayers(DawMuteVolumeMessage);
        }
        protected override void OnRecordReady(int trackIndex, bool onOff)
        {
            DawRecordReadyMessage.Payload = intBoolPayLoad;
            intBoolPayLoad.intValue = trackIndex;
            intBoolPayLoad.boolValue = onOff;
            SendTCPMessageToPlayers(DawRecordReadyMessage);
        }
        /// <summary>
        /// Peak levels go over UDP; leftOrRight and peakValue are forwarded as raw ints.
        /// </summary>
        protected override void OnPeakLevel(int trackIndex, int leftOrRight, int peakValue)
        {
            DawVuMeterMessage.Payload = peakLevelPayLoad;
            peakLevelPayLoad.trackIndex = trackIndex;
            peakLevelPayLoad.leftOrRight = leftOrRight;
            peakLevelPayLoad.peakValue = peakValue;
            SendUDPMessageToPlayers(DawVuMeterMessage);
        }
        /// <summary>
        /// The VPot LED state (centre LED flag, mode and position) is sent with the track index
        /// over UDP.
        /// </summary>
        protected override void OnVPotLEDRing(int trackIndex, bool vpot_center_led, int vPOTMode, int vpot_position)
        {
            DawVPotLEDMessage.Payload = VPotLEDPayLoad;
            VPotLEDPayLoad.trackIndex = trackIndex;
            VPotLEDPayLoad.vPotcenterled = vpot_center_led;
            VPotLEDPayLoad.vPotMode = vPOTMode;
            VPotLEDPayLoad.vpotPosition = vpot_position;
            SendUDPMessageToPlayers(DawVPotLEDMessage);
        }
        /// <summary>
        /// The track index goes into consoleNeutralTrackIndex and the level into normalizedValue of
        /// trackValuePayLoad, the object OnPan and OnState also write.
        /// </summary>
        protected override void OnFaderMoved(int trackIndex, float normalizedValue)
        {
            DawVolMoveMessage.Payload = trackValuePayLoad;
            trackValuePayLoad.consoleNeutralTrackIndex = trackIndex;
            trackValuePayLoad.normalizedValue = normalizedValue;
            SendUDPMessageToPlayers(DawVolMoveMessage);
        }
        /// <summary>
        /// Pairs the console index with its send mode in twoIntPayLoad, over TCP.
        /// </summary>
        protected override void OnCurrentModeUpdate(int consoleIndex, int currentSendMode)
        {
            DawCurrentModeUpdateMessage.Payload = twoIntPayLoad;
            twoIntPayLoad.intValueOne = consoleIndex;
            twoIntPayLoad.intValueTwo = currentSendMode;
            SendTCPMessageToPlayers(DawCurrentModeUpdateMessage);
        }
        /// <summary>
        /// The payload fields are repurposed: audioChannel goes into consoleIndex and peakLevel
        /// into trackIndex. A reader of this message therefore finds those values under those field
        /// names.
        /// </summary>
        protected override void OnMasterMeter(int audioChannel, int peakLevel, float normalizedValue)
        {
            DawMasterMeterMessage.Payload = consoleTrackValuePayLoad;
            consoleTrackValuePayLoad.consoleIndex = audioChannel;
            consoleTrackValuePayLoad.trackIndex = peakLevel;
            consoleTrackValuePayLoad.normalizedValue = normalizedValue;

            SendUDPMessageToPlayers(DawMasterMeterMessage);
        }
        protected override void OnUndo()
        {
            SendTCPMessageToPlayers(DawUndoMessage);
        }
        protected override void OnRedo()
        {
            SendTCPMessageToPlayers(DawRedoMessage);
        }
        /// <summary>
        /// Master volume and master pan write the shared floatPayLoad and go over UDP.
        /// </summary>
        protected override void OnMasterVolFaderMoved(float normalizedValue)
        {
            DawMasterVolMoveMessage.Payload = floatPayLoad;
            floatPayLoad.floatValue = normalizedValue;
            SendUDPMessageToPlayers(DawMasterVolMoveMessage);
        }
        protected override void OnMasterPan(float normalizedValue)
        {
            DawMasterPanMessage.Payload = floatPayLoad;
            floatPayLoad.floatValue = normalizedValue;
            SendUDPMessageToPlayers(DawMasterPanMessage);
        }
        /// <summary>
        /// Track pan writes the same fields as OnFaderMoved, under the pan message type.
        /// </summary>
        protected override void OnPan(int trackIndex, float normalizedValue)
        {
            DawPanMessage.Payload = trackValuePayLoad;
            trackValuePayLoad.consoleNeutralTrackIndex = trackIndex;
            trackValuePayLoad.normalizedValue = normalizedValue;

            SendUDPMessageToPlayers(DawPanMessage);
        }

        /// <summary>
        /// Tempo and time share floatPayLoad with the master fader and pan but go over TCP.
        /// </summary>
        protected override void OnTempo(float tempo)
        {
            DawTempoMessage.Payload = floatPayLoad;
            floatPayLoad.floatValue = tempo;
            SendTCPMessageToPlayers(DawTempoMessage);
        }

        protected override void OnTime(float time)
        {
            DawTimeMessage.Payload = floatPayLoad;
            floatPayLoad.floatValue = time;
            SendTCPMessageToPlayers(DawTimeMessage);
        }
        /// <summary>
        /// Fields are repurposed here as well: tempoVal goes into normalizedValue and overdubVal
        /// into consoleNeutralTrackIndex of trackValuePayLoad.
        /// </summary>
        protected override void OnState(float tempoVal, int overdubVal)
        {
            DawStateMessage.Payload = trackValuePayLoad;
            trackValuePayLoad.normalizedValue = tempoVal;
            trackValuePayLoad.consoleNeutralTrackIndex = overdubVal;

            SendTCPMessageToPlayers(DawStateMessage);
        }
        /// <summary>
        /// The send-status string is forwarded as one serialized value over TCP.
        /// </summary>
        protected override void OnSendGet(string allsendStatus)
        {
            DawSendGetMessage.Payload = stringPayLoad;
            stringPayLoad.stringValue = allsendStatus;
            SendTCPMessageToPlayers(DawSendGetMessage);
        }
        /// <summary>
        /// Flip mode is a single flag in boolPayLoad, sent over TCP.
        /// </summary>
        protected override void OnFlipMode(bool isFliped)
        {
            DawOnFlipModeMessage.Payload = boolPayLoad;
            boolPayLoad.boolValue = isFliped;

            SendTCPMessageToPlayers(DawOnFlipModeMessage);
        }
        /// <summary>
        /// Asks players for their headset type. The message carries the Ping connection ID and no
        /// payload set here.
        /// </summary>
        protected override void RequestHeadsetType()
        {
            SendTCPMessageToPlayers(DawHeadSetTypeRequestMessage);
        }
        /// <summary>
        /// The DAW profile and console count share twoIntPayLoad and go over TCP.
        /// </summary>
        protected override void OnDawType(int dAWProfile, int consoleCount)
        {
            DawProfileMessage.Payload = twoIntPayLoad;
            twoIntPayLoad.intValueOne = dAWProfile;
            twoIntPayLoad.intValueTwo = consoleCount;
            SendTCPMessageToPlayers(DawProfileMessage);
        }

        /// <summary>
        /// The spawn list arrives as one serialized string and goes out under the Ping connection
        /// ID over TCP.
        /// </summary>
        protected override void SendInteractableSpawnList(string seralizedKeys)
        {
            HubInteractableSpawnListMessage.Payload = stringPayLoad;

            stringPayLoad.stringValue = seralizedKeys;

            SendTCPMessageToPlayers(HubInteractableSpawnListMessage);
        }

        /// <summary>
        /// Position and rotation data arrive pre-serialized and use the same stringPayLoad and Ping
        /// connection ID as the spawn list.
        /// </summary>
        protected override void SendInteractablePositionAndRotation(string seralizedData)
        {
            HubInteractablePositionMessage.Payload = stringPayLoad;
            stringPayLoad.stringValue = seralizedData;

            SendTCPMessageToPlayers(HubInteractablePositionMessage);
        }

        protected override void DoAPing(string version, string localIp, int localPort, string targetIp, int targetPort, bool forceConnect, int deviceType, string deviceName)
        {
        }

        /// <summary>
        /// Sends a MIDI value from an interactable over UDP. The type, tool index, note index and
        /// normalized value are forwarded unchanged in midiPayLoad.
        /// </summary>
        protected override void SendMidiMessage(int type, int toolIndex, int noteIndex, float normalizedValue)
        {
            DawSendMidiMessage.Payload = midiPayLoad;

            midiPayLoad.type = type;
            midiPayLoad.toolIndex = toolIndex;
            midiPayLoad.noteIndex = noteIndex;
            midiPayLoad.normalizedValue = normalizedValue;

            SendUDPMessageToPlayers(DawSendMidiMessage);
        }

        /// <summary>
        /// Dolby MIDI writes uid, index and value into the stringIntFloatPayLoad shared with the EQ
        /// handlers, over UDP.
        /// </summary>
        protected override void OnDolbyMidiMessage(string uid, int index, float normalizedValue)
        {
            DawDolbyMidiMessage.Payload = stringIntFloatPayLoad;

            stringIntFloatPayLoad.stringValue = uid;
            stringIntFloatPayLoad.intValue = index;
            stringIntFloatPayLoad.floatValue = normalizedValue;

            SendUDPMessageToPlayers(DawDolbyMidiMessage);
        }

        /// <summary>
        /// The sphere uid list arrives serialized and is sent over TCP through the shared
        /// stringPayLoad.
        /// </summary>
        protected override void DolbySendSphereList(string seralizedUid)
        {
            DawDolbySphereListMessage.Payload = stringPayLoad;

            stringPayLoad.stringValue = seralizedUid;

            SendTCPMessageToPlayers(DawDolbySphereListMessage);
        }
        /// <summary>
        /// Sphere detail pairs a uid with its track name in its own payload, over TCP.
        /// </summary>
        protected override void DolbySendSphereDetail(string uid, string trackName)
        {
            DawDolbySphereDetailMessage.Payload = dolbySphereDetailPayLoad;

            dolbySphereDetailPayLoad.uid = uid;
            dolbySphereDetailPayLoad.trackName = trackName;

            SendTCPMessageToPlayers(DawDolbySphereDetailMessage);
        }
    }
}
