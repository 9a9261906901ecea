/*
 * Bridges OSC plugin traffic and the hub's events. Messages on three receivers are split by
 * address, checked against the TrackIDandInfo registry, and dispatched by name to handlers that
 * re-raise them through HubOutbound_S. Events from HubInbound_S go the other way: they are packed
 * into reused OscMessage objects and sent through the channel or master sender. The registry is
 * filled by trackname messages, armed by toggle events and marked by touch events, so echoes of
 * values VR is moving are dropped. Start builds the method map before opening ports, OnEnable and
 * OnDisable pair subscription with port state, and Update draws ten-line consoles and resets
 * activity lights.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LanleVik.Utilities;
using LanleVik.Network;
using LanleVik;
using UnityEngine.UI;
using UnityEngine;
using LanleVik.Profiles;

/// <summary>
/// The senders, the receivers and every port input field except fftInPort are used without null
/// checks, so they must be assigned in the inspector. The consoles and indicator images are always
/// checked first and may be left empty.
/// </summary>
public class HubPluginManager : LanlevikNetworkBase
{
    #region SERIALIZED FIELDS
    /// <summary>
    /// Overall plugin light. It turns positive when a known method is dispatched, neutral after
    /// five seconds without one while ports are open, and negative when ports close.
    /// </summary>
    [SerializeField]
    private Image pluginIndicator;
    /// <summary>
    /// When true, OnMetering returns before parsing. Waveform messages are still logged to the
    /// console and still count as valid dispatches for the plugin light, but they are not
    /// forwarded.
    /// </summary>
    [SerializeField]
    private bool IgnoreMetering;
    /// <summary>
    /// Starts true, so fft messages are dropped in OnFFT until ToggleIgnoreFFT clears it. The
    /// fftmag and fftphase messages are not affected by this flag.
    /// </summary>
    [SerializeField]
    private bool IgnoreFFT = true;
    [SerializeField]
    private InputField pluginOutIP;
    [SerializeField]
    private InputField pluginOutPort;
    [SerializeField]
    private InputField pluginInPort;
    [SerializeField]
    private InputField waveformInPort;
    [SerializeField]
    private InputField fftInPort;
    /// <summary>
    /// Set by OpenPorts and cleared by ClosePort. Update runs the five-second idle check on the
    /// plugin light only while this is true, so after closing, the negative color stays.
    /// </summary>
    [SerializeField]
    private bool arePortsOpen;
    /// <summary>
    /// Default sender for all outbound messages. Only VolumeOut and DoMute send elsewhere, and only
    /// for the uid "master".
    /// </summary>
    [SerializeField]
    private OscOut pluginChannelOSCOut;
    /// <summary>
    /// Opened on port 7002; it receives the volume and mute messages whose uid is "master".
    /// </summary>
    [SerializeField]
    private OscOut pluginMasterOSCOut;
    [SerializeField]
    private OscIn pluginOSCIn;
    [SerializeField]
    private OscIn waveformOSCIN;
    [SerializeField]
    private OscIn fftOscIn;
    [SerializeField]
    private Text outConsole;
    [SerializeField]
    private Image outIndicator;
    [SerializeField]
    private Text inConsole;
    [SerializeField]
    private Image inIndicator;
    [SerializeField]
    private Text waveFormConsole;
    [SerializeField]
    private Image waveFormIndicator;
    [SerializeField]
    private Text fftConsole;
    [SerializeField]
    private Image fftIndicator;
    [SerializeField]
    private int activePluginToolCountInVR;
    #endregion

    #region REUSABLE OSC MESSAGES
    #region VOLUME/PAN/SOLO/MUTE
    /// <summary>
    /// Each outbound method calls Clear before adding arguments. One instance per address can
    /// therefore serve every call without leftover arguments from the previous send.
    /// </summary>
    OscMessage volumeMessage = new OscMessage("/lanlevik/outgain");
    OscMessage panMessage = new OscMessage("/lanlevik/pan");
    OscMessage panWidthMessage = new OscMessage("/lanlevik/panwidth");
    OscMessage muteMessage = new OscMessage("/lanlevik/mute");
    OscMessage soloMessage = new OscMessage("/lanlevik/solo");
    OscMessage statusMessage = new OscMessage("/lanlevik/status");
    /// <summary>
    /// Shared by PluginEqSuperMessage and AllOut, which both pack several named values into one
    /// send. Each clears it first, so they can use it in turn.
    /// </summary>
    OscMessage superMessage = new OscMessage("/lanlevik/supermessage");
    OscMessage proxmityMessage = new OscMessage("/lanlevik/proximity");
    #endregion
    #endregion

    #region PROPERTIES
    /// <summary>
    /// The dictionary which is used to map incoming reaper messages with appropriate methods
    /// </summary>
    private Dictionary<string, Action<string, OscMessage>> MethodDictionary;

    /// <summary>
    /// Dic containing plugin id and track information
    /// </summary>
    private Dictionary<string, TrackInfo> TrackIDandInfo = new Dictionary<string, TrackInfo>();

    /// <summary>
    /// Display Console
    /// </summary>
    private StringBuilder stringBuilder = new StringBuilder();

    /// <summary>
    /// Number of messages to show in the log
    /// </summary>
    private const int messageBufferCapacity = 10;

    /// <summary>
    /// Messages are logged into these arrays
    /// </summary>
    private string[] outMessageBuffer = new string[messageBufferCapacity];
    private string[] inMessageBuffer = new string[messageBufferCapacity];
    private string[] waveFormMessageBuffer = new string[messageBufferCapacity];
    private string[] fftMessageBuffer = new string[messageBufferCapacity];

    /// <summary>
    /// Messages are collected in queues before being displayed in console. 
    /// Only contains the latest messages of 'capacity' size, dequeueing old ones
    /// </summary>
    private Queue<string> outBoundMessageStringQueue = new Queue<string>(messageBufferCapacity);
    private Queue<string> inBoundMessageStringQueue = new Queue<string>(messageBufferCapacity);
    private Queue<string> waveFormMessageStringQueue = new Queue<string>(messageBufferCapacity);
    private Queue<string> fftMessageStringQueue = new Queue<string>(messageBufferCapacity);


    /// <summary>
    /// The last time a recognized message is received from a plugin
    /// </summary>
    private float lastTimeAValidMessageWasReceived;

    /// <summary>
    /// Compared with Time.time in Update; once the gap exceeds cutOffTime, the matching light is
    /// set to grey.
    /// </summary>
    private float lastTimeInboundFlashed;
    private float lastTimeOutBoundFlashed;
    private float lastTimeFFTFlashed;
    private float lastTimeWaveFormFlashed;

    /// <summary>
    /// Seconds: the gap after which Update greys an activity light.
    /// </summary>
    private const float cutOffTime = .05f;
    #endregion

    #region LIFE CYCLE
    /// <summary>
    /// Order matters here. The method map and parse handlers are installed before OpenPorts, so
    /// ParseOSCIn never looks up a null MethodDictionary. The display handlers are added to the
    /// same receivers, so each message is both parsed and logged.
    /// </summary>
    void Start()
    {
        MapMethodDictionary();
        MapOSCin();


        // Only the channel sender feeds the outbound console; messages sent through
        // pluginMasterOSCOut are not logged there.
        pluginChannelOSCOut.MapAnyMessage(DisplayOutgoingMessages);
        pluginOSCIn.MapAnyMessage(DisplayIncomingMessage);
        waveformOSCIN.MapAnyMessage(DisplayWaveFormMessage);
        fftOscIn.MapAnyMessage(DisplayFFtMessage);
        // Unity runs OnEnable before Start, so on first enable MethodDictionary is still null and
        // OnEnable skips opening. The ports are opened here instead.
        OpenPorts();
    }




    /// <summary>
    /// Every frame, each console text is rebuilt from its queue, then the idle and activity
    /// timeouts are applied to the lights.
    /// </summary>
    void Update()
    {
        #region CONSOLE SETUP
        if (outConsole)
        {
            stringBuilder.Clear();
            // The queue never holds more than messageBufferCapacity entries, because each Display
            // handler dequeues at the limit, so CopyTo always fits the ten-slot array. The oldest
            // entry lands at index 0. Slots past the queue count stay null, so with three messages
            // the loop below emits seven empty lines, then the third, second and first message.
            outBoundMessageStringQueue.CopyTo(outMessageBuffer, 0); //copy what we have in our queue into the array

            //we go backwards so that the newest entries using the stringbuilder gets appended first.
            for (int i = outMessageBuffer.Length - 1; i >= 0; --i)
            {
                stringBuilder.AppendLine(outMessageBuffer[i]);
            }

            outConsole.text = stringBuilder.ToString();
        }

        if (inConsole)
        {
            stringBuilder.Clear();
            inBoundMessageStringQueue.CopyTo(inMessageBuffer, 0); //copy what we have in our queue into the array

            //we go backwards so that the newest entries using the stringbuilder gets appended first.
            for (int i = inMessageBuffer.Length - 1; i >= 0; --i)
            {
                stringBuilder.AppendLine(inMessageBuffer[i]);
            }

            inConsole.text = stringBuilder.ToString();
        }

        if (waveFormConsole)
        {
            stringBuilder.Clear();
            waveFormMessageStringQueue.CopyTo(waveFormMessageBuffer, 0); //copy what we have in our queue into the array

            //we go backwards so that the newest entries using the stringbuilder gets appended first.
            for (int i = waveFormMessageBuffer.Length - 1; i >= 0; --i)
            {
                stringBuilder.AppendLine(waveFormMessageBuffer[i]);
            }

            waveFormConsole.text = stringBuilder.ToString();
        }


        if (fftConsole)
        {
            stringBuilder.Clear();
            fftMessageStringQueue.CopyTo(fftMessageBuffer, 0); //copy what we have in our queue into the array

            //we go backwards so that the newest entries using the stringbuilder gets appended first.
            for (int i = fftMessageBuffer.Length - 1; i >= 0; --i)
            {
                stringBuilder.AppendLine(fftMessageBuffer[i]);
            }

            fftConsole.text = stringBuilder.ToString();
        }
        #endregion

        // Five-second idle timeout for the plugin light, measured from the last dispatched method.
        // It is skipped while ports are closed, so ClosePort's negative color is kept.
        if (arePortsOpen && Time.time - lastTimeAValidMessageWasReceived > 5)
        {
            TogglePluginIndicator(DefaultSettings.IndicatorNeturalColor);
        }

        // Each activity light is reset to grey on its own timestamp. A null image is skipped,
        // since these lights are optional.
        if (inIndicator != null && Time.time - lastTimeInboundFlashed > cutOffTime)
        {
            inIndicator.color = Color.grey;
        }

        if (outIndicator != null && Time.time - lastTimeOutBoundFlashed > cutOffTime)
        {
            outIndicator.color = Color.grey;
        }

        if (fftIndicator != null && Time.time - lastTimeFFTFlashed > cutOffTime)
        {
            fftIndicator.color = Color.grey;
        }

        if (waveFormIndicator != null && Time.time - lastTimeWaveFormFlashed > cutOffTime)
        {
            waveFormIndicator.color = Color.grey;
        }
    }

    /// <summary>
    /// Subscribes to every hub event each time the component is enabled. UnSubscribeFromHubEvents
    /// in OnDisable removes the same set; without that, re-enabling would attach every handler a
    /// second time.
    /// </summary>
    void OnEnable()
    {
        SubscribeToHubEvents();
        if (MethodDictionary != null) OpenPorts(); // Start opens them the first time; this reopens what OnDisable closed
    }

    /// <summary>
    /// Unsubscribing first means hub events stop producing OSC sends while disabled. ClosePort then
    /// releases the sockets and turns the plugin light negative.
    /// </summary>
    void OnDisable()
    {
        UnSubscribeFromHubEvents();
        ClosePort();
    }
    #endregion

    #region MAIN METHODS
    /// <summary>
    /// Closes all five sockets and marks ports as closed. From then on, Update's idle check no
    /// longer overrides the negative light color.
    /// </summary>
    void ClosePort()
    {
        pluginChannelOSCOut.Close();
        pluginMasterOSCOut.Close();
        pluginOSCIn.Close();
        waveformOSCIN.Close();
        fftOscIn.Close();
        TogglePluginIndicator(DefaultSettings.IndicatorNegativeColor);

        arePortsOpen = false;
    }

    /// <summary>
    /// Called with a UI Toggle. A toggle that is on closes the ports and one that is off opens
    /// them, so isOn reads as the closed state.
    /// </summary>
    public void TogglePort(Toggle ToggleButton)
    {
        if (ToggleButton.isOn)
        {
            ClosePort();
        }
        else
        {
            OpenPorts();
        }
    }
    #endregion

    #region CONSOLE HANDLERS
    /// <summary>
    /// Logs one outbound message and lights the out indicator; the four Display handlers all follow
    /// this pattern. At ten entries the oldest is dequeued before the new one is added, so the
    /// eleventh message pushes out the first and the queue always holds the latest ten.
    /// </summary>
    void DisplayOutgoingMessages(OscMessage message)
    {
        if (outBoundMessageStringQueue.Count >= messageBufferCapacity)
        {
            outBoundMessageStringQueue.Dequeue();
        }
        outBoundMessageStringQueue.Enqueue(message.ToString());


        FlashIndicator(outIndicator);
    }

    void DisplayIncomingMessage(OscMessage message)
    {
        if (inBoundMessageStringQueue.Count >= messageBufferCapacity)
        {
            inBoundMessageStringQueue.Dequeue();
        }
        inBoundMessageStringQueue.Enqueue(message.ToString());

        FlashIndicator(inIndicator);
    }

    void DisplayWaveFormMessage(OscMessage message)
    {
        if (waveFormMessageStringQueue.Count >= messageBufferCapacity)
        {
            waveFormMessageStringQueue.Dequeue();
        }
        waveFormMessageStringQueue.Enqueue(message.ToString());

        FlashIndicator(waveFormIndicator);
    }

    void DisplayFFtMessage(OscMessage message)
    {
        if (fftMessageStringQueue.Count >= messageBufferCapacity)
        {
            fftMessageStringQueue.Dequeue();
        }
        fftMessageStringQueue.Enqueue(message.ToString());

        FlashIndicator(fftIndicator);
    }

    /// <summary>
    /// Shows the positive color on the given indicator
    /// </summary>
    void FlashIndicator(Image indicator)
    {
        if (indicator != null)
        {
            indicator.color = DefaultSettings.IndicatorPositiveColor;
        }
    }
    #endregion

    #region PORTS&HANDLERS
  
    /// <summary>
    /// Port numbers are fixed here. Both senders open on OscIn.localIpAddress, 7001 for channels
    /// and 7002 for master. The receivers open on 7000, 14000 and 14001, and those numbers are
    /// written into the settings fields for display.
    /// </summary>
    void OpenPorts()
    {
        
        pluginChannelOSCOut.Open(7001, OscIn.localIpAddress);
        pluginOutIP.text = OscIn.localIpAddress;
        pluginOutPort.text = "7001";

        pluginMasterOSCOut.Open(7002, OscIn.localIpAddress);
        pluginOSCIn.Open(7000, "");
        pluginInPort.text = "7000";

        waveformOSCIN.Open(14000, "");
        waveformInPort.text = "14000";

        fftOscIn.Open(14001, "");
        // fftInPort is the only port field checked before writing, so it may be left unassigned.
        if(fftInPort) fftInPort.text = "14001";


        arePortsOpen = true;
    }

    /// <summary>
    /// All three receivers feed the same parser, so the address, not the arriving port, picks the
    /// handler. A waveform message on port 7000 is handled the same as one on 14000.
    /// </summary>
    void MapOSCin()
    { 
        pluginOSCIn.MapAnyMessage(ParseOSCIn);
        waveformOSCIN.MapAnyMessage(ParseOSCIn);
        fftOscIn.MapAnyMessage(ParseOSCIn);
    }

    /// <summary>
    /// Keys are the third path segment of an incoming address and match case-sensitively, so
    /// "/lanlevik/eqQ" resolves but "/lanlevik/eqq" is ignored. Each lambda gets the uid already
    /// read from argument 0 plus the whole message, and handlers read their values from argument 1
    /// onward. Both waveform and waveformStereo map to OnMetering, which tells the two-value and
    /// four-value forms apart by counting comma-separated parts.
    /// </summary>
    void MapMethodDictionary()
    {
        MethodDictionary = new Dictionary<string, Action<string, OscMessage>>
        {
            { "outgain", (uid, incomingMessage) => OnVolChange(uid, incomingMessage)},
            { "pan", (uid, incomingMessage) => OnPanChange(uid, incomingMessage) },
            { "panwidth", (uid, incomingMessage) => OnPanWidthChange(uid, incomingMessage) },
            { "mute", (uid, incomingMessage) => OnMute(uid, incomingMessage) },
            { "solo", (uid, incomingMessage) =>  OnSolo(uid, incomingMessage) },
            { "trackname", (uid, incomingMessage) => RegisterChannelPluginIDandName(uid, incomingMessage)},
            { "waveformStereo", (uid, incomingMessage) => OnMetering(uid, incomingMessage) },
            { "waveform", (uid, incomingMessage) => OnMetering(uid, incomingMessage) },
            { "fft", (uid, incomingMessage) => OnFFT(uid, incomingMessage) },
            { "timecode", (uid, incomingMessage) => TimeCode(uid, incomingMessage) },
            { "barsbeats", (uid, incomingMessage) => BarsBeats(uid, incomingMessage) },
            { "trackcolour", (uid, incomingMessage) => PluginColor(uid, incomingMessage) },
            { "proximity", (uid, incomingMessage) =>PluginProximity(uid, incomingMessage) },

            { "eqon", (uid, incomingMessage) => PluginEQOn(uid, incomingMessage)},
            { "eqbandon", (uid, incomingMessage) => PluginEQBandOn(uid, incomingMessage)},
            { "eqfreq", (uid, incomingMessage) => PluginEQFreq(uid, incomingMessage) },
            { "eqQ", (uid, incomingMessage) => PluginEQQ(uid, incomingMessage) },
            { "eqgain", (uid, incomingMessage) => PluginEQGain(uid, incomingMessage) },
            { "eqslope", (uid, incomingMessage) => PluginEQSlope(uid, incomingMessage) },
            { "eqshape", (uid, incomingMessage) => PluginEQShape(uid, incomingMessage) },
            {"eqstatus", (uid, incomingMessage) => PluginEQStatus(uid, incomingMessage) },

            { "compressoron", (uid, incomingMessage) => OnPluginCompressorOn(uid, incomingMessage) },
            {"threshold", (uid, incomingMessage) => OnPluginCompressorThreshold(uid, incomingMessage) },
            {"ratio", (uid, incomingMessage) => OnPluginCompressorRatio(uid, incomingMessage) },
            {"knee", (uid, incomingMessage) => OnPluginCompressorKnee(uid, incomingMessage) },
            {"attack", (uid, incomingMessage) => OnPluginCompressorAttack(uid, incomingMessage) },
            {"release", (uid, incomingMessage) => OnPluginCompressorRelease(uid, incomingMessage) },
            {"compressormix", (uid, incomingMessage) => OnPluginCompressorMix(uid, incomingMessage) },
            {"compressormakeup", (uid, incomingMessage) => OnPluginCompressorMakeUp(uid, incomingMessage) },
            {"compressormojo", (uid, incomingMessage) => OnPluginCompressorMojo(uid, incomingMessage) },
            {"compressorcrush", (uid, incomingMessage) => OnPluginCompressorCrush(uid, incomingMessage) },
            {"compressortype", (uid, incomingMessage) => OnPluginCompressorType(uid, incomingMessage) },
            {"compressorarch", (uid, incomingMessage) => OnPluginCompressorArch(uid, incomingMessage) },
            {"compressorlink", (uid, incomingMessage) => OnPluginCompressorLink(uid, incomingMessage) },
            {"compressorgainred", (uid, incomingMessage) => OnPluginCompressorGainRed(uid, incomingMessage) },
            {"compressorstatus", (uid, incomingMessage) => OnPluginCompressorStatus(uid, incomingMessage) },
            {"compressorautomakeup", (uid, incomingMessage) => OnPluginCompressorAutoMakeup(uid, incomingMessage)},


            {"fftmag", (uid, incomingMessage) => OnFFTmag(uid, incomingMessage)},
            {"fftphase", (uid, incomingMessage) => OnFFTphase(uid, incomingMessage)},

            
            
        };
    }
 
    /// <summary>
    /// Bound to a UI Toggle. The flag is read on each metering message, so a change applies from
    /// the next one.
    /// </summary>
    public void ToggleIgnoreMetering(Toggle toggle)
    {
        IgnoreMetering = toggle.isOn;
    }

    /// <summary>
    /// Bound to a UI Toggle. The flag is read on each fft message, so a change applies from the
    /// next one.
    /// </summary>
    public void ToggleIgnoreFFT(Toggle toggle)
    {
        IgnoreFFT = toggle.isOn;
    }


    OscMessage PluginFFTBinMessage = new OscMessage("/lanlevik/fftbin");
    /// <summary>
    /// Driven by ChangePluginFFTbinEvt; sends the uid and the bin index unchanged on the channel
    /// sender.
    /// </summary>
    void ChangePluginFFTbin(string uid, int bin)
    {
        PluginFFTBinMessage.Clear();
        PluginFFTBinMessage.Add(uid);
        PluginFFTBinMessage.Add(bin);
        pluginChannelOSCOut.Send(PluginFFTBinMessage);
    }

    OscMessage PluginFFTOnMessage = new OscMessage("/lanlevik/ffton");
    /// <summary>
    /// Sends the uid and the flag as an integer via ConvertBoolToInt. OnVRToolsBeingToggled also
    /// calls this once per registered track.
    /// </summary>
    void ToggleFFT(string uid, bool onOff)
    {
        PluginFFTOnMessage.Clear();
        PluginFFTOnMessage.Add(uid);
        PluginFFTOnMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(PluginFFTOnMessage);
    }

    
    OscMessage PluginCompressorOnMessage = new OscMessage("/lanlevik/compressoron");
    /// <summary>
    /// All compressor senders put the uid first. Switches then add a converted boolean, while
    /// continuous controls add the touch flag followed by the normalized value. Unlike VolumeOut or
    /// PanOut, none of them call SetTouchState.
    /// </summary>
    void PluginCompressorOn(string uid, bool onOff)
    {
        PluginCompressorOnMessage.Clear();
        PluginCompressorOnMessage.Add(uid);
        PluginCompressorOnMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(PluginCompressorOnMessage);
    }

    OscMessage PluginCompressorThresholdMessage = new OscMessage("/lanlevik/threshold");
    /// <summary>
    /// Argument order is uid, touch flag, normalized value. Ratio, knee, attack, release, mix and
    /// makeup below use the same layout.
    /// </summary>
    void PluginCompressorThreshold(string uid, int touchFlag, float normalizedValue)
    {
        PluginCompressorThresholdMessage.Clear();
        PluginCompressorThresholdMessage.Add(uid);
        PluginCompressorThresholdMessage.Add(touchFlag);
        PluginCompressorThresholdMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(PluginCompressorThresholdMessage);
    }

    OscMessage PluginCompressorRatioMessage = new OscMessage("/lanlevik/ratio");
    void PluginCompressorRatio(string uid, int touchFlag, float normalizedValue)
    {
        PluginCompressorRatioMessage.Clear();
        PluginCompressorRatioMessage.Add(uid);
        PluginCompressorRatioMessage.Add(touchFlag);
        PluginCompressorRatioMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(PluginCompressorRatioMessage);
    }

    OscMessage PluginCompressorKneeMessage = new OscMessage("/lanlevik/knee");
    void PluginCompressorKnee(string uid, int touchFlag, float normalizedValue)
    {
        PluginCompressorKneeMessage.Clear();
        PluginCompressorKneeMessage.Add(uid);
        PluginCompressorKneeMessage.Add(touchFlag);
        PluginCompressorKneeMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(PluginCompressorKneeMessage);
    }

    OscMessage PluginCompressorAttackMessage = new OscMessage("/lanlevik/attack");
    void PluginCompressorAttack(string uid, int touchFlag, float normalizedValue)
    {
        PluginCompressorAttackMessage.Clear();
        PluginCompressorAttackMessage.Add(uid);
        PluginCompressorAttackMessage.Add(touchFlag);
        PluginCompressorAttackMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(PluginCompressorAttackMessage);
    }

    OscMessage PluginCompressorReleaseMessage = new OscMessage("/lanlevik/release");
    void PluginCompressorRelease(string uid, int touchFlag, float normalizedValue)
    {
        PluginCompressorReleaseMessage.Clear();
        PluginCompressorReleaseMessage.Add(uid);
        PluginCompressorReleaseMessage.Add(touchFlag);
        PluginCompressorReleaseMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(PluginCompressorReleaseMessage);
    }

    OscMessage PluginCompressorMixMessage = new OscMessage("/lanlevik/compressormix");
    void PluginCompressorMix(string uid, int touchFlag, float normalizedValue)
    {
        PluginCompressorMixMessage.Clear();
        PluginCompressorMixMessage.Add(uid);
        PluginCompressorMixMessage.Add(touchFlag);
        PluginCompressorMixMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(PluginCompressorMixMessage);
    }

    OscMessage PluginCompressorMakeUpMessage = new OscMessage("/lanlevik/compressormakeup");
    void PluginCompressorMakeUp(string uid, int touchFlag, float normalizedValue)
    {
        PluginCompressorMakeUpMessage.Clear();
        PluginCompressorMakeUpMessage.Add(uid);
        PluginCompressorMakeUpMessage.Add(touchFlag);
        PluginCompressorMakeUpMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(PluginCompressorMakeUpMessage);
    }

    OscMessage PluginCompressorMojoMessage = new OscMessage("/lanlevik/compressormojo");
    void PluginCompressorMojo(string uid, bool onOff)
    {
        PluginCompressorMojoMessage.Clear();
        PluginCompressorMojoMessage.Add(uid);
        PluginCompressorMojoMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(PluginCompressorMojoMessage);
    }

    OscMessage PluginCompressorCrushMessage = new OscMessage("/lanlevik/compressorcrush");
    void PluginCompressorCrush(string uid, bool onOff)
    {
        PluginCompressorCrushMessage.Clear();
        PluginCompressorCrushMessage.Add(uid);
        PluginCompressorCrushMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(PluginCompressorCrushMessage);

    }

    OscMessage PluginCompressorTypeMessage = new OscMessage("/lanlevik/compressortype");
    /// <summary>
    /// Type and arch are sent as the raw integers passed in by the event; no range check is made
    /// here.
    /// </summary>
    void PluginCompressorType(string uid, int compressorTypeEnum)
    {
        PluginCompressorTypeMessage.Clear();
        PluginCompressorTypeMessage.Add(uid);
        PluginCompressorTypeMessage.Add(compressorTypeEnum);
        pluginChannelOSCOut.Send(PluginCompressorTypeMessage);
    }

    OscMessage PluginCompressorArchMessage = new OscMessage("/lanlevik/compressorarch");
    void PluginCompressorArch(string uid, int archTypeEnum)
    {
        PluginCompressorArchMessage.Clear();
        PluginCompressorArchMessage.Add(uid);
        PluginCompressorArchMessage.Add(archTypeEnum);
        pluginChannelOSCOut.Send(PluginCompressorArchMessage);
    }

    OscMessage PluginCompressorLinkMessage = new OscMessage("/lanlevik/compressorlink");
    void PluginCompressorLink(string uid, bool onOff)
    {
        PluginCompressorLinkMessage.Clear();
        PluginCompressorLinkMessage.Add(uid);
        PluginCompressorLinkMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(PluginCompressorLinkMessage);
    }

    OscMessage PluginCompressorAutoMakeUpMessage = new OscMessage("/lanlevik/compressorautomakeup");
    void PluginCompressorAutoMakeUp(string uid, bool onOff)
    {
        PluginCompressorAutoMakeUpMessage.Clear();
        PluginCompressorAutoMakeUpMessage.Add(uid);
        PluginCompressorAutoMakeUpMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(PluginCompressorAutoMakeUpMessage);
    }

    

    OscMessage EqOnMessage = new OscMessage("/lanlevik/eqon");
    /// <summary>
    /// The EQ senders are public and take the uid first. Like the compressor senders, they do not
    /// record touch state.
    /// </summary>
    public void PluginEqOn(string uid, bool onOff)
    {
        EqOnMessage.Clear();
        EqOnMessage.Add(uid);
        EqOnMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(EqOnMessage);
    }

    OscMessage EqBandOnMessage = new OscMessage("/lanlevik/eqbandon");
    /// <summary>
    /// Carries no touch state: uid, band index, then the flag as an integer. PluginEqShape uses the
    /// same three-part layout with the shape integer last.
    /// </summary>
    public void PluginEqBandOn(string uid, int eqIndex, bool onOff)
    {
        EqBandOnMessage.Clear();
        EqBandOnMessage.Add(uid);
        EqBandOnMessage.Add(eqIndex);
        EqBandOnMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(EqBandOnMessage);
    }

    OscMessage EqGainMessage = new OscMessage("/lanlevik/eqgain");
    /// <summary>
    /// eqIndex comes before touchState in the parameter list, but the message carries touchState
    /// first: uid, touchState, eqIndex, value. Freq, Q and slope use the same order, so a receiver
    /// must read touch state before the band index.
    /// </summary>
    public void PluginEqGain(string uid, int eqIndex, int touchState, float normalizedValue)
    {
        EqGainMessage.Clear();
        EqGainMessage.Add(uid);
        EqGainMessage.Add(touchState);
        EqGainMessage.Add(eqIndex);
        EqGainMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(EqGainMessage);
    }

    OscMessage EqFreqMessage = new OscMessage("/lanlevik/eqfreq");
    public void PluginEqFreq(string uid,int eqIndex, int touchState, float normalizedValue)
    {
        EqFreqMessage.Clear();
        EqFreqMessage.Add(uid);
        EqFreqMessage.Add(touchState);
        EqFreqMessage.Add(eqIndex);
        EqFreqMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(EqFreqMessage);
    }

    OscMessage EqQMessage = new OscMessage("/lanlevik/eqQ");
    public void PluginEqQ(string uid, int eqIndex, int touchState, float normalizedValue)
    {
        EqQMessage.Clear();
        EqQMessage.Add(uid);
        EqQMessage.Add(touchState);
        EqQMessage.Add(eqIndex);
        EqQMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(EqQMessage);
    }

    OscMessage EqSlopeMessage = new OscMessage("/lanlevik/eqslope");
    public void PluginEqSlope(string uid, int eqIndex, int touchState, float normalizedValue)
    {
        EqSlopeMessage.Clear();
        EqSlopeMessage.Add(uid);
        EqSlopeMessage.Add(touchState);
        EqSlopeMessage.Add(eqIndex);
        EqSlopeMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(EqSlopeMessage);
    }

    OscMessage EqShapeMessage = new OscMessage("/lanlevik/eqshape");
    public void PluginEqShape(string uid,int eqIndex, int shapeEnum)
    {
        EqShapeMessage.Clear();
        EqShapeMessage.Add(uid);
        EqShapeMessage.Add(eqIndex);
        EqShapeMessage.Add(shapeEnum);
        pluginChannelOSCOut.Send(EqShapeMessage);
    }

    /// <summary>
    /// Packs gain or slope, frequency and Q for one band into a single send, each as a group of
    /// name, touchState, eqIndex, value. For eqIndex 3, touchState 1 and values .5, .2, .7, the
    /// arguments are uid, "eqgain", 1, 3, .5, "eqfreq", 1, 3, .2, "eqQ", 1, 3, .7.
    /// </summary>
    public void PluginEqSuperMessage(string uid, int eqIndex, int touchState, float gainOrSlopeValue, float freqValue, float qValue)
    {
        superMessage.Clear();
        superMessage.Add(uid);
        // Indices 0 and 9 send the first value under eqslope instead of eqgain; every other index
        // uses eqgain. The value itself is passed through unchanged either way.
        if (eqIndex == 0 || eqIndex == 9)
        {
            superMessage.Add("eqslope");
            superMessage.Add(touchState);
            superMessage.Add(eqIndex);
            superMessage.Add(gainOrSlopeValue);

        }
        else
        {
            superMessage.Add("eqgain");
            superMessage.Add(touchState);
            superMessage.Add(eqIndex);
            superMessage.Add(gainOrSlopeValue);
        }
        superMessage.Add("eqfreq");
        superMessage.Add(touchState);
        superMessage.Add(eqIndex);
        superMessage.Add(freqValue);

        superMessage.Add("eqQ");
        superMessage.Add(touchState);
        superMessage.Add(eqIndex);
        superMessage.Add(qValue);
        pluginChannelOSCOut.Send(superMessage);

    }

    /// <summary>
    /// Arms or disarms a registered track for inbound traffic, since ParseOSCIn drops messages for
    /// tracks whose isVRpluginActived is false. Unknown uids are ignored, so a toggle that arrives
    /// before the plugin's trackname registration has no effect.
    /// </summary>
    void PlayerToggledPlugins(string uid, bool onOff)
    {
        if (!TrackIDandInfo.ContainsKey(uid))
            return;

        TrackIDandInfo[uid].isVRpluginActived = onOff;
        // Arming also sends a status request for that uid; disarming sends nothing.
        if (onOff == true)
        {
            GetStatus(uid);
        }
    }

    /// <summary>
    /// Sends proximity on the channel sender and records the touch state. While touched,
    /// PluginProximity drops inbound values for this uid.
    /// </summary>
    void ProximityOut(string uid, int touchState, float normalizedValue)
    {
        proxmityMessage.Clear();
        proxmityMessage.Add(uid);
        proxmityMessage.Add(touchState);
        proxmityMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(proxmityMessage);

        SetTouchState(uid, touchState);
    }

    /// <summary>
    /// Sends several controls for one uid in a single message, each as address, touchState, value
    /// after the uid. Only the first element's touch state is recorded, so the whole bundle is
    /// treated as sharing it.
    /// </summary>
    void AllOut(string uid, PluginMessageBundle[] messageBundle)
    {
        superMessage.Clear();
        superMessage.Add(uid);
        foreach (PluginMessageBundle messageBundleElement in messageBundle)
        {
            superMessage.Add(messageBundleElement.pluginMessageAddress);
            superMessage.Add(messageBundleElement.touchState);
            superMessage.Add(messageBundleElement.normalizedValue);
        }

        pluginChannelOSCOut.Send(superMessage);

        // With an empty bundle array, a uid-only message is sent first and then this index throws
        // IndexOutOfRangeException.
        SetTouchState(uid, messageBundle[0].touchState);
    }

    /// <summary>
    /// Routes "master" to the master sender and every other uid to the channel sender. Touch state
    /// is kept per uid, not per control, so touching volume also blocks inbound pan, width and
    /// proximity for that track.
    /// </summary>
    void VolumeOut(string uid, int touchState, float normalizedValue)
    {
        volumeMessage.Clear();
        volumeMessage.Add(uid);
        volumeMessage.Add(touchState);
        volumeMessage.Add(normalizedValue);
        if (uid == "master")
        {
            pluginMasterOSCOut.Send(volumeMessage);
        }
        else
        {
            pluginChannelOSCOut.Send(volumeMessage);
        }

        // SetTouchState only affects registered uids, and registration never stores "master", so
        // for master this does nothing.
        SetTouchState(uid, touchState);
    }

    void PanOut(string uid, int touchState, float normalizedValue)
    {
        panMessage.Clear();
        panMessage.Add(uid);
        panMessage.Add(touchState);
        panMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(panMessage);

        SetTouchState(uid, touchState);
    }

    void PanWidthOut(string uid, int touchState, float normalizedValue)
    {
        panWidthMessage.Clear();
        panWidthMessage.Add(uid);
        panWidthMessage.Add(touchState);
        panWidthMessage.Add(normalizedValue);
        pluginChannelOSCOut.Send(panWidthMessage);

        SetTouchState(uid, touchState);
    }

    /// <summary>
    /// Uses the same master routing as volume but records no touch state.
    /// </summary>
    void DoMute(string uid, bool onOff)
    {
        muteMessage.Clear();
        muteMessage.Add(uid);
        muteMessage.Add(ConvertBoolToInt(onOff));
        if (uid == "master")
        {
            pluginMasterOSCOut.Send(muteMessage);
        }
        else
        {
            pluginChannelOSCOut.Send(muteMessage);
        }
    }

    /// <summary>
    /// Solo always goes to the channel sender, even for "master".
    /// </summary>
    void DoSolo(string uid, bool onOff)
    {
        soloMessage.Clear();
        soloMessage.Add(uid);
        soloMessage.Add(ConvertBoolToInt(onOff));
        pluginChannelOSCOut.Send(soloMessage);
    }

    /// <summary>
    /// Requests status for the uid with a fixed second argument of 1. It is used by
    /// GetPluginStatusEvt and when a track is armed.
    /// </summary>
    void GetStatus(string uid)
    {
        statusMessage.Clear();
        statusMessage.Add(uid);
        statusMessage.Add(1);
        pluginChannelOSCOut.Send(statusMessage);
    }

    #region INCOMING OSC PARSER
    /// <summary>
    /// Entry point for every message on the three receivers. It reads the method from the address
    /// and the uid from argument 0, drops messages from unregistered or disarmed tracks, and
    /// dispatches through MethodDictionary. Unknown methods are dropped silently, leaving the idle
    /// timer and the plugin light untouched.
    /// </summary>
    void ParseOSCIn(OscMessage incomingMessage)
    {
        // Splitting "/lanlevik/outgain" on '/' yields "", "lanlevik", "outgain", so index 2 is the
        // method. The first segment is not checked and later ones are ignored, so
        // "/other/pan/extra" still resolves to pan.
        string[] commandSplit = incomingMessage.address.Split(char.Parse("/"));
        if (commandSplit.Length < 3)
        {
            Debug.LogError("OSC url format needs to be 2 part, /lanlevik/action ");
            return;
        }

        //split the two parts of our message
        string method = commandSplit[2];
        // Read before the method is known, so every message type is expected to carry its uid at
        // argument 0. Timecode and barsbeats read it here too, though their handlers do not
        // forward it.
        string uid = GetStringValue(0, incomingMessage);

        #region MESSAGE CLEARANCE

        //trackname can bypass these checks because it is used to register new plugin
        if (method != "trackname" && uid != "master")
        {
            //if the incoming messages id isn't registered with us, ignore
            if (!TrackIDandInfo.ContainsKey(uid) || !(TrackIDandInfo[uid].isVRpluginActived))
            {
                Debug.Log("returned");
                return;
            }
        }
        #endregion

        //call the key from the dictionary if it's there, and pass along the incoming message for further processing
        if (MethodDictionary.ContainsKey(method))
        {
            //call following method, and pass the incoming message
            MethodDictionary[method](uid, incomingMessage);
            // The timer and light change only after a dispatch returns. A handler that exits
            // early, such as OnMetering with IgnoreMetering set, still counts as valid. A handler
            // that throws, for example on a malformed metering string, skips both lines.
            lastTimeAValidMessageWasReceived = Time.time;
            TogglePluginIndicator(DefaultSettings.IndicatorPositiveColor);
        }
    }

 
    /// <summary>
    /// Checked for null because the plugin light is optional.
    /// </summary>
    void TogglePluginIndicator(Color color)
    {
        if (pluginIndicator != null) pluginIndicator.color = color;
    }

    #region Spectralizer
    /// <summary>
    /// Forwards the string at argument 1 unparsed. Unlike fft, fftmag and fftphase are not gated by
    /// IgnoreFFT.
    /// </summary>
    void OnFFTmag(string uid,OscMessage incomingMessage)
    {
        string barArray = GetStringValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginFFTmagEvent(uid, barArray);
    }

    void OnFFTphase(string uid, OscMessage incomingMessage)
    {
        string barArray = GetStringValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginFFTphaseEvent(uid, barArray);
    }
    #endregion

    #region Compressor
    /// <summary>
    /// Compressor handlers read one value at argument 1 and re-raise it unchanged. They do not
    /// consult isVRcontrolingThis, so values are forwarded even while VR touches the track.
    /// </summary>
    public void OnPluginCompressorOn(string uid, OscMessage incomingMessage)
    {
        bool onOff = ConvertIntToBool(GetIntValue(1,incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginCompressorOnEvt(uid, onOff);
    }

    public void OnPluginCompressorThreshold(string uid, OscMessage incomingMessage)
    {
        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorThreshold(uid, normalizedValue);
    }

    public void OnPluginCompressorRatio(string uid, OscMessage incomingMessage)
    {
        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorRatio(uid, normalizedValue);
    }

    public void OnPluginCompressorKnee(string uid, OscMessage incomingMessage)
    {
        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorKnee(uid, normalizedValue);
    }

    public void OnPluginCompressorAttack(string uid, OscMessage incomingMessage)
    {
        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorAttack(uid, normalizedValue);
    }

    public void OnPluginCompressorRelease(string uid, OscMessage incomingMessage)
    {
        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorRelease(uid, normalizedValue);
    }

    public void OnPluginCompressorMix(string uid, OscMessage incomingMessage)
    {
        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorMix(uid, normalizedValue);
    }

    public void OnPluginCompressorMakeUp(string uid, OscMessage incomingMessage)
    {
        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorMakeUp(uid, normalizedValue);
    }


    public void OnPluginCompressorMojo(string uid, OscMessage incomingMessage)
    {
        bool onOff = ConvertIntToBool(GetIntValue(1, incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginCompressorMojo(uid, onOff);
    }

    public void OnPluginCompressorCrush(string uid, OscMessage incomingMessage)
    {
        bool onOff = ConvertIntToBool(GetIntValue(1, incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginCompressorCrush(uid, onOff);
    }

    /// <summary>
    /// Type and arch integers are forwarded without range checks.
    /// </summary>
    public void OnPluginCompressorType(string uid, OscMessage incomingMessage)
    {
        int compressorType = GetIntValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorType(uid, compressorType);
    }

    public void OnPluginCompressorArch(string uid, OscMessage incomingMessage)
    {
        int archType = GetIntValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorArch(uid, archType);
    }

    public void OnPluginCompressorLink(string uid, OscMessage incomingMessage)
    {
        bool onOFF = ConvertIntToBool(GetIntValue(1, incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginCompressorLink(uid, onOFF);
    }

    /// <summary>
    /// Gain reduction arrives as a string and is passed on unparsed, as is the status string below.
    /// </summary>
    public void OnPluginCompressorGainRed(string uid, OscMessage incomingMessage)
    {
        string gainRedArray = GetStringValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorGainRed(uid, gainRedArray);
    }


    /// <summary>
    /// Incoming compressor message for all compressor elements
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="incomingMessage"></param>
    public void OnPluginCompressorStatus(string uid, OscMessage incomingMessage)
    {
        string statusString = GetStringValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginCompressorStatusEvt(uid, statusString);
    }

    public void OnPluginCompressorAutoMakeup(string uid, OscMessage incomingMessage)
    {
        bool onOff = ConvertIntToBool(GetIntValue(1,incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginCompressorAutoMakeUpEvt(uid, onOff);
    }
    #endregion

    #region EQ handling from Plugin to Unity

    /// <summary>
    /// A null or empty status string is dropped before raising the event; the other EQ handlers
    /// forward whatever they read.
    /// </summary>
    void PluginEQStatus(string uid, OscMessage incomingMessage)
    {
        string jsonString = GetStringValue(1, incomingMessage);
        if (string.IsNullOrEmpty(jsonString)) return;
        HubOutbound_S.Instance.InvokeOnPluginEqStatusEvent(uid, jsonString);
    }

    void PluginEQOn(string uid, OscMessage incomingMessage)
    {
        bool onOff = ConvertIntToBool(GetIntValue(1,incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginEqOnEvent(uid, onOff);
    }
    /// <summary>
    /// Band handlers read the band index at argument 1 and the value at argument 2. Unlike the
    /// outbound layout, inbound band messages carry no touch state.
    /// </summary>
    void PluginEQBandOn(string uid, OscMessage incomingMessage)
    {
        int incomingEQIndex = GetIntValue(1, incomingMessage);
        bool onOff = ConvertIntToBool(GetIntValue(2, incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginEqBandOnEvent(uid, incomingEQIndex, onOff);
    }

    void PluginEQFreq(string uid, OscMessage incomingMessage)
    {
        int incomingEQIndex = GetIntValue(1, incomingMessage);
        float value = GetFloatValue(2, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginEqFreqEvent(uid, incomingEQIndex, value);
    }

    void PluginEQQ(string uid, OscMessage incomingMessage)
    {
        int incomingEQIndex = GetIntValue(1, incomingMessage);
        float value = GetFloatValue(2, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginEqQEvent(uid, incomingEQIndex, value);
    }

    void PluginEQGain(string uid, OscMessage incomingMessage)
    {
        int incomingEQIndex = GetIntValue(1, incomingMessage);
        float value = GetFloatValue(2, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginEqGainEvent(uid, incomingEQIndex, value);
    }

    void PluginEQSlope(string uid, OscMessage incomingMessage)
    {
        int incomingEQIndex = GetIntValue(1, incomingMessage);
        float value = GetFloatValue(2, incomingMessage);
            HubOutbound_S.Instance.InvokeOnPluginEqSlopeEvent(uid, incomingEQIndex, value);
    }
    void PluginEQShape(string uid, OscMessage incomingMessage)
    {
        int incomingEQIndex = GetIntValue(1, incomingMessage);
        int shapeENUM = GetIntValue(2, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginEqShapeEvent(uid, incomingEQIndex, shapeENUM);
    }


    #endregion

    /// <summary>
    /// Ignores unregistered uids, including master.
    /// </summary>
    void PluginProximity(string uid, OscMessage incomingMessage)
    {
        if (!TrackIDandInfo.ContainsKey(uid))
            return;

        // Drops the value while VR holds this track, so a plugin echo does not overwrite a control
        // the user is moving.
        if (TrackIDandInfo[uid].isVRcontrolingThis)
            return;

        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginProximity(uid, normalizedValue);
    }

    /// <summary>
    /// Forwards hour, minute and second from arguments 1 to 3 without range checks; the uid is read
    /// but not passed on.
    /// </summary>
    void TimeCode(string uid, OscMessage incomingMessage)
    {
        int hour = GetIntValue(1, incomingMessage);
        int minute = GetIntValue(2, incomingMessage);
        int second = GetIntValue(3, incomingMessage);

        HubOutbound_S.Instance.InvokeOnPluginTimeCode(hour, minute, second);
    }

    /// <summary>
    /// The integer at argument 1 is forwarded unchanged.
    /// </summary>
    void PluginColor(string uid, OscMessage incomingMessage)
    {
        int ARGB = GetIntValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginColor(uid, ARGB);
    }

    /// <summary>
    /// Bar, beat and tick come from arguments 1 to 3; like TimeCode, the uid is not forwarded.
    /// </summary>
    void BarsBeats(string uid, OscMessage incomingMessage)
    {
        int bar = GetIntValue(1, incomingMessage);
        int beat = GetIntValue(2, incomingMessage);
        int tick = GetIntValue(3, incomingMessage);

        HubOutbound_S.Instance.InvokeOnPluginBarsBeatsEvent(bar, beat, tick);
    }

    /// <summary>
    /// Inbound volume passes only for registered tracks that VR is not touching. For "master",
    /// which is never registered, this returns before forwarding. Pan and pan width below use the
    /// same two checks.
    /// </summary>
    void OnVolChange(string uid, OscMessage incomingMessage)
    {
        if (!TrackIDandInfo.ContainsKey(uid))
            return;

        if (TrackIDandInfo[uid].isVRcontrolingThis)
            return;

        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginVolumeChange(uid, normalizedValue);
    }

    void OnPanWidthChange(string uid, OscMessage incomingMessage)
    {
        if (!TrackIDandInfo.ContainsKey(uid))
            return;

        if (TrackIDandInfo[uid].isVRcontrolingThis)
            return;

        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginPanWidth(uid, normalizedValue);
    }

    void OnPanChange(string uid, OscMessage incomingMessage)
    {
        if (!TrackIDandInfo.ContainsKey(uid))
            return;

        if (TrackIDandInfo[uid].isVRcontrolingThis)
            return;

        float normalizedValue = GetFloatValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginPan(uid, normalizedValue);
    }

    /// <summary>
    /// Mute and solo skip both the registry and touch checks here, so they are forwarded even while
    /// VR touches the track.
    /// </summary>
    void OnMute(string uid, OscMessage incomingMessage)
    {
        bool onOff = ConvertIntToBool(GetIntValue(1, incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginMute(uid, onOff);
    }

    void OnSolo(string uid, OscMessage incomingMessage)
    {
        bool onOff = ConvertIntToBool(GetIntValue(1, incomingMessage));
        HubOutbound_S.Instance.InvokeOnPluginSolo(uid, onOff);
    }

    /// <summary>
    /// Expects argument 1 as comma-separated levels parsed with the invariant culture, so '.' is
    /// always the decimal separator. "0.5,0.4" gives left 0.5, right 0.4 and transients 0;
    /// "0.5,0.4,0.9,0.8" adds transients 0.9 and 0.8.
    /// </summary>
    void OnMetering(string uid, OscMessage incomingMessage)
    {
        if (IgnoreMetering)
            return;
        // Master bypasses the registry. Other uids must be registered and armed, the same check
        // ParseOSCIn applies.
        if (uid != "master")
        {
            if (!TrackIDandInfo.ContainsKey(uid)) return;
            if (!TrackIDandInfo[uid].isVRpluginActived) return;
        }

        string barArray = GetStringValue(1, incomingMessage);
        // With fewer than two parts, indexing throws IndexOutOfRangeException. Exactly three parts
        // also throws, since index 3 is read whenever more than two exist. A non-numeric part
        // throws FormatException.
        string[] splitMessage = barArray.Split(',');
        float leftMeter = float.Parse(splitMessage[0], CultureInfo.InvariantCulture);
        float rightMeeter = float.Parse(splitMessage[1], CultureInfo.InvariantCulture);

        float leftMeterTransient = 0;
        float rightMeterTransient = 0;
        if(splitMessage.Length > 2)
        {
            leftMeterTransient = float.Parse(splitMessage[2], CultureInfo.InvariantCulture);
            rightMeterTransient = float.Parse(splitMessage[3], CultureInfo.InvariantCulture);
        }
        HubOutbound_S.Instance.InvokeOnPluginMetering(uid, leftMeter, rightMeeter, leftMeterTransient, rightMeterTransient);
    }

    /// <summary>
    /// With IgnoreFFT at its default of true, this returns at once.
    /// </summary>
    void OnFFT(string uid, OscMessage incomingMessage)
    {
        if (IgnoreFFT)
            return;

        string valueArray = GetStringValue(1, incomingMessage);
        HubOutbound_S.Instance.InvokeOnPluginFFT(uid, valueArray);
    }

    /// <summary>
    /// Handles trackname, the only method ParseOSCIn lets through for unregistered uids. Argument 1
    /// is the track name, 2 the channel count and 3 the plugin version. The version goes to the
    /// compatibility check on every such message, master included.
    /// </summary>
    void RegisterChannelPluginIDandName(string uid, OscMessage incomingMessage)
    {
        string trackName = GetStringValue(1, incomingMessage);
        int channelCout = GetIntValue(2, incomingMessage);
        string pluginVersion = GetStringValue(3, incomingMessage);

        //check if plugin is of right version and warn if not
        CompatibilityChecker.Instance.CheckIfPluginIsCompatiable(pluginVersion);

        // Master gets a ping event and is never stored, which is why the other handlers treat
        // "master" separately.
        if (uid == "master")
        {
            HubOutbound_S.Instance.InvokeOnPluginPingEvt(uid);
            return;
        }

        // Repeat trackname messages refresh the name and lastPinTime, which
        // RemoveUnresponsivePlugins compares against its five-second timeout. The channel count
        // from a repeat message is not stored.
        if (TrackIDandInfo.ContainsKey(uid))
        {
            TrackIDandInfo[uid].trackName = trackName;
            TrackIDandInfo[uid].lastPinTime = Time.time;
        }
        else
        {
            // The channel count is stored only when the entry is first created.
            TrackInfo newTrackInfo = new TrackInfo(trackName, channelCout, Time.time);
            TrackIDandInfo.Add(uid, newTrackInfo);
        }
    }
    #endregion

    #region VERTIGO(INCOMING GLUE) HANDLERS

    /// <summary>
    /// Answers a details request. Master gets the fixed name "Master" and count 2, registered
    /// tracks get their stored name and count, and unknown uids get no reply.
    /// </summary>
    void OnGetPluginDetail(string uid)
    {
        if (uid != "master")
        {
            TrackInfo trackInfo = GetTrackInfo(uid);
            if (trackInfo == null) return;
            HubOutbound_S.Instance.InvokeOnPluginDetails(uid,
                                                         trackInfo.trackName,
                                                         trackInfo.channelCount);
        }
        else
        {
            HubOutbound_S.Instance.InvokeOnPluginDetails(uid, "Master", 2);
        }
    }

    /// <summary>
    /// Stale entries are pruned before listing, so the list holds only tracks whose last trackname
    /// arrived within the past five seconds.
    /// </summary>
    void GetPluginList()
    {
        RemoveUnresponsivePlugins();
        HubOutbound_S.Instance.InvokeOnGetPluginList(SerializePluginList());
    }
    #endregion

    /// <summary>
    /// VR controller state are tracked so that plugin updates from your VR sessions are currently excluded from updaing their respective tools
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="touchEnum"></param>
    void SetTouchState(string uid, int touchEnum)
    {
        // Unregistered uids, including master, are ignored.
        if (TrackIDandInfo.ContainsKey(uid))
        {
            TrackIDandInfo[uid].isVRcontrolingThis = TouchStateToBool(touchEnum);
        }
    }

    /// <summary>
    /// touch and during map to true; release and any other integer map to false. A during update
    /// therefore keeps echoes blocked, and an out-of-range value clears the block.
    /// </summary>
    bool TouchStateToBool(int touchEnum)
    {
        switch ((PluginTouchState)touchEnum)
        {
            case PluginTouchState.touch:
                return true;
            case PluginTouchState.release:
                return false;
            case PluginTouchState.during:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Keys are gathered first and removed in a second loop, because removing from a Dictionary
    /// while enumerating it throws InvalidOperationException. Example: at Time.time 20, a track
    /// last pinged at 14 is removed, since 6 &gt; 5, and one pinged at 16 is kept.
    /// </summary>
    void RemoveUnresponsivePlugins()
    {
        List<string> pluginTokensToRemove = new List<string>();
        foreach (KeyValuePair<string, TrackInfo> tokenPair in TrackIDandInfo)
        {
            //arbitrary 5 second timeout, `real-time` reading plugins sometimes timeout on load, but shouldn't be more than 5 seconds
            if (Time.time - tokenPair.Value.lastPinTime > 5)
            {
                pluginTokensToRemove.Add(tokenPair.Key);
            }
        }

        foreach (string token in pluginTokensToRemove)
        {
            TrackIDandInfo.Remove(token);
        }
    }

    /// <summary>
    /// Joins the registered uids with a trailing comma, so uids a and b give "a,b,"; an empty
    /// registry appends nothing. The order follows Dictionary enumeration.
    /// </summary>
    string SerializePluginList()
    {
        StringBuilder aStringBuilder = new StringBuilder();
        foreach (KeyValuePair<string, TrackInfo> tokenPair in TrackIDandInfo)
        {
            aStringBuilder.Append(tokenPair.Key);
            aStringBuilder.Append(",");
        }
        return aStringBuilder.ToString();
    }

    /// <summary>
    /// Returns null for an unknown uid instead of throwing; OnGetPluginDetail uses that to skip its
    /// reply.
    /// </summary>
    TrackInfo GetTrackInfo(string uid)
    {
        if (!TrackIDandInfo.ContainsKey(uid))
            return null;
        return TrackIDandInfo[uid];
    }

    /// <summary>
    /// A count of 1 gives "Mono" and 2 gives "Stereo"; any other count, including 0, gives "-".
    /// </summary>
    string ConvertChannelCountToText(int channelCount)
    {
        if (channelCount == 1)
            return "Mono";
        else if (channelCount == 2)
            return "Stereo";
        else
            return "-";
    }
    /// <summary>
    /// Each += here has a matching -= in UnSubscribeFromHubEvents. When adding an event, update
    /// both lists; otherwise the handler stays attached after disable, or is attached once more on
    /// every re-enable.
    /// </summary>
    private void SubscribeToHubEvents()
    {
        HubInbound_S.Instance.OnToolsBeingToggled += OnVRToolsBeingToggled;
        HubInbound_S.Instance.GetPluginDetailsEvt += OnGetPluginDetail;
        HubInbound_S.Instance.GetPluginListEvt += GetPluginList;
        HubInbound_S.Instance.PluginAllChangeEvt += AllOut;
        HubInbound_S.Instance.PluginVolumeChangeEvt += VolumeOut;
        HubInbound_S.Instance.PluginPanEvt += PanOut;
        HubInbound_S.Instance.PluginPanWidthEvt += PanWidthOut;
        HubInbound_S.Instance.PluginMuteEvt += DoMute;
        HubInbound_S.Instance.PluginSoloEvt += DoSolo;
        HubInbound_S.Instance.GetPluginStatusEvt += GetStatus;
        HubInbound_S.Instance.PluginProximityEvt += ProximityOut;
        HubInbound_S.Instance.TogglePluginEvt += PlayerToggledPlugins;

        HubInbound_S.Instance.PluginEqOnEvt += PluginEqOn;
        HubInbound_S.Instance.PluginEqBandOnEvt += PluginEqBandOn;
        HubInbound_S.Instance.PluginEqFreqEvt += PluginEqFreq;
        HubInbound_S.Instance.PluginEqQEvt += PluginEqQ;
        HubInbound_S.Instance.PluginEqGainEvt += PluginEqGain;
        HubInbound_S.Instance.PluginEqSlopeEvt += PluginEqSlope;
        HubInbound_S.Instance.PluginEqShapeEvt += PluginEqShape;
        HubInbound_S.Instance.PluginEqSuperMessageEvt += PluginEqSuperMessage;

        HubInbound_S.Instance.PluginCompressorOnEvt += PluginCompressorOn;
        HubInbound_S.Instance.PluginCompressorThresholdEvt += PluginCompressorThreshold;
        HubInbound_S.Instance.PluginCompressorRatioEvt += PluginCompressorRatio;
        HubInbound_S.Instance.PluginCompressorKneeEvt += PluginCompressorKnee;
        HubInbound_S.Instance.PluginCompressorAttackEvt += PluginCompressorAttack;
        HubInbound_S.Instance.PluginCompressorReleaseEvt += PluginCompressorRelease;
        HubInbound_S.Instance.PluginCompressorMixEvt += PluginCompressorMix;
        HubInbound_S.Instance.PluginCompressorMakeUpEvt += PluginCompressorMakeUp;
        HubInbound_S.Instance.PluginCompressorMojoEvt += PluginCompressorMojo;
        HubInbound_S.Instance.PluginCompressorCrushEvt += PluginCompressorCrush;
        HubInbound_S.Instance.PluginCompressorTypeEvt += PluginCompressorType;
        HubInbound_S.Instance.PluginCompressorArchEvt += PluginCompressorArch;
        HubInbound_S.Instance.PluginCompressorLinkEvt += PluginCompressorLink;
        HubInbound_S.Instance.PluginCompressorAutoMakeUpEvt += PluginCompressorAutoMakeUp;

        HubInbound_S.Instance.ChangePluginFFTbinEvt += ChangePluginFFTbin;
        HubInbound_S.Instance.TogglePluginFFTEvt += ToggleFFT;
    }





    /// <summary>
    /// Must list exactly the handlers SubscribeToHubEvents adds, in the same events.
    /// </summary>
    private void UnSubscribeFromHubEvents()
    {
        HubInbound_S.Instance.OnToolsBeingToggled -= OnVRToolsBeingToggled;
        HubInbound_S.Instance.GetPluginDetailsEvt -= OnGetPluginDetail;
        HubInbound_S.Instance.GetPluginListEvt -= GetPluginList;
        HubInbound_S.Instance.PluginAllChangeEvt -= AllOut;
        HubInbound_S.Instance.PluginVolumeChangeEvt -= VolumeOut;
        HubInbound_S.Instance.PluginPanEvt -= PanOut;
        HubInbound_S.Instance.PluginPanWidthEvt -= PanWidthOut;
        HubInbound_S.Instance.PluginMuteEvt -= DoMute;
        HubInbound_S.Instance.PluginSoloEvt -= DoSolo;
        HubInbound_S.Instance.GetPluginStatusEvt -= GetStatus;
        HubInbound_S.Instance.PluginProximityEvt -= ProximityOut;
        HubInbound_S.Instance.TogglePluginEvt -= PlayerToggledPlugins;

        HubInbound_S.Instance.PluginEqOnEvt -= PluginEqOn;
        HubInbound_S.Instance.PluginEqBandOnEvt -= PluginEqBandOn;
        HubInbound_S.Instance.PluginEqFreqEvt -= PluginEqFreq;
        HubInbound_S.Instance.PluginEqQEvt -= PluginEqQ;
        HubInbound_S.Instance.PluginEqGainEvt -= PluginEqGain;
        HubInbound_S.Instance.PluginEqSlopeEvt -= PluginEqSlope;
        HubInbound_S.Instance.PluginEqShapeEvt -= PluginEqShape;
        HubInbound_S.Instance.PluginEqSuperMessageEvt -= PluginEqSuperMessage;

        HubInbound_S.Instance.PluginCompressorOnEvt -= PluginCompressorOn;
        HubInbound_S.Instance.PluginCompressorThresholdEvt -= PluginCompressorThreshold;
        HubInbound_S.Instance.PluginCompressorRatioEvt -= PluginCompressorRatio;
        HubInbound_S.Instance.PluginCompressorKneeEvt -= PluginCompressorKnee;
        HubInbound_S.Instance.PluginCompressorAttackEvt -= PluginCompressorAttack;
        HubInbound_S.Instance.PluginCompressorReleaseEvt -= PluginCompressorRelease;
        HubInbound_S.Instance.PluginCompressorMixEvt -= PluginCompressorMix;
        HubInbound_S.Instance.PluginCompressorMakeUpEvt -= PluginCompressorMakeUp;
        HubInbound_S.Instance.PluginCompressorMojoEvt -= PluginCompressorMojo;
        HubInbound_S.Instance.PluginCompressorCrushEvt -= PluginCompressorCrush;
        HubInbound_S.Instance.PluginCompressorTypeEvt -= PluginCompressorType;
        HubInbound_S.Instance.PluginCompressorArchEvt -= PluginCompressorArch;
        HubInbound_S.Instance.PluginCompressorLinkEvt -= PluginCompressorLink;
        HubInbound_S.Instance.PluginCompressorAutoMakeUpEvt -= PluginCompressorAutoMakeUp;

        HubInbound_S.Instance.ChangePluginFFTbinEvt -= ChangePluginFFTbin;
        HubInbound_S.Instance.TogglePluginFFTEvt -= ToggleFFT;
    }

    /// <summary>
    /// Reacts only to the spectralizer being turned off, sending ffton 0 to every registered track.
    /// Turning it on, or toggling any other tool, changes nothing here.
    /// </summary>
    void OnVRToolsBeingToggled(InteractableType key, bool onOff)
    {
        
        if (key == InteractableType.spectralizer && onOff == false)
        {
            foreach (KeyValuePair<string, TrackInfo> tokenPair in TrackIDandInfo)
            {
                ToggleFFT(tokenPair.Key, false);
            }
        }
    }


    #endregion
}
