/*
 * Receives remote-control commands over the network in either OSC or a protobuf message form and
 * turns each one into a call on the HubInbound_S singleton. Concrete subclasses supply the
 * transport through GetLocalIP, OpenPort and ClosePort, and pass every decoded command to
 * RouteActions with the sender's IP and the protocol used. Awake builds a command-to-router table
 * once. RouteActions looks the command up, runs either the parameterless handler or the OSC or
 * protobuf overload, then logs the message and flashes the sender's indicator on the network
 * switcher. Most handlers come in pairs that unpack the same fields, by argument position in OSC
 * or by typed payload in protobuf, and raise the same event, so listeners see both protocols the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Events;

using LanleVik.Utilities;
using LanleVik.Profiles;
using BraraRio;

namespace LanleVik.Network
{
    /// <summary>
    /// Abstract so the socket layer lives in subclasses. Everything here is routing and field
    /// unpacking that does not depend on the transport, and all dispatch goes through the one
    /// MethodDictionary built in Awake.
    /// </summary>
    public abstract class HubNetworkReceiver : LanlevikNetworkBase
    {
        /// <summary>
        /// Assigned in the Unity inspector. RouteActions and IsDawReadyToReceiveCommand dereference
        /// it on every call, so a receiver with no switcher assigned throws NullReferenceException
        /// once its first recognised command has been handled.
        /// </summary>
        [SerializeField]
        HubNetworkSwitcher networkSwitcher;

        /// <summary>
        /// Scratch holders for the split text in DecodeInteractableTransform. Each Split result
        /// replaces the initial three-element array, so after a call the array's length is however
        /// many parts the incoming string had, not necessarily three.
        /// </summary>
        string[] stringPosition = new string[3];
        /// <summary>
        /// Same role as stringPosition, for the rotation text. It is overwritten on every save
        /// message.
        /// </summary>
        string[] stringEuler = new string[3];

        /// <summary>
        /// Reused buffer for PluginSendAll. The same three slots are refilled on each plugin super
        /// message, and the array itself, not a copy, goes to InvokePluginAllChange. A listener
        /// that stores the reference will therefore see its contents change when the next such
        /// message arrives.
        /// </summary>
        PluginMessageBundle[] messageBundles = new PluginMessageBundle[3];
        /// <summary>
        /// Maps each command to its handlers. It is filled once in Awake and only read afterwards.
        /// A command with no entry is dropped by RouteActions without logging or an indicator
        /// flash.
        /// </summary>
        Dictionary<PlayerCommands, ActionRouter> MethodDictionary;

        #region Setup

        /// <summary>
        /// Transport hooks supplied by the concrete subclass. This class itself calls only
        /// ClosePort, from OnApplicationQuit. Opening the port and looking up the local address are
        /// left to the subclass.
        /// </summary>
        protected abstract string GetLocalIP();
        public abstract void OpenPort(int port, string ip);
        public abstract void ClosePort();

        /// <summary>
        /// Virtual so that subclasses can add start-up work. An override must call base.Awake();
        /// otherwise MethodDictionary stays null and the first RouteActions call throws
        /// NullReferenceException at ContainsKey.
        /// </summary>
        protected virtual void Awake()
        {
            AddMethodToDictionary();
        }

        /// <summary>
        /// Unity message run before the application exits. It hands shutdown of the transport to
        /// the subclass's ClosePort.
        /// </summary>
        void OnApplicationQuit()
        {
            ClosePort();
        }

        /// <summary>
        /// Sends the message text to the DebugLogger singleton's inbound log. RouteActions calls it
        /// only after a handler has returned without throwing, so failed messages are not logged
        /// here.
        /// </summary>
        protected void DisplayIncomingMessagesToDebug(string message)
        {
            DebugLogger.Instance.LogInBound(message);
        }

        /// <summary>
        /// Registers every command with Dictionary.Add, which throws ArgumentException on a
        /// repeated key. Each PlayerCommands value may therefore appear only once, and a duplicate
        /// line would make Awake fail. Entries built from one method wrap a parameterless handler
        /// that never reads the message. Entries built from two method groups with the same name
        /// let the compiler bind the OscMessage overload and the LanleVikMessage overload to the
        /// router's two delegate parameters.
        /// </summary>
        void AddMethodToDictionary()
        {
            // A new dictionary is created each time, so a second call replaces the table rather
            // than throwing on duplicate keys.
            MethodDictionary = new Dictionary<PlayerCommands, ActionRouter>();

            // Transport commands with no arguments, such as play and stop, use the single-method
            // form. Both protocols then reach the same handler.
            MethodDictionary.Add(PlayerCommands.play, new ActionRouter(Play));
            MethodDictionary.Add(PlayerCommands.stop, new ActionRouter(Stop));
            // FastForward and Rewind carry a bool state in both protocols. Unlike play and stop,
            // they are therefore registered with both overloads.
            MethodDictionary.Add(PlayerCommands.fastForward, new ActionRouter(FastForward, FastForward));
            MethodDictionary.Add(PlayerCommands.rewind, new ActionRouter(Rewind, Rewind));
            MethodDictionary.Add(PlayerCommands.record, new ActionRouter(Record));
            MethodDictionary.Add(PlayerCommands.returnToBeginning, new ActionRouter(ReturnToBeginning));
            MethodDictionary.Add(PlayerCommands.returnToEnd, new ActionRouter(ReturnToEnd));
            MethodDictionary.Add(PlayerCommands.bankLeft, new ActionRouter(BankLeft));
            MethodDictionary.Add(PlayerCommands.bankRight, new ActionRouter(BankRight));
            // nudgeLeft and nudgeRight are routed to the channel-move handlers, while bankLeft and
            // bankRight above go to the bank handlers.
            MethodDictionary.Add(PlayerCommands.nudgeLeft, new ActionRouter(ChannelMoveLeft));
            MethodDictionary.Add(PlayerCommands.nudgeRight, new ActionRouter(ChannelMoveRight));
            MethodDictionary.Add(PlayerCommands.undo, new ActionRouter(Undo));
            MethodDictionary.Add(PlayerCommands.changeConsoleMode, new ActionRouter(PlayerCmdChangeConsoleMode, PlayerCmdChangeConsoleMode));
            MethodDictionary.Add(PlayerCommands.globalVSelect, new ActionRouter(GlobalVSelect, GlobalVSelect));
            MethodDictionary.Add(PlayerCommands.selectTrack, new ActionRouter(PlayerCmdSelectTrack, PlayerCmdSelectTrack));
            MethodDictionary.Add(PlayerCommands.mute, new ActionRouter(PlayerCmdMuteVolume, PlayerCmdMuteVolume));
            MethodDictionary.Add(PlayerCommands.solo, new ActionRouter(PlayerCmdSolo, PlayerCmdSolo));
            MethodDictionary.Add(PlayerCommands.faderTouch, new ActionRouter(PlayerCmdFaderTouch, PlayerCmdFaderTouch));
            MethodDictionary.Add(PlayerCommands.changeAutomation, new ActionRouter(PlayerCmdChangeAutomationMode, PlayerCmdChangeAutomationMode));
            MethodDictionary.Add(PlayerCommands.panNormalized, new ActionRouter(PlayerCmdPanNormalizedValue, PlayerCmdPanNormalizedValue));
            MethodDictionary.Add(PlayerCommands.panIncremental, new ActionRouter(PlayerCmdPanIncremental, PlayerCmdPanIncremental));
            MethodDictionary.Add(PlayerCommands.recordReady, new ActionRouter(PlayerCmdRecordReady, PlayerCmdRecordReady));
            MethodDictionary.Add(PlayerCommands.toggleTrim, new ActionRouter(PlayerCmdToggleTrim, PlayerCmdToggleTrim));
            MethodDictionary.Add(PlayerCommands.faderMoved, new ActionRouter(PlayerCmdFaderMovement, PlayerCmdFaderMovement));
            MethodDictionary.Add(PlayerCommands.flipSend, new ActionRouter(PlayerCmdFlipSend, PlayerCmdFlipSend));
            MethodDictionary.Add(PlayerCommands.pluginVolumeChange, new ActionRouter(PlugInVolumeChanged, PlugInVolumeChanged));
            MethodDictionary.Add(PlayerCommands.pluginMute, new ActionRouter(PlugInMute, PlugInMute));
            MethodDictionary.Add(PlayerCommands.pluginSolo, new ActionRouter(PlugInSolo, PlugInSolo));
            MethodDictionary.Add(PlayerCommands.pluginPan, new ActionRouter(PlugInPan, PlugInPan));
            MethodDictionary.Add(PlayerCommands.pluginPanWidth, new ActionRouter(PlugInPanWidth, PlugInPanWidth));
            MethodDictionary.Add(PlayerCommands.pluginToggled, new ActionRouter(PlugInToggled, PlugInToggled));
            // Request commands such as getPluginList, getAutoStatus and the interactable spawn
            // list carry no arguments. They only raise an event for a listener to answer.
            MethodDictionary.Add(PlayerCommands.getPluginList, new ActionRouter(GetPluginList));
            MethodDictionary.Add(PlayerCommands.getPluginDetail, new ActionRouter(GetPluginDetail, GetPluginDetail));
            MethodDictionary.Add(PlayerCommands.pluginSuperMessage, new ActionRouter(PluginSendAll, PluginSendAll));
            MethodDictionary.Add(PlayerCommands.midiMessage, new ActionRouter(SendMidiMessage, SendMidiMessage));
            MethodDictionary.Add(PlayerCommands.getAutoStatus, new ActionRouter(GetAutoStatus));
            MethodDictionary.Add(PlayerCommands.getInteractableSpawnList, new ActionRouter(GetInteractableSpawnList));
            MethodDictionary.Add(PlayerCommands.getInteractablePosition, new ActionRouter(GetInteractablePosition, GetInteractablePosition));
            MethodDictionary.Add(PlayerCommands.requestDawType, new ActionRouter(RequestDawType));
            MethodDictionary.Add(PlayerCommands.playContinue, new ActionRouter(PlayContinue));
            // Tempo and Time register both overloads even though an OSC message for them may have
            // no arguments. The OSC handlers check Count() for that case and substitute -1.0f.
            MethodDictionary.Add(PlayerCommands.tempo, new ActionRouter(Tempo, Tempo));
            MethodDictionary.Add(PlayerCommands.cueNext, new ActionRouter(CueNext));
            MethodDictionary.Add(PlayerCommands.cuePrev, new ActionRouter(CuePrev));
            MethodDictionary.Add(PlayerCommands.masterVolFader, new ActionRouter(MasterVolumeFader, MasterVolumeFader));
            MethodDictionary.Add(PlayerCommands.masterPan, new ActionRouter(MasterPan, MasterPan));
            // Because this class has a method named Time, the simple name Time inside the class
            // binds to that method group. Code here that needs Unity's clock must write
            // UnityEngine.Time.
            MethodDictionary.Add(PlayerCommands.time, new ActionRouter(Time, Time));
            MethodDictionary.Add(PlayerCommands.state, new ActionRouter(State));
            MethodDictionary.Add(PlayerCommands.redo, new ActionRouter(Redo));
            MethodDictionary.Add(PlayerCommands.getSends, new ActionRouter(GetSends, GetSends));
            // trackNames, abletonFlipMode and the master getters carry no data, while the track
            // getters need a console and a track and so take both overloads.
            MethodDictionary.Add(PlayerCommands.trackNames, new ActionRouter(PlayerCmdTrackNames));
            MethodDictionary.Add(PlayerCommands.abletonFlipMode, new ActionRouter(PlayerCmdAbletonFlipMode));
            MethodDictionary.Add(PlayerCommands.getMasterPan, new ActionRouter(GetMasterPan));
            MethodDictionary.Add(PlayerCommands.getMasterVol, new ActionRouter(GetMasterVol));
            MethodDictionary.Add(PlayerCommands.getTrackPan, new ActionRouter(GetTrackPan, GetTrackPan));
            MethodDictionary.Add(PlayerCommands.getTrackVol, new ActionRouter(GetTrackVol, GetTrackVol));
            // saveInteractablePosition sends position and rotation as comma-separated text, which
            // DecodeInteractableTransform parses.
            MethodDictionary.Add(PlayerCommands.saveInteractablePosition, new ActionRouter(SaveInteractableTransform, SaveInteractableTransform));
            MethodDictionary.Add(PlayerCommands.pluginProximityMessage, new ActionRouter(PluginProximityChange, PluginProximityChange));
            MethodDictionary.Add(PlayerCommands.onToolsBeingToggled, new ActionRouter(OnToolsBeingToggled, OnToolsBeingToggled));
            MethodDictionary.Add(PlayerCommands.headSetType, new ActionRouter(OnHeadSetType, OnHeadSetType));
            // The sphere-list request has no arguments. Detail, selection and movement all carry a
            // uid and use both overloads.
            MethodDictionary.Add(PlayerCommands.dolbyRequestSphereDetail, new ActionRouter(DolbyRequestSphereDetail, DolbyRequestSphereDetail));
            MethodDictionary.Add(PlayerCommands.dolbyRequestSphereList, new ActionRouter(DolbyRequestSphereList));
            MethodDictionary.Add(PlayerCommands.dolbySelectedSphere, new ActionRouter(DolbySelectedSphere, DolbySelectedSphere));
            MethodDictionary.Add(PlayerCommands.dolbySphereMovement, new ActionRouter(DolbySphereMovement, DolbySphereMovement));
            //////////////////////////////////////////////////////////////////////////////////////////////////////////////
            ///             Plugin EQ 
            //////////////////////////////////////////////////////////////////////////////////////////////////////////////
            MethodDictionary.Add(PlayerCommands.PluginEqOn, new ActionRouter(PluginEqOn, PluginEqOn));
            // All EQ commands address a plugin by uid. Every one except PluginEqOn also names a
            // band.
            MethodDictionary.Add(PlayerCommands.PluginEqBandOn, new ActionRouter(PluginEqBandOn, PluginEqBandOn));
            MethodDictionary.Add(PlayerCommands.PluginEqFreq, new ActionRouter(PluginEqFreq, PluginEqFreq));
            MethodDictionary.Add(PlayerCommands.PluginEqGain, new ActionRouter(PluginEqGain, PluginEqGain));
            MethodDictionary.Add(PlayerCommands.PluginEqQ, new ActionRouter(PluginEqQ, PluginEqQ));
            MethodDictionary.Add(PlayerCommands.PluginEqSlope, new ActionRouter(PluginEqSlope, PluginEqSlope));
            MethodDictionary.Add(PlayerCommands.PluginEqShape, new ActionRouter(PluginEqShape, PluginEqShape));
            MethodDictionary.Add(PlayerCommands.PluginEqSuperMessage, new ActionRouter(PluginEqSuperMessage, PluginEqSuperMessage));
            ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
            //      Plugin Compressor 
            ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
            MethodDictionary.Add(PlayerCommands.PluginCompressorOn, new ActionRouter(PluginCompressorOn, PluginCompressorOn));
            // Continuous compressor settings share one layout of uid, touch state and value. Mojo,
            // crush, link and auto makeup carry a bool, and type and arch carry an int index.
            MethodDictionary.Add(PlayerCommands.PluginCompressorThreshold, new ActionRouter(PluginCompressorThreshold, PluginCompressorThreshold));
            MethodDictionary.Add(PlayerCommands.PluginCompressorRatio, new ActionRouter(PluginCompressorRatio, PluginCompressorRatio));
            MethodDictionary.Add(PlayerCommands.PluginCompressorKnee, new ActionRouter(PluginCompressorKnee, PluginCompressorKnee));
            MethodDictionary.Add(PlayerCommands.PluginCompressorAttack, new ActionRouter(PluginCompressorAttack, PluginCompressorAttack));
            MethodDictionary.Add(PlayerCommands.PluginCompressorRelease, new ActionRouter(PluginCompressorRelease, PluginCompressorRelease));
            MethodDictionary.Add(PlayerCommands.PluginCompressorMix, new ActionRouter(PluginCompressorMix, PluginCompressorMix));
            MethodDictionary.Add(PlayerCommands.PluginCompressorMakeUp, new ActionRouter(PluginCompressorMakeUp, PluginCompressorMakeUp));
            MethodDictionary.Add(PlayerCommands.PluginCompressorMojo, new ActionRouter(PluginCompressorMojo, PluginCompressorMojo));
            MethodDictionary.Add(PlayerCommands.PluginCompressorCrush, new ActionRouter(PluginCompressorCrush, PluginCompressorCrush));
            MethodDictionary.Add(PlayerCommands.PluginCompressorType, new ActionRouter(PluginCompressorType, PluginCompressorType));
            MethodDictionary.Add(PlayerCommands.PluginCompressorArch, new ActionRouter(PluginCompressorArch, PluginCompressorArch));
            MethodDictionary.Add(PlayerCommands.PluginCompressorLink, new ActionRouter(PluginCompressorLink, PluginCompressorLink));
            MethodDictionary.Add(PlayerCommands.PluginCompressorAutoMakeup, new ActionRouter(PluginCompressorAutoMakeup, PluginCompressorAutoMakeup));
            // Ping sits among the compressor entries but is handled by OnHeadSetPing. Its protobuf
            // overload raises no event, so only OSC pings reach listeners.
            MethodDictionary.Add(PlayerCommands.Ping, new ActionRouter(OnHeadSetPing, OnHeadSetPing));
            /////////////////////////////////////////////////////////////////////////////////////////////////////////////
            //  Plugin FFT Methods
            /////////////////////////////////////////////////////////////////////////////////////////////////////////////
            MethodDictionary.Add(PlayerCommands.PluginFFTbin, new ActionRouter(ChangePluginFFTbin, ChangePluginFFTbin));
            MethodDictionary.Add(PlayerCommands.PluginFFTon, new ActionRouter(TogglePluginFFT, TogglePluginFFT));
        }

        /// <summary>
        /// Central dispatch, called by the transport subclass for every decoded message. An unknown
        /// command returns at once. For a known one, the parameterless handler wins if it is
        /// present. Otherwise networkProtocol picks the overload and incomingMessage is cast to
        /// OscMessage or LanleVikMessage, which throws InvalidCastException if the protocol flag
        /// and the object type disagree. Logging and the indicator flash run only after the handler
        /// returns, so a handler that throws skips both.
        /// </summary>
        protected void RouteActions(string senderIp, PlayerCommands command, System.Object incomingMessage, NetworkProtocol networkProtocol)
        {
            // ContainsKey is checked first so that an unregistered command is ignored instead of
            // raising KeyNotFoundException from the indexer.
            if (!MethodDictionary.ContainsKey(command))
                return;

            // Any protocol value other than OSC falls through to the protobuf branch.
            if (MethodDictionary[command].sharedMethod != null)//! commands don't have a message parameters
                MethodDictionary[command].sharedMethod.Invoke();
            else if (networkProtocol == NetworkProtocol.OSC)
                MethodDictionary[command].oscMethod.Invoke((OscMessage)incomingMessage);
            else
                MethodDictionary[command].protobufMethod.Invoke((LanleVikMessage)incomingMessage);

            // The log text comes from the message's own ToString. For parameterless commands the
            // message is still logged, even though the handler never read it.
            DisplayIncomingMessagesToDebug(incomingMessage.ToString());
            // The flash is keyed by the sender's IP, so the switcher can mark which source the
            // command came from.
            networkSwitcher.FlashReceiverMessageIndicator(senderIp);
        }
        #endregion

        #region IncomingActionsList

        #region Receive // Setup
        /// <summary>
        /// Unpacks a ping. Positions 0 to 5 are required: version, IP and port, target IP and port,
        /// and a force-connect flag. Device type and name are optional trailing fields that default
        /// to -1 and "unknown". For example, a six-argument ping gives deviceType -1 and deviceName
        /// "unknown", while an eight-argument one reads both values from positions 6 and 7.
        /// </summary>
        void OnHeadSetPing(OscMessage incomingMessage)
        {
            string versionNumber = GetStringValue(0, incomingMessage);
            string ipAddress = GetStringValue(1, incomingMessage);
            int port = GetIntValue(2, incomingMessage);
            string targetIp = GetStringValue(3, incomingMessage);
            int targetPort = GetIntValue(4, incomingMessage);
            bool forceConnect = GetBoolValue(5, incomingMessage);
            int deviceType = -1;
            string deviceName = "unknown";

            // A Count() above six means the sender included the trailing device fields. Older
            // six-field pings still pass through with the defaults.
            if (incomingMessage.Count() > 6)
            {
                deviceType = GetIntValue(6, incomingMessage);
                deviceName = GetStringValue(7, incomingMessage);
            }
            HubInbound_S.Instance.InvokeOnHeadSetPingEvt(versionNumber, ipAddress, port, targetIp, targetPort, forceConnect, deviceType, deviceName);
        }

        /// <summary>
        /// Registered so that the protobuf path has a target for Ping. The payload is never read.
        /// </summary>
        void OnHeadSetPing(LanleVikMessage incomingMessage)
        {
            //!Left Intentionally Blank...not implemented
        }

        /// <summary>
        /// A single bool at position 0 is forwarded as the headset flag. The protobuf overload
        /// raises the same event from a BoolPayLoad.
        /// </summary>
        void OnHeadSetType(OscMessage incomingMessage)
        {
            bool isRift = GetBoolValue(0, incomingMessage);
            HubInbound_S.Instance.InvokeIsHeadSetRiftEvt(isRift);
        }

        void OnHeadSetType(LanleVikMessage incomingMessage)
        {
            // Direct cast: a Payload of any other type throws InvalidCastException here. The same
            // holds for every protobuf handler in this class, so the sender must use the exact
            // payload type each command expects.
            BoolPayLoad payload = (BoolPayLoad)incomingMessage.Payload;
            bool isRift = payload.boolValue;
            HubInbound_S.Instance.InvokeIsHeadSetRiftEvt(isRift);
        }



        /// <summary>
        /// The int at position 0 is cast straight to InteractableType with no range check. A number
        /// outside the enum therefore reaches the event as an undefined enum value.
        /// </summary>
        void OnToolsBeingToggled(OscMessage incomingMessage)
        {
            InteractableType toolType = (InteractableType)GetIntValue(0, incomingMessage);
            bool isOn = GetBoolValue(1, incomingMessage);
            HubInbound_S.Instance.InvokeOnToolsBeingToggledOnEvt(toolType, isOn);
        }

        void OnToolsBeingToggled(LanleVikMessage incomingMessage)
        {
            // IntBoolPayLoad carries the same two values as the OSC positions 0 and 1: tool type
            // as an int and the on state.
            IntBoolPayLoad payload = (IntBoolPayLoad)incomingMessage.Payload;
            InteractableType toolType = (InteractableType)payload.intValue;
            bool isOn = payload.boolValue;
            HubInbound_S.Instance.InvokeOnToolsBeingToggledOnEvt(toolType, isOn);
        }



        /// <summary>
        /// Parameterless request. Whoever handles the event supplies the answer, and nothing is
        /// read from the message.
        /// </summary>
        void RequestDawType()
        {
            HubInbound_S.Instance.InvokeRequestDawProfileEvt();
        }
        void GetInteractableSpawnList()
        {
            HubInbound_S.Instance.InvokeGetInteractableListEvt();
        }

        /// <summary>
        /// The scene index at position 0 selects which scene's interactable positions are
        /// requested. The protobuf overload reads it from IntPayLoad.
        /// </summary>
        void GetInteractablePosition(OscMessage incomingMessage)
        {
            int sceneIndex = GetIntValue(0, incomingMessage);

            HubInbound_S.Instance.InvokeGetInteractablePositionsEvt(sceneIndex);
        }

        void GetInteractablePosition(LanleVikMessage incomingMessage)
        {
            IntPayLoad payload = (IntPayLoad)incomingMessage.Payload;

            int sceneIndex = payload.intValue;

            HubInbound_S.Instance.InvokeGetInteractablePositionsEvt(sceneIndex);
        }

        /// <summary>
        /// The OSC argument order is scene, type, tool index, position text, rotation text. Type
        /// and tool index are read out of sequence here but are passed into the matching parameters
        /// of DecodeInteractableTransform.
        /// </summary>
        void SaveInteractableTransform(OscMessage incomingMessage)
        {
            int sceneIndex = GetIntValue(0, incomingMessage);
            int toolIndex = GetIntValue(2, incomingMessage);
            int type = GetIntValue(1, incomingMessage);
            string commaDelimitedPosition = GetStringValue(3, incomingMessage);
            string commaDelimitedEuler = GetStringValue(4, incomingMessage);

            DecodeInteractableTransform(sceneIndex, type, toolIndex, commaDelimitedPosition, commaDelimitedEuler);
        }

        /// <summary>
        /// Protobuf carries the same five values as named fields, so both paths converge on
        /// DecodeInteractableTransform and parse the same text format.
        /// </summary>
        void SaveInteractableTransform(LanleVikMessage incomingMessage)
        {
            InteractablePositionRotationPayLoad payload = (InteractablePositionRotationPayLoad)incomingMessage.Payload;

            int sceneIndex = payload.scene;
            int toolIndex = payload.toolIndex;
            int type = payload.type;
            string commaDelimitedPosition = payload.commaDelimitedPosition;
            string commaDelimitedEuler = payload.commaDelimitedEuler;

            DecodeInteractableTransform(sceneIndex, type, toolIndex, commaDelimitedPosition, commaDelimitedEuler);
        }

        /// <summary>
        /// Turns two comma-separated triples into float arrays and raises the save event. Parsing
        /// uses CultureInfo.InvariantCulture, so '.' is always the decimal point whatever the
        /// machine's locale. For example, "1.5,0,-2" becomes {1.5, 0, -2}. Only the first three
        /// parts are used, so extra parts are ignored. Fewer than three parts throws
        /// IndexOutOfRangeException, and non-numeric text throws FormatException, before any event
        /// fires.
        /// </summary>
        void DecodeInteractableTransform(int sceneIndex, int type, int toolIndex, string commaDelimitedPosition, string commaDelimitedEuler)
        {
            // The text is split on ',' alone, so a value written with a decimal comma such as
            // "1,5" would be broken into separate parts. Senders must use '.' for decimals.
            stringPosition = commaDelimitedPosition.Split(',');
            stringEuler = commaDelimitedEuler.Split(',');


            // New arrays are created on every call, unlike messageBundles, so listeners may keep
            // the arrays they receive.
            float[] floatPosition = new float[3];
            float[] floatEuler = new float[3];

            for (int i = 0; i < 3; i++)
            {
                floatPosition[i] = float.Parse(stringPosition[i], CultureInfo.InvariantCulture);
                floatEuler[i] = float.Parse(stringEuler[i], CultureInfo.InvariantCulture);
            }

            HubInbound_S.Instance.InvokeSaveInteractableNewPositionEvt(sceneIndex, type, toolIndex, floatPosition, floatEuler);
        }

        #endregion

        #region Receive // Midi
        /// <summary>
        /// Forwards a MIDI message made of a command enum, a type, a tool index, a note index and a
        /// normalized float, in that OSC order.
        /// </summary>
        void SendMidiMessage(OscMessage incomingMessage)
        {
            int commandEnum = GetIntValue(0, incomingMessage);
            int type = GetIntValue(1, incomingMessage);
            int toolIndex = GetIntValue(2, incomingMessage);
            int noteIndex = GetIntValue(3, incomingMessage);
            float normalizedValue = GetFloatValue(4, incomingMessage);

            HubInbound_S.Instance.InvokeGeneralMidiEvt(commandEnum, type, toolIndex, noteIndex, normalizedValue);
        }

        void SendMidiMessage(LanleVikMessage incomingMessage)
        {
            // ProtoBufMidiMessagePayLoad names the same five fields, so both overloads raise an
            // identical event.
            ProtoBufMidiMessagePayLoad payload = (ProtoBufMidiMessagePayLoad)incomingMessage.Payload;

            int commandEnum = payload.commandEnum;
            int type = payload.type;
            int toolIndex = payload.toolIndex;
            int noteIndex = payload.noteIndex;
            float normalizedValue = payload.normalizedValue;

            HubInbound_S.Instance.InvokeGeneralMidiEvt(commandEnum, type, toolIndex, noteIndex, normalizedValue);
        }

        #endregion

        #region Receive 

        /// <summary>
        /// Parameterless request for the automation status. Any reply comes from the event's
        /// listeners.
        /// </summary>
        void GetAutoStatus()
        {
            HubInbound_S.Instance.InvokeGetAutoStatusEvt();
        }

        /// <summary>
        /// This handler and the other transport handlers that follow it, through BankRight, take no
        /// arguments and only raise their matching event. They are registered in the single-method
        /// form.
        /// </summary>
        void Play()
        {

            HubInbound_S.Instance.InvokePlayEvt();
        }

        void Stop()
        {
            HubInbound_S.Instance.InvokeStopEvt();
        }

        void Record()
        {
            HubInbound_S.Instance.InvokeRecordEvt();
        }

        /// <summary>
        /// The bool at position 0 is passed through unchanged, so one command covers both the true
        /// and the false state.
        /// </summary>
        void FastForward(OscMessage incomingMessage)
        {
            bool state = GetBoolValue(0, incomingMessage);
            HubInbound_S.Instance.InvokeFastForwardEvt(state);
        }

        void FastForward(LanleVikMessage incomingMessage)
        {
            // BoolPayLoad supplies the same state for protobuf senders.
            BoolPayLoad payload = (BoolPayLoad)incomingMessage.Payload;
            bool state = payload.boolValue;
            HubInbound_S.Instance.InvokeFastForwardEvt(state);
        }

        /// <summary>
        /// Same shape as FastForward: one bool at position 0 carries the state.
        /// </summary>
        void Rewind(OscMessage incomingMessage)
        {
            bool state = GetBoolValue(0, incomingMessage);
            HubInbound_S.Instance.InvokeRewindEvt(state);
        }
        void Rewind(LanleVikMessage incomingMessage)
        {
            // BoolPayLoad supplies the same state for protobuf senders.
            BoolPayLoad payload = (BoolPayLoad)incomingMessage.Payload;
            bool state = payload.boolValue;
            HubInbound_S.Instance.InvokeRewindEvt(state);
        }

        void ReturnToBeginning()
        {
            HubInbound_S.Instance.InvokeReturnToBeginningEvt();
        }

        void ReturnToEnd()
        {
            HubInbound_S.Instance.InvokeReturnToEndEvt();
        }

        void Undo()
        {
            HubInbound_S.Instance.InvokeUndoEvt();
        }

        /// <summary>
        /// Registered under nudgeLeft. nudgeRight maps to ChannelMoveRight below.
        /// </summary>
        void ChannelMoveLeft()
        {
            HubInbound_S.Instance.InvokeChannelMoveLeftEvt();
        }
        void ChannelMoveRight()
        {
            HubInbound_S.Instance.InvokeChannelMoveRightEvt();
        }

        /// <summary>
        /// Registered under bankLeft. bankRight maps to BankRight below.
        /// </summary>
        void BankLeft()
        {
            HubInbound_S.Instance.InvokeBankLeftEvt();
        }

        void BankRight()
        {
            HubInbound_S.Instance.InvokeBankRightEvt();
        }

        /// <summary>
        /// The console index at position 0 is the only argument. The protobuf overload reads it
        /// from IntPayLoad.intValue.
        /// </summary>
        void GlobalVSelect(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);

            HubInbound_S.Instance.InvokeGlobalVSelectEvt(consoleIndex);
        }

        void GlobalVSelect(LanleVikMessage incomingMessage)
        {
            IntPayLoad payload = (IntPayLoad)incomingMessage.Payload;
            int consoleIndex = payload.intValue;

            HubInbound_S.Instance.InvokeGlobalVSelectEvt(consoleIndex);
        }

        /// <summary>
        /// The mute state arrives as an int at position 2 and is passed on unchanged. The protobuf
        /// overload instead turns a bool into the int.
        /// </summary>
        void PlayerCmdMuteVolume(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);
            int value = GetIntValue(2, incomingMessage);

            HubInbound_S.Instance.InvokeMuteVolumeEvt(consoleIndex, trackIndex, value);
        }

        void PlayerCmdMuteVolume(LanleVikMessage incomingMessage)
        {
            // ConsoleTrackBoolPayLoad carries the state as a bool. ConvertBoolToInt turns it into
            // the int type the shared event expects.
            ConsoleTrackBoolPayLoad payload = (ConsoleTrackBoolPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.consoleIndex;
            int trackIndex = payload.trackIndex;
            bool isMuted = payload.boolValue;

            HubInbound_S.Instance.InvokeMuteVolumeEvt(consoleIndex, trackIndex, ConvertBoolToInt(isMuted));
        }

        /// <summary>
        /// The solo state is an int at position 2, forwarded as is, after the console and track
        /// indexes.
        /// </summary>
        void PlayerCmdSolo(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);
            int isSolo = GetIntValue(2, incomingMessage);

            HubInbound_S.Instance.InvokeSoloEvt(consoleIndex, trackIndex, isSolo);
        }


        void PlayerCmdSolo(LanleVikMessage incomingMessage)
        {
            // Same bool-to-int conversion as the protobuf mute handler, so both protocols call
            // InvokeSoloEvt with an int.
            ConsoleTrackBoolPayLoad payload = (ConsoleTrackBoolPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.consoleIndex;
            int trackIndex = payload.trackIndex;
            bool isSolo = payload.boolValue;

            HubInbound_S.Instance.InvokeSoloEvt(consoleIndex, trackIndex, ConvertBoolToInt(isSolo));
        }

        /// <summary>
        /// The record-ready state is an int at position 2, after the console and track indexes.
        /// </summary>
        void PlayerCmdRecordReady(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);
            int value = GetIntValue(2, incomingMessage);

            HubInbound_S.Instance.InvokeRecordReadyEvt(consoleIndex, trackIndex, value);
        }

        void PlayerCmdRecordReady(LanleVikMessage incomingMessage)
        {
            // ConvertBoolToInt bridges the payload's bool to the int that the OSC path sends
            // directly.
            ConsoleTrackBoolPayLoad payload = (ConsoleTrackBoolPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.consoleIndex;
            int trackIndex = payload.trackIndex;
            bool isReady = payload.boolValue;

            HubInbound_S.Instance.InvokeRecordReadyEvt(consoleIndex, trackIndex, ConvertBoolToInt(isReady));
        }

        /// <summary>
        /// Fader touch is a bool in both protocols, so no conversion is needed, unlike mute, solo
        /// and record-ready.
        /// </summary>
        void PlayerCmdFaderTouch(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);
            bool isTouched = GetBoolValue(2, incomingMessage);

            HubInbound_S.Instance.InvokeFaderTouchEvt(consoleIndex, trackIndex, isTouched);
        }

        void PlayerCmdFaderTouch(LanleVikMessage incomingMessage)
        {
            ConsoleTrackBoolPayLoad payload = (ConsoleTrackBoolPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.consoleIndex;
            int trackIndex = payload.trackIndex;
            bool isTouched = payload.boolValue;

            HubInbound_S.Instance.InvokeFaderTouchEvt(consoleIndex, trackIndex, isTouched);
        }

        /// <summary>
        /// The movement at position 2 is a float. The protobuf payload calls the same value
        /// normalizedValue.
        /// </summary>
        void PlayerCmdFaderMovement(OscMessage incomingMessage)
        {
            var consoleIndex = GetIntValue(0, incomingMessage);
            var trackIndex = GetIntValue(1, incomingMessage);
            var movement = GetFloatValue(2, incomingMessage);

            HubInbound_S.Instance.InvokeFaderMoveEvt(consoleIndex, trackIndex, movement);
        }
        void PlayerCmdFaderMovement(LanleVikMessage incomingMessage)
        {
            ConsoleTrackValuePayLoad payload = (ConsoleTrackValuePayLoad)incomingMessage.Payload;

            int consoleIndex = payload.consoleIndex;
            int trackIndex = payload.trackIndex;
            float normalizedFaderValue = payload.normalizedValue;

            HubInbound_S.Instance.InvokeFaderMoveEvt(consoleIndex, trackIndex, normalizedFaderValue);
        }



        /// <summary>
        /// Only the console index is read, from position 0.
        /// </summary>
        void PlayerCmdFlipSend(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);

            HubInbound_S.Instance.InvokeFlipSendModeEvt(consoleIndex);
        }

        void PlayerCmdFlipSend(LanleVikMessage incomingMessage)
        {
            IntPayLoad payload = (IntPayLoad)incomingMessage.Payload;
            int consoleIndex = payload.intValue;

            HubInbound_S.Instance.InvokeFlipSendModeEvt(consoleIndex);
        }

        /// <summary>
        /// The console index and mode enum are read as plain ints. The mode number is not checked
        /// against any enum here.
        /// </summary>
        void PlayerCmdChangeConsoleMode(OscMessage incomingMessage)
        {
            var consoleIndex = GetIntValue(0, incomingMessage);
            var sendModeEnum = GetIntValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeChangeConsoleModeEvt(consoleIndex, sendModeEnum);
        }

        void PlayerCmdChangeConsoleMode(LanleVikMessage incomingMessage)
        {
            TwoIntPayLoad payload = (TwoIntPayLoad)incomingMessage.Payload;

            var consoleIndex = payload.intValueOne;
            var sendModeEnum = payload.intValueTwo;

            HubInbound_S.Instance.InvokeChangeConsoleModeEvt(consoleIndex, sendModeEnum);
        }



        /// <summary>
        /// Incremental pan reads four consecutive positions: console, track, direction and tick,
        /// all as ints.
        /// </summary>
        void PlayerCmdPanIncremental(OscMessage incomingMessage)
        {
            int consoleI = GetIntValue(0, incomingMessage);
            int trackI = GetIntValue(1, incomingMessage);
            int direction = GetIntValue(2, incomingMessage);
            int tick = GetIntValue(3, incomingMessage);

            HubInbound_S.Instance.InvokePanEvt(consoleI, trackI, direction, tick);
        }

        void PlayerCmdPanIncremental(LanleVikMessage incomingMessage)
        {
            // IncrementalPanPayLoad names the same four ints. trackId fills the track slot.
            IncrementalPanPayLoad payload = (IncrementalPanPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.consoleIndex;
            int trackId = payload.trackId;
            int direction = payload.direction;
            int tick = payload.tick;

            HubInbound_S.Instance.InvokePanEvt(consoleIndex, trackId, direction, tick);
        }

        /// <summary>
        /// Normalized pan arrives as a float at position 2, after the console and track indexes.
        /// </summary>
        void PlayerCmdPanNormalizedValue(OscMessage incomingMessage)
        {
            int consoleI = GetIntValue(0, incomingMessage);
            int trackI = GetIntValue(1, incomingMessage);
            float norm = GetFloatValue(2, incomingMessage);

            HubInbound_S.Instance.InvokePanNormalizedEvt(consoleI, trackI, norm);
        }

        void PlayerCmdPanNormalizedValue(LanleVikMessage incomingMessage)
        {
            ConsoleTrackValuePayLoad payload = (ConsoleTrackValuePayLoad)incomingMessage.Payload;

            int consoleIndex = payload.consoleIndex;
            int trackIndex = payload.trackIndex;
            float normalizedPanValue = payload.normalizedValue;

            HubInbound_S.Instance.InvokePanNormalizedEvt(consoleIndex, trackIndex, normalizedPanValue);
        }

        /// <summary>
        /// Console index at 0 and track index at 1. The protobuf overload takes them from
        /// TwoIntPayLoad in the same order.
        /// </summary>
        void PlayerCmdSelectTrack(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeTrackSelectEvt(consoleIndex, trackIndex);
        }

        void PlayerCmdSelectTrack(LanleVikMessage incomingMessage)
        {
            TwoIntPayLoad payload = (TwoIntPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.intValueOne;
            int trackId = payload.intValueTwo;

            HubInbound_S.Instance.InvokeTrackSelectEvt(consoleIndex, trackId);
        }

        /// <summary>
        /// The automation mode is an int at position 2. The protobuf side carries it as
        /// ConsoleTrackEnumPayLoad.enumValue.
        /// </summary>
        void PlayerCmdChangeAutomationMode(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);
            int Mode = GetIntValue(2, incomingMessage);

            HubInbound_S.Instance.InvokeChangeAutomationModeEvt(consoleIndex, trackIndex, Mode);
        }

        void PlayerCmdChangeAutomationMode(LanleVikMessage incomingMessage)
        {
            ConsoleTrackEnumPayLoad payload = (ConsoleTrackEnumPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.consoleIndex;
            int trackIndex = payload.trackIndex;
            int modeEnum = payload.enumValue;

            HubInbound_S.Instance.InvokeChangeAutomationModeEvt(consoleIndex, trackIndex, modeEnum);
        }

        /// <summary>
        /// Console and track indexes only. The event itself toggles, so no state value is sent.
        /// </summary>
        void PlayerCmdToggleTrim(OscMessage incomingMessage)
        {
            int consoleI = GetIntValue(0, incomingMessage);
            int trackI = GetIntValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeToggleTrimEvt(consoleI, trackI);
        }

        void PlayerCmdToggleTrim(LanleVikMessage incomingMessage)
        {
            TwoIntPayLoad payload = (TwoIntPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.intValueOne;
            int trackId = payload.intValueTwo;

            HubInbound_S.Instance.InvokeToggleTrimEvt(consoleIndex, trackId);
        }

        /// <summary>
        /// Parameterless requests for the master volume and pan values.
        /// </summary>
        void GetMasterVol()
        {
            HubInbound_S.Instance.InvokeGetMasterVolEvt();
        }

        void GetMasterPan()
        {
            HubInbound_S.Instance.InvokeGetMasterPanEvt();
        }

        /// <summary>
        /// The message carries console then track, but the event takes track first and console
        /// second. The arguments are swapped on the way through.
        /// </summary>
        void GetTrackVol(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeGetTrackVolEvt(trackIndex, consoleIndex);
        }

        /// <summary>
        /// TwoIntPayLoad holds console in intValueOne and track in intValueTwo, swapped into
        /// track-then-console order for the event.
        /// </summary>
        void GetTrackVol(LanleVikMessage incomingMessage)
        {
            TwoIntPayLoad payload = (TwoIntPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.intValueOne;
            int trackId = payload.intValueTwo;

            HubInbound_S.Instance.InvokeGetTrackVolEvt(trackId, consoleIndex);
        }

        /// <summary>
        /// Same swap as GetTrackVol: console and track are read in that order and passed as track,
        /// console.
        /// </summary>
        void GetTrackPan(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeGetTrackPanValueEvt(trackIndex, consoleIndex);
        }

        /// <summary>
        /// Protobuf twin of GetTrackPan, with the same intValueOne and intValueTwo swap.
        /// </summary>
        void GetTrackPan(LanleVikMessage incomingMessage)
        {
            TwoIntPayLoad payload = (TwoIntPayLoad)incomingMessage.Payload;

            int consoleIndex = payload.intValueOne;
            int trackId = payload.intValueTwo;

            HubInbound_S.Instance.InvokeGetTrackPanValueEvt(trackId, consoleIndex);
        }

        /// <summary>
        /// The abletonFlipMode command has no arguments and raises the flip-to-return-track event.
        /// </summary>
        void PlayerCmdAbletonFlipMode()
        {
            HubInbound_S.Instance.InvokeFlipToReturnTrackModeEvt();
        }

        void PlayContinue()
        {
            HubInbound_S.Instance.InvokePlayContinueEvt();
        }

        /// <summary>
        /// With no arguments the event receives -1.0f. Otherwise it receives the float at position
        /// 0. The empty and value-carrying forms share one event.
        /// </summary>
        void Tempo(OscMessage incomingMessage)
        {
            float tempo = -1.0f;

            if (incomingMessage.Count() > 0)
                tempo = GetFloatValue(0, incomingMessage);

            HubInbound_S.Instance.InvokeGetSetTempoEvt(tempo);
        }

        void Tempo(LanleVikMessage incomingMessage)
        {
            // Tempo over protobuf arrives as IntPayLoad, so the int is widened to float: 120
            // becomes 120.0f, and a fractional tempo cannot be carried. The payload is always
            // read, so the -1.0f default of the OSC path never applies here.
            float tempo = ((IntPayLoad)incomingMessage.Payload).intValue;

            HubInbound_S.Instance.InvokeGetSetTempoEvt(tempo);
        }

        /// <summary>
        /// Same empty-message rule as Tempo: -1.0f when Count() is zero, else the float at position
        /// 0.
        /// </summary>
        void Time(OscMessage incomingMessage)
        {
            float time = -1.0f;

            if (incomingMessage.Count() > 0)
                time = GetFloatValue(0, incomingMessage);

            HubInbound_S.Instance.InvokeGetSetTimeEvt(time);
        }

        void Time(LanleVikMessage incomingMessage)
        {
            // Unlike Tempo, time over protobuf uses FloatPayLoad, so fractional values survive.
            float time = ((FloatPayLoad)incomingMessage.Payload).floatValue;

            HubInbound_S.Instance.InvokeGetSetTimeEvt(time);
        }

        void CueNext()
        {
            HubInbound_S.Instance.InvokeCueNextEvt();
        }

        void CuePrev()
        {
            HubInbound_S.Instance.InvokeCuePrevEvt();
        }

        /// <summary>
        /// The master volume is a single float at position 0, raised as the master fader move
        /// event.
        /// </summary>
        void MasterVolumeFader(OscMessage incomingMessage)
        {
            float volume = GetFloatValue(0, incomingMessage);
            HubInbound_S.Instance.InvokeAbletonMasterVolFaderMoveEvt(volume);
        }

        void MasterVolumeFader(LanleVikMessage incomingMessage)
        {
            float volume = ((FloatPayLoad)incomingMessage.Payload).floatValue;
            HubInbound_S.Instance.InvokeAbletonMasterVolFaderMoveEvt(volume);
        }

        /// <summary>
        /// The master pan is a single float at position 0. The protobuf overload reads it from
        /// FloatPayLoad.
        /// </summary>
        void MasterPan(OscMessage incomingMessage)
        {
            float pan = GetFloatValue(0, incomingMessage);
            HubInbound_S.Instance.InvokeMasterPanMovedEvt(pan);
        }

        void MasterPan(LanleVikMessage incomingMessage)
        {
            float pan = ((FloatPayLoad)incomingMessage.Payload).floatValue;
            HubInbound_S.Instance.InvokeMasterPanMovedEvt(pan);
        }

        /// <summary>
        /// Parameterless state and redo requests, each raising its own event.
        /// </summary>
        void State()
        {
            HubInbound_S.Instance.InvokeGetStateEvt();
        }

        void Redo()
        {
            HubInbound_S.Instance.InvokeRedoEvt();
        }

        /// <summary>
        /// The OSC order is console, track, send mode. The reads happen out of sequence, and the
        /// event takes track, send mode, console.
        /// </summary>
        void GetSends(OscMessage incomingMessage)
        {
            int consoleIndex = GetIntValue(0, incomingMessage);
            int SendMode = GetIntValue(2, incomingMessage);
            int trackIndex = GetIntValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeGetAllSendsEvt(trackIndex, SendMode, consoleIndex);
        }

        void GetSends(LanleVikMessage incomingMessage)
        {
            // ConsoleTrackEnumPayLoad holds the send mode in enumValue and reorders into the same
            // track, mode, console call.
            ConsoleTrackEnumPayLoad payload = (ConsoleTrackEnumPayLoad)incomingMessage.Payload;
            int consoleIndex = payload.consoleIndex;
            int trackIndex = payload.trackIndex;
            int sendModeIndex = payload.enumValue;

            HubInbound_S.Instance.InvokeGetAllSendsEvt(trackIndex, sendModeIndex, consoleIndex);
        }

        void PlayerCmdTrackNames()
        {
            HubInbound_S.Instance.InvokeGetTrackNamesEvt();
        }

        /// <summary>
        /// The plugin uid at position 0 selects the plugin, and the int at position 1 is the FFT
        /// bin.
        /// </summary>
        void ChangePluginFFTbin(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int bin = GetIntValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeChangePluginFFTbinEvt(pluginUid, bin);
        }

        void ChangePluginFFTbin(LanleVikMessage incomingMessage)
        {
            StringIntPayLoad payload = (StringIntPayLoad)incomingMessage.Payload;

            string pluginUid = payload.stringValue;
            int bin = payload.intValue;

            HubInbound_S.Instance.InvokeChangePluginFFTbinEvt(pluginUid, bin);
        }

        /// <summary>
        /// Plugin uid then an on flag. StringBooleanPayLoad carries the same pair for protobuf.
        /// </summary>
        void TogglePluginFFT(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            bool isOn = GetBoolValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeTogglePluginFFTEvt(pluginUid, isOn);
        }

        void TogglePluginFFT(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string pluginUid = payload.stringValue;
            bool pluginOnState = payload.boolValue;

            HubInbound_S.Instance.InvokeTogglePluginFFTEvt(pluginUid, pluginOnState);
        }
        /// <summary>
        /// The compressor handlers are public, unlike most handlers here. Each reads the plugin uid
        /// at position 0, then either a bool or a touch state and float value.
        /// </summary>
        public void PluginCompressorOn(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            bool on = GetBoolValue(1, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorOnEvt(uid, on);
        }
        public void PluginCompressorOn(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            bool on = payload.boolValue;

            HubInbound_S.Instance.InvokePluginCompressorOnEvt(uid, on);
        }
        /// <summary>
        /// Continuous compressor parameters share the layout uid, int touch state, float value,
        /// matching StringIntFloatPayLoad on the protobuf side.
        /// </summary>
        public void PluginCompressorThreshold(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float value = GetFloatValue(2, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorThreshold(uid, touchState, value);
        }
        public void PluginCompressorThreshold(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int touchState = payload.intValue;
            float value = payload.floatValue;

            HubInbound_S.Instance.InvokePluginCompressorThreshold(uid, touchState, value);
        }
        /// <summary>
        /// Same three-field layout as the threshold handler.
        /// </summary>
        public void PluginCompressorRatio(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float value = GetFloatValue(2, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorRatio(uid, touchState, value);
        }
        public void PluginCompressorRatio(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int touchState = payload.intValue;
            float value = payload.floatValue;

            HubInbound_S.Instance.InvokePluginCompressorRatio(uid, touchState, value);
        }
        /// <summary>
        /// Same three-field layout. Only the event raised differs.
        /// </summary>
        public void PluginCompressorKnee(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float value = GetFloatValue(2, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorKnee(uid, touchState, value);
        }
        public void PluginCompressorKnee(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int touchState = payload.intValue;
            float value = payload.floatValue;

            HubInbound_S.Instance.InvokePluginCompressorKnee(uid, touchState, value);
        }
        /// <summary>
        /// Uid, touch state, value, as for the other continuous compressor settings.
        /// </summary>
        public void PluginCompressorAttack(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float value = GetFloatValue(2, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorAttack(uid, touchState, value);
        }
        public void PluginCompressorAttack(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int touchState = payload.intValue;
            float value = payload.floatValue;

            HubInbound_S.Instance.InvokePluginCompressorAttack(uid, touchState, value);
        }
        /// <summary>
        /// Uid, touch state, value, as for the other continuous compressor settings.
        /// </summary>
        public void PluginCompressorRelease(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float value = GetFloatValue(2, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorRelease(uid, touchState, value);
        }
        public void PluginCompressorRelease(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int touchState = payload.intValue;
            float value = payload.floatValue;

            HubInbound_S.Instance.InvokePluginCompressorRelease(uid, touchState, value);
        }
        /// <summary>
        /// Uid, touch state, value, as for the other continuous compressor settings.
        /// </summary>
        public void PluginCompressorMix(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float value = GetFloatValue(2, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorMix(uid, touchState, value);
        }
        public void PluginCompressorMix(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int touchState = payload.intValue;
            float value = payload.floatValue;

            HubInbound_S.Instance.InvokePluginCompressorMix(uid, touchState, value);
        }
        /// <summary>
        /// Uid, touch state, value, as for the other continuous compressor settings.
        /// </summary>
        public void PluginCompressorMakeUp(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float value = GetFloatValue(2, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorMakeUp(uid, touchState, value);
        }
        public void PluginCompressorMakeUp(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int touchState = payload.intValue;
            float value = payload.floatValue;

            HubInbound_S.Instance.InvokePluginCompressorMakeUp(uid, touchState, value);
        }
        /// <summary>
        /// The switch-type settings mojo, crush, link and auto makeup all read uid plus one bool,
        /// with StringBooleanPayLoad for protobuf.
        /// </summary>
        public void PluginCompressorMojo(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            bool mojo = GetBoolValue(1, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorMojo(uid, mojo);
        }
        public void PluginCompressorMojo(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            bool mojo = payload.boolValue;

            HubInbound_S.Instance.InvokePluginCompressorMojo(uid, mojo);
        }
        public void PluginCompressorCrush(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            bool crush = GetBoolValue(1, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorCrush(uid, crush);
        }
        public void PluginCompressorCrush(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            bool crush = payload.boolValue;

            HubInbound_S.Instance.InvokePluginCompressorCrush(uid, crush);
        }
        /// <summary>
        /// Type and arch are selected by an int index at position 1. The index is not range-checked
        /// here.
        /// </summary>
        public void PluginCompressorType(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int index = GetIntValue(1, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorType(uid, index);
        }

        public void PluginCompressorType(LanleVikMessage incomingMessage)
        {
            StringIntPayLoad payload = (StringIntPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int index = payload.intValue;

            HubInbound_S.Instance.InvokePluginCompressorType(uid, index);
        }
        public void PluginCompressorArch(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            int index = GetIntValue(1, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorArch(uid, index);
        }
        public void PluginCompressorArch(LanleVikMessage incomingMessage)
        {
            StringIntPayLoad payload = (StringIntPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            int index = payload.intValue;

            HubInbound_S.Instance.InvokePluginCompressorArch(uid, index);
        }
        /// <summary>
        /// Uid plus bool, like mojo and crush.
        /// </summary>
        public void PluginCompressorLink(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            bool link = GetBoolValue(1, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorLink(uid, link);
        }
        public void PluginCompressorLink(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            bool link = payload.boolValue;

            HubInbound_S.Instance.InvokePluginCompressorLink(uid, link);
        }
        /// <summary>
        /// Uid plus bool, like mojo and crush.
        /// </summary>
        public void PluginCompressorAutoMakeup(OscMessage incomingMessage)
        {
            string uid = GetStringValue(0, incomingMessage);
            bool make = GetBoolValue(1, incomingMessage);
            HubInbound_S.Instance.InvokePluginCompressorAutoMakeup(uid, make);
        }
        public void PluginCompressorAutoMakeup(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string uid = payload.stringValue;
            bool make = payload.boolValue;

            HubInbound_S.Instance.InvokePluginCompressorAutoMakeup(uid, make);
        }

        #endregion

        #region Plugin EQ Actions

        /// <summary>
        /// Switches a whole EQ plugin, addressed by uid, on or off without naming a band.
        /// </summary>
        void PluginEqOn(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            bool isOn = GetBoolValue(1, incomingMessage);

            HubInbound_S.Instance.InvokePluginEqOnEvent(pluginUid, isOn);
        }

        void PluginEqOn(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string pluginUid = payload.stringValue;
            bool isOn = payload.boolValue;

            HubInbound_S.Instance.InvokePluginEqOnEvent(pluginUid, isOn);
        }

        /// <summary>
        /// The band number is at position 1 and the on flag at 2. Protobuf uses
        /// StringIntBooleanPayLoad in the same order.
        /// </summary>
        void PluginEqBandOn(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int bandNumber = GetIntValue(1, incomingMessage);
            bool isOn = GetBoolValue(2, incomingMessage);

            HubInbound_S.Instance.InvokePluginEqBandOnEvent(pluginUid, bandNumber, isOn);
        }

        void PluginEqBandOn(LanleVikMessage incomingMessage)
        {
            StringIntBooleanPayLoad payload = (StringIntBooleanPayLoad)incomingMessage.Payload;

            string pluginUid = payload.stringValue;
            int bandNumber = payload.intValue;
            bool isOn = payload.boolValue;

            HubInbound_S.Instance.InvokePluginEqBandOnEvent(pluginUid, bandNumber, isOn);
        }

        /// <summary>
        /// Frequency, Q, gain and slope share the layout uid, band, touch state, normalized value.
        /// Protobuf's PluginEQMessagePayLoad names these pluginId, eqIndex, touchState and
        /// normalizedValue.
        /// </summary>
        void PluginEqFreq(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int bandNumber = GetIntValue(1, incomingMessage);
            int touchState = GetIntValue(2, incomingMessage);
            float normalizedValue = GetFloatValue(3, incomingMessage);

            HubInbound_S.Instance.InvokePluginEqFreqEvent(pluginUid, bandNumber, touchState, normalizedValue);
        }

        void PluginEqFreq(LanleVikMessage incomingMessage)
        {
            PluginEQMessagePayLoad payload = (PluginEQMessagePayLoad)incomingMessage.Payload;

            string pluginUid = payload.pluginId;
            int bandNumber = payload.eqIndex;
            int touchState = payload.touchState;
            float normalizedValue = payload.normalizedValue;

            HubInbound_S.Instance.InvokePluginEqFreqEvent(pluginUid, bandNumber, touchState, normalizedValue);
        }

        /// <summary>
        /// Same four-field layout as PluginEqFreq, raising the Q event.
        /// </summary>
        void PluginEqQ(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int bandNumber = GetIntValue(1, incomingMessage);
            int touchState = GetIntValue(2, incomingMessage);
            float normalizedValue = GetFloatValue(3, incomingMessage);

            HubInbound_S.Instance.InvokePluginEqQEvent(pluginUid, bandNumber, touchState, normalizedValue);
        }

        void PluginEqQ(LanleVikMessage incomingMessage)
        {
            PluginEQMessagePayLoad payload = (PluginEQMessagePayLoad)incomingMessage.Payload;

            string pluginUid = payload.pluginId;
            int bandNumber = payload.eqIndex;
            int touchState = payload.touchState;
            float normalizedValue = payload.normalizedValue;

            HubInbound_S.Instance.InvokePluginEqQEvent(pluginUid, bandNumber, touchState, normalizedValue);
        }

        /// <summary>
        /// Same four-field layout as PluginEqFreq, raising the gain event.
        /// </summary>
        void PluginEqGain(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int bandNumber = GetIntValue(1, incomingMessage);
            int touchState = GetIntValue(2, incomingMessage);
            float normalizedValue = GetFloatValue(3, incomingMessage);

            HubInbound_S.Instance.InvokePluginEqGainEvent(pluginUid, bandNumber, touchState, normalizedValue);
        }

        void PluginEqGain(LanleVikMessage incomingMessage)
        {
            PluginEQMessagePayLoad payload = (PluginEQMessagePayLoad)incomingMessage.Payload;

            string pluginUid = payload.pluginId;
            int bandNumber = payload.eqIndex;
            int touchState = payload.touchState;
            float normalizedValue = payload.normalizedValue;

            HubInbound_S.Instance.InvokePluginEqGainEvent(pluginUid, bandNumber, touchState, normalizedValue);
        }

        /// <summary>
        /// Same four-field layout as PluginEqFreq, raising the slope event.
        /// </summary>
        void PluginEqSlope(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int bandNumber = GetIntValue(1, incomingMessage);
            int touchState = GetIntValue(2, incomingMessage);
            float normalizedValue = GetFloatValue(3, incomingMessage);

            HubInbound_S.Instance.InvokePluginEqSlopeEvent(pluginUid, bandNumber, touchState, normalizedValue);
        }

        void PluginEqSlope(LanleVikMessage incomingMessage)
        {
            PluginEQMessagePayLoad payload = (PluginEQMessagePayLoad)incomingMessage.Payload;

            string pluginUid = payload.pluginId;
            int bandNumber = payload.eqIndex;
            int touchState = payload.touchState;
            float normalizedValue = payload.normalizedValue;

            HubInbound_S.Instance.InvokePluginEqSlopeEvent(pluginUid, bandNumber, touchState, normalizedValue);
        }

        /// <summary>
        /// Shape takes an int index at position 2 instead of a touch state and float. Protobuf uses
        /// StringIntIntPayLoad.
        /// </summary>
        void PluginEqShape(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int bandNumber = GetIntValue(1, incomingMessage);
            int indexValue = GetIntValue(2, incomingMessage);

            HubInbound_S.Instance.InvokePluginEqShapeEvent(pluginUid, bandNumber, indexValue);
        }

        void PluginEqShape(LanleVikMessage incomingMessage)
        {
            StringIntIntPayLoad payload = (StringIntIntPayLoad)incomingMessage.Payload;

            string pluginUid = payload.stringValue;
            int bandNumber = payload.intValue1;
            int indexValue = payload.intValue2;

            HubInbound_S.Instance.InvokePluginEqShapeEvent(pluginUid, bandNumber, indexValue);
        }

        /// <summary>
        /// Sets gain, frequency and Q of one band in a single message. They occupy positions 3, 4
        /// and 5, in that order, after uid, band and touch state.
        /// </summary>
        void PluginEqSuperMessage(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int bandNumber = GetIntValue(1, incomingMessage);
            int touchState = GetIntValue(2, incomingMessage);
            float gainValue = GetFloatValue(3, incomingMessage);
            float freqValue = GetFloatValue(4, incomingMessage);
            float qValue = GetFloatValue(5, incomingMessage);

            HubInbound_S.Instance.InvokePluginEqSuperMessageEvent(pluginUid, bandNumber, touchState, gainValue, freqValue, qValue);
        }

        void PluginEqSuperMessage(LanleVikMessage incomingMessage)
        {
            PluginEQSuperMessagePayLoad messagePayLoad = (PluginEQSuperMessagePayLoad)incomingMessage.Payload;

            string pluginUid = messagePayLoad.pluginId;
            int bandNumber = messagePayLoad.eqIndex;
            int touchState = messagePayLoad.touchState;
            // The payload's GainOrSlopeValue field is passed in the gain slot of the event.
            float g = messagePayLoad.GainOrSlopeValue;
            float f = messagePayLoad.FrequencyValue;
            float q = messagePayLoad.QValue;

            HubInbound_S.Instance.InvokePluginEqSuperMessageEvent(pluginUid, bandNumber, touchState, g, f, q);
        }
        #endregion

        #region Plugin Proximity Actions

        /// <summary>
        /// Proximity uses the common plugin layout of uid, touch state and float value.
        /// </summary>
        void PluginProximityChange(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float proximityValue = GetFloatValue(2, incomingMessage);

            HubInbound_S.Instance.InvokePluginProximityEvt(pluginUid, touchState, proximityValue);
        }

        void PluginProximityChange(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;
            string pluginUid = payload.stringValue;
            int touchState = payload.intValue;
            float proximityValue = payload.floatValue;

            HubInbound_S.Instance.InvokePluginProximityEvt(pluginUid, touchState, proximityValue);
        }
        #endregion

        #region Plugin Actions

        /// <summary>
        /// The layout is the uid followed by triples of address, touch state and value. The bundle
        /// count is (Count() - 1) / 3 with integer division. For example, ten arguments give (10 -
        /// 1) / 3 = 3 bundles, and eleven arguments also give 3, with the incomplete trailing
        /// triple ignored.
        /// </summary>
        void PluginSendAll(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);

            int bundleCounts = (incomingMessage.Count() - 1) / 3;

            for (int i = 0; i < bundleCounts; i++)
            {
                // Triple i starts at position 3i + 1, so i = 0 reads positions 1, 2 and 3, and i =
                // 2 reads positions 7, 8 and 9.
                var addy = GetStringValue((i * 3) + 1, incomingMessage);
                var touchState = GetIntValue((i * 3) + 2, incomingMessage);
                var value = GetFloatValue((i * 3) + 3, incomingMessage);
                messageBundles[i] = new PluginMessageBundle(addy, touchState, value);
            }

            HubInbound_S.Instance.InvokePluginAllChange(pluginUid, messageBundles);
        }

        void PluginSendAll(LanleVikMessage incomingMessage)
        {
            // The protobuf payload holds parallel arrays messageAddress, touchState and value.
            // Exactly three bundles are read, so each array needs at least three entries or the
            // indexing throws IndexOutOfRangeException.
            PluginSuperMessagePayLoad payload = (PluginSuperMessagePayLoad)incomingMessage.Payload;

            var pluginUid = payload.uid;

            int bundleCounts = 3;

            for (int i = 0; i < bundleCounts; i++)
            {
                var addy = payload.messageAddress[i];
                var touchState = payload.touchState[i];
                var value = payload.value[i];
                messageBundles[i] = new PluginMessageBundle(addy, touchState, value);
            }

            HubInbound_S.Instance.InvokePluginAllChange(pluginUid, messageBundles);
        }

        /// <summary>
        /// Requests the details of one plugin, named by the uid at position 0.
        /// </summary>
        void GetPluginDetail(OscMessage incomingMessage)
        {
            var pluginUid = GetStringValue(0, incomingMessage);

            HubInbound_S.Instance.InvokeGetPluginDetails(pluginUid);
        }

        void GetPluginDetail(LanleVikMessage incomingMessage)
        {
            StringPayLoad payload = (StringPayLoad)incomingMessage.Payload;

            var pluginUid = payload.stringValue;

            HubInbound_S.Instance.InvokeGetPluginDetails(pluginUid);
        }

        /// <summary>
        /// Uid, touch state and float value, the same layout as pan and pan width below.
        /// </summary>
        void PlugInVolumeChanged(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float volumeValue = GetFloatValue(2, incomingMessage);

            HubInbound_S.Instance.InvokePluginVolumeChange(pluginUid, touchState, volumeValue);
        }

        void PlugInVolumeChanged(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;
            string pluginUid = payload.stringValue;
            int touchState = payload.intValue;
            float volumeValue = payload.floatValue;

            HubInbound_S.Instance.InvokePluginVolumeChange(pluginUid, touchState, volumeValue);
        }

        /// <summary>
        /// Uid plus a bool mute flag. Solo below has the same shape.
        /// </summary>
        void PlugInMute(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            bool isMute = GetBoolValue(1, incomingMessage);

            HubInbound_S.Instance.InvokePluginMute(pluginUid, isMute);
        }

        void PlugInMute(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string pluginUid = payload.stringValue;
            bool isMute = payload.boolValue;

            HubInbound_S.Instance.InvokePluginMute(pluginUid, isMute);
        }

        void PlugInSolo(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            bool isSolo = GetBoolValue(1, incomingMessage);

            HubInbound_S.Instance.InvokePluginSolo(pluginUid, isSolo);
        }
        void PlugInSolo(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string pluginUid = payload.stringValue;
            bool isSolo = payload.boolValue;

            HubInbound_S.Instance.InvokePluginSolo(pluginUid, isSolo);
        }

        /// <summary>
        /// The pan value at position 2 follows the uid and touch state.
        /// </summary>
        void PlugInPan(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float panValue = GetFloatValue(2, incomingMessage);

            HubInbound_S.Instance.InvokePluginPan(pluginUid, touchState, panValue);
        }

        void PlugInPan(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;
            string pluginUid = payload.stringValue;
            int touchState = payload.intValue;
            float panValue = payload.floatValue;

            HubInbound_S.Instance.InvokePluginPan(pluginUid, touchState, panValue);
        }

        /// <summary>
        /// The width value at position 2 follows the uid and touch state.
        /// </summary>
        void PlugInPanWidth(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            int touchState = GetIntValue(1, incomingMessage);
            float widthValue = GetFloatValue(2, incomingMessage);

            HubInbound_S.Instance.InvokePluginPanWidth(pluginUid, touchState, widthValue);
        }

        void PlugInPanWidth(LanleVikMessage incomingMessage)
        {
            StringIntFloatPayLoad payload = (StringIntFloatPayLoad)incomingMessage.Payload;
            string pluginUid = payload.stringValue;
            int touchState = payload.intValue;
            float widthValue = payload.floatValue;

            HubInbound_S.Instance.InvokePluginPanWidth(pluginUid, touchState, widthValue);
        }

        /// <summary>
        /// Handles the pluginToggled command: the uid plus a bool on state raise the toggle-plugin
        /// event.
        /// </summary>
        void PlugInToggled(OscMessage incomingMessage)
        {
            string pluginUid = GetStringValue(0, incomingMessage);
            bool isOn = GetBoolValue(1, incomingMessage);

            HubInbound_S.Instance.InvokeTogglePluginEvt(pluginUid, isOn);
        }

        void PlugInToggled(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            string pluginUid = payload.stringValue;
            bool isOn = payload.boolValue;

            HubInbound_S.Instance.InvokeTogglePluginEvt(pluginUid, isOn);
        }

        /// <summary>
        /// Parameterless request for the plugin list.
        /// </summary>
        void GetPluginList()
        {
            HubInbound_S.Instance.InvokeGetPluginList();
        }
        #endregion

        #region Dolby
        /// <summary>
        /// Requests details of one sphere by the uid at position 0.
        /// </summary>
        void DolbyRequestSphereDetail(OscMessage incomingMessage)
        {
            var uid = GetStringValue(0, incomingMessage);
            HubInbound_S.Instance.InvokeDolbyRequestSphereDetailEvt(uid);
        }

        void DolbyRequestSphereDetail(LanleVikMessage incomingMessage)
        {
            StringPayLoad payload = (StringPayLoad)incomingMessage.Payload;
            var uid = payload.stringValue;

            HubInbound_S.Instance.InvokeDolbyRequestSphereDetailEvt(uid);
        }

        /// <summary>
        /// Parameterless request for the sphere list.
        /// </summary>
        void DolbyRequestSphereList()
        {
            HubInbound_S.Instance.InvokeDolbyRequestSphereListEvt();
        }

        /// <summary>
        /// The uid and a bool selection state are read from positions 0 and 1.
        /// </summary>
        void DolbySelectedSphere(OscMessage incomingMessage)
        {
            var uid = GetStringValue(0, incomingMessage);
            var selectState = GetBoolValue(1, incomingMessage);
            HubInbound_S.Instance.InvokeDolbySelectedEvt(uid, selectState);
        }
        void DolbySelectedSphere(LanleVikMessage incomingMessage)
        {
            StringBooleanPayLoad payload = (StringBooleanPayLoad)incomingMessage.Payload;

            var uid = payload.stringValue;
            var selectState = payload.boolValue;

            HubInbound_S.Instance.InvokeDolbySelectedEvt(uid, selectState);
        }

        /// <summary>
        /// The uid is followed by x, y, z and a fourth float passed on as s. The protobuf payload
        /// names that fourth value scale.
        /// </summary>
        void DolbySphereMovement(OscMessage incomingMessage)
        {
            var uid = GetStringValue(0, incomingMessage);
            var x = GetFloatValue(1, incomingMessage);
            var y = GetFloatValue(2, incomingMessage);
            var z = GetFloatValue(3, incomingMessage);
            var s = GetFloatValue(4, incomingMessage);

            HubInbound_S.Instance.InvokeDolbyMovementEvt(uid, x, y, z, s);
        }

        void DolbySphereMovement(LanleVikMessage incomingMessage)
        {
            ProtoBufDolbyMovementMessagePayLoad payload = (ProtoBufDolbyMovementMessagePayLoad)incomingMessage.Payload;

            var uid = payload.uid;
            var x = payload.x;
            var y = payload.y;
            var z = payload.z;
            var s = payload.scale;

            HubInbound_S.Instance.InvokeDolbyMovementEvt(uid, x, y, z, s);
        }
        #endregion

        #endregion

        /// <summary>
        /// Lets subclasses ask the switcher whether the target is ready. Like RouteActions, it
        /// needs networkSwitcher to be assigned.
        /// </summary>
        protected bool IsDawReadyToReceiveCommand()
        {
            return networkSwitcher.IsDawReadyToReceiveCommand();
        }
    }
}
