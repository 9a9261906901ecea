/*
 * Controls a two-way OSC link and shows its traffic on two indicator images. ConnectToAbleton and
 * DisconnectFromAbleton open or close the receiver and sender ports together. Other code calls the
 * LightUp methods for each message. They record Time.time and paint the matching indicator with
 * the positive color, and Update turns that indicator grey once more than 0.1 seconds pass without
 * a new call, so the light stays on while traffic continues.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using ForieroEngine.MIDIUnified;
using LanleVik;
using LanleVik.Network;
using LanleVik.Profiles;

public class AbletonManager : MonoBehaviour
{
    [SerializeField]
    private Image InboundIndicator;

    [SerializeField]
    private Image OutboundIndicator;

    [SerializeField]
    private Text inboundConsole;

    [SerializeField]
    private Text outboundConsole;

    public AbletonOSCReceiver abletonOSCReceiver;
    public AbletonOSCSender abletonOSCSender;
    public HubDawProfileManager hubDawProfileManager;

    /// <summary>
    /// Time.time of the latest LightUpInBoundIndicator call; Update compares against it to decide
    /// when to grey the inbound light.
    /// </summary>
    [SerializeField]
    float lastTimeAMessageReceived;

    [SerializeField]
    float lastTimeSentAMessage;


    #region Commands

    /// <summary>
    /// OSC address patterns for each command; as public serialized fields, values saved on the
    /// component take the place of these defaults.
    /// </summary>
    public string recordURL = "/live/record";
    public string volumeURL = "/live/volume";
    public string muteURL = "/live/mute";
    public string soloURL = "/live/solo";
    public string trackNameURL = "/live/trackname";
    public string waveFormURL = "/live/waveform";
    public string statusURL = "/live/status";
    public string playURL = "/live/play";
    public string playCURL = "/live/play/continue" ;
    public string stopURL = "/live/stop";
    public string undoURL = "/live/undo";
    public string redoURL = "/live/redo";
    public string sendURL = "/live/send";
    public string panURL = "/live/pan";
    public string armURL = "/live/arm";
    public string cueURL = "/live/cue";
    public string cueNextURL = "/live/next/cue";
    public string cuePrevURL = "/live/prev/cue";
    public string returnMuteURL = "/live/return/mute";
    public string returnSoloURL = "/live/return/solo";
    public string returnVolumeURL = "/live/return/volume";
    public string returnPanURL = "/live/return/pan";
    public string returnSendURL = "/live/return/send";
    public string masterVolumeURL = "/live/master/volume";
    public string masterPanURL = "/live/master/pan";
    public string tempoURL = "/live/tempo";
    public string stateURL = "/live/state";
    public string timeURL = "/live/time";
    public string tracksURL = "/live/tracks";
    public string trackURL = "/live/track";
    public string trackNamesURL = "/live/name/track";
    public string pingURL = "/live/ping";

    public string remixErrorURL = "/live/remix/error";
    public string remixErrorURL2 = "/remix/error";

    public string beatURL = "/live/beat";
    public string refreshURL = "/live/refresh";

    public string masterMeterURL = "/live/master/meter";
    public string returnMeterURL = "/live/return/meter";
    public string trackMeterURL = "/live/track/meter";

    const string prefixURL = "live";
    #endregion

    /// <summary>
    /// Opens the receiver port, then the sender port; DisconnectFromAbleton closes them in the same
    /// order.
    /// </summary>
    public void ConnectToAbleton()
    {
        abletonOSCReceiver.OpenPort();
        abletonOSCSender.OpenPort();
    }

    public void DisconnectFromAbleton()
    {
        abletonOSCReceiver.ClosePort();
        abletonOSCSender.ClosePort();
    }

    private void Start()
    {
        // Release builds hide both message consoles; debug builds keep them visible.
        if (!Debug.isDebugBuild)
        {
            outboundConsole.gameObject.SetActive(false);
            inboundConsole.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Example: a message stamped at 5.00 s keeps the light on until Time.time passes 5.10 s,
        // and any later LightUp call restarts that window.
        if ( Time.time - lastTimeAMessageReceived > 0.1f)
        {
            InboundIndicator.color = Color.grey;
        }

        if ( Time.time - lastTimeSentAMessage > 0.1f)
        {
            OutboundIndicator.color = Color.grey;
        }       
    }

    public void LightUpOutBoundIndicator()
    {
        // The stamp is taken first so the next Update does not immediately grey the color set on
        // the line below.
        lastTimeSentAMessage = Time.time;
        OutboundIndicator.color = DefaultSettings.IndicatorPositiveColor;
    }

    public void LightUpInBoundIndicator()
    {
        lastTimeAMessageReceived = Time.time;
        InboundIndicator.color = DefaultSettings.IndicatorPositiveColor;
    }
}
