/*
 * Builds OSC messages for a set of Ableton controls (transport, undo and redo, per-track and
 * return-track volume, mute, solo, sends, pan and arm, plus master, tempo, time, cue and state
 * addresses) and sends them through a serialized OscOut. Every public method follows the same
 * path: it clears the one shared customMessage, sets its address from a URL field on the
 * AbletonManager, appends arguments, then passes it to SendOSCMessageToAbleton, which sends it and
 * lights the manager's outbound indicator. Optional arguments use out-of-range defaults as
 * sentinels, so one address can be sent with or without a value. Opening the port is left to
 * callers of OpenPort, and OnDisable closes it.
 */
using UnityEngine;

namespace LanleVik.Network
{
    public class AbletonOSCSender : LanlevikNetworkBase
    {
        [SerializeField] OscOut oscOut = null;
        [SerializeField] AbletonManager abltnMngr = null;

        /// <summary>
        /// One message instance is reused by every call, and each method clears it before setting
        /// the address; without the Clear, arguments from the previous call would be sent along
        /// with the new ones.
        /// </summary>
        OscMessage customMessage = new OscMessage();

        /// <summary>
        /// This is the port passed to OscOut.Open in OpenPort, and nothing in this class changes
        /// it.
        /// </summary>
        const int defaultPort = 9000;

        float[] panVals = new float[16];
        float[] retpanVals = new float[16];

        Coroutine m_MyCoroutineReference;

        /// <summary>
        /// The port is closed whenever the component is disabled, and nothing here reopens it on
        /// enable, so reopening is left to callers of OpenPort.
        /// </summary>
        private void OnDisable()
        {
            ClosePort();
        }

        public void OpenPort()
        {
            oscOut.Open(defaultPort, "");
        }
        public void ClosePort()
        {
            oscOut.Close();
        }

        /// <summary>
        /// onOff is always appended, so every Record message carries exactly one int argument.
        /// </summary>
        public void Record( int onOff )
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.recordURL;
            customMessage.Add( onOff );
            SendOSCMessageToAbleton( customMessage );
        }

        /// <summary>
        /// Play, PlayContinue, Stop, Undo and Redo send only an address, with no arguments.
        /// </summary>
        public void Play()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.playURL;
            SendOSCMessageToAbleton( customMessage );
        }

        public void PlayContinue()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.playCURL;
            SendOSCMessageToAbleton(customMessage);
        }

        public void Stop()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.stopURL;
            SendOSCMessageToAbleton( customMessage );
        }

        public void Undo()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.undoURL;
            SendOSCMessageToAbleton( customMessage );
        }

        public void Redo()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.redoURL;
            SendOSCMessageToAbleton(customMessage);
        }


        /// <summary>
        /// A negative sendVal (the default is -1) leaves the value off, so MasterVolume() sends the
        /// bare address while MasterVolume(0f) sends 0 as a real value.
        /// </summary>
        public void MasterVolume( float sendVal = -1.0f )
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.masterVolumeURL;
            if (sendVal >= 0.0f) {
                customMessage.Add(sendVal);
            }
            SendOSCMessageToAbleton( customMessage );
        }

        /// <summary>
        /// The track id is always sent first, and the value follows only when sendVal is 0 or more;
        /// for example, Volume(3) sends [3] and Volume(3, 0.8f) sends [3, 0.8].
        /// </summary>
        public void Volume(int trackId, float sendVal = -1.0f)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.volumeURL;
            customMessage.Add( trackId );
            if (sendVal >= 0.0f) { 
                customMessage.Add(sendVal);
            }
            SendOSCMessageToAbleton( customMessage );
        }

        /// <summary>
        /// Uses the same argument layout as Volume, addressed to returnVolumeURL.
        /// </summary>
        public void ReturnVolume(int trackId, float sendVal = -1.0f)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.returnVolumeURL;
            customMessage.Add(trackId);
            if (sendVal >= 0.0f)
            {
                customMessage.Add(sendVal);
            }
            SendOSCMessageToAbleton(customMessage);
        }

        /// <summary>
        /// toggleVal defaults to -1 so the toggle is omitted, and any value of 0 or above is sent
        /// as is; for example, Mute(2, 1) sends [2, 1] and Mute(2) sends [2]. ReturnMute, Solo and
        /// ReturnSolo follow the same rule with their own addresses.
        /// </summary>
        public void Mute(int trackId, int toggleVal = -1) {
            customMessage.Clear();
            customMessage.address = abltnMngr.muteURL;
            customMessage.Add( trackId );
            if (toggleVal >= 0) { 
                customMessage.Add(toggleVal);
            }
            SendOSCMessageToAbleton( customMessage );
        }

        public void ReturnMute(int trackId, int toggleVal = -1)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.returnMuteURL;
            customMessage.Add(trackId);
            if (toggleVal >= 0)
            {
                customMessage.Add(toggleVal);
            }
            SendOSCMessageToAbleton(customMessage);
        }


        public void Solo(int trackId, int toggleVal = -1) {
            customMessage.Clear();
            customMessage.address = abltnMngr.soloURL;
            customMessage.Add( trackId );
            if (toggleVal >= 0) { 
                customMessage.Add(toggleVal);
            }
            SendOSCMessageToAbleton( customMessage );
        }

        public void ReturnSolo(int trackId, int toggleVal = -1)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.returnSoloURL;
            customMessage.Add(trackId);
            if (toggleVal >= 0)
            {
                customMessage.Add(toggleVal);
            }
            SendOSCMessageToAbleton(customMessage);
        }

        /// <summary>
        /// Each optional argument is checked on its own, so positions shift when one is left out:
        /// Send(2, 1, 0.5f) sends [2, 1, 0.5], Send(2, 1) sends [2, 1], and Send(2, -1, 0.5f) sends
        /// [2, 0.5] with no send index.
        /// </summary>
        public void Send( int trackId, int sendId = -1, float sendVal = -1.0f )
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.sendURL;
            customMessage.Add( trackId );
            if (sendId > -1) {
                customMessage.Add( sendId );
            }
            if ( sendVal >= 0.0f ) {
                customMessage.Add( sendVal );
            }
            SendOSCMessageToAbleton( customMessage );
        }

        /// <summary>
        /// Follows the same argument rules as Send, addressed to returnSendURL.
        /// </summary>
        public void RetSend(int trackId, int sendId = -1, float sendVal = -1.0f)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.returnSendURL;
            customMessage.Add(trackId);
            if ( sendId > -1) {
                customMessage.Add(sendId);
            }
            if ( sendVal >= 0.0f) {
                customMessage.Add(sendVal);
            }
            SendOSCMessageToAbleton(customMessage);
        }

        /// <summary>
        /// Pan uses -2 as its default so that -1 passes the &gt;= -1 check and is sent;
        /// MasterPan(-1) sends -1, while MasterPan(-1.5f) or MasterPan() sends the bare address.
        /// </summary>
        public void MasterPan(float val = -2)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.masterPanURL;
            if ( val >= -1) { 
             customMessage.Add(val);
            }
            SendOSCMessageToAbleton(customMessage);
        }

        /// <summary>
        /// The track id always goes first, and the pan value follows only when it is -1 or above,
        /// so Pan(4) sends [4] and Pan(4, 0f) sends [4, 0]. RetPan does the same on returnPanURL.
        /// </summary>
        public void Pan(int trackId, float panVal = -2.0f)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.panURL;
            customMessage.Add(trackId);
            if (panVal >= -1) {
                customMessage.Add(panVal);
            }
            SendOSCMessageToAbleton(customMessage);
        }
        public void RetPan(int trackId, float panVal = -2.0f)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.returnPanURL;
            customMessage.Add(trackId);
            if (panVal >= -1)
            {
                customMessage.Add(panVal);
            }
            SendOSCMessageToAbleton(customMessage);
        }


        public void CueNext() {
            customMessage.Clear();
            customMessage.address = abltnMngr.cueNextURL;
            SendOSCMessageToAbleton( customMessage );
        }
        public void CuePrev(){
            customMessage.Clear();
            customMessage.address = abltnMngr.cuePrevURL;
            SendOSCMessageToAbleton( customMessage );
        }
        /// <summary>
        /// Tempo and GetTempo share tempoURL and differ only in whether tempoVal is appended; Time
        /// and GetTime do the same with timeURL.
        /// </summary>
        public void Tempo(float tempoVal) {
            customMessage.Clear();
            customMessage.address = abltnMngr.tempoURL;
            customMessage.Add( tempoVal );
            SendOSCMessageToAbleton( customMessage );
        }

        public void GetTime() {
            customMessage.Clear();
            customMessage.address = abltnMngr.timeURL;
            SendOSCMessageToAbleton(customMessage);
        }
        public void Time(float timeVal)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.timeURL;
            customMessage.Add(timeVal);
            SendOSCMessageToAbleton(customMessage);
        }
        public void GetTempo()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.tempoURL;
            SendOSCMessageToAbleton(customMessage);
        }

        /// <summary>
        /// GetState and State build identical messages on stateURL.
        /// </summary>
        public void GetState()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.stateURL;
            SendOSCMessageToAbleton( customMessage );
        }

        /// <summary>
        /// Shares sendURL with Send; with sendId left at -1 only the track id is sent, and any
        /// sendId of 0 or more is appended after it.
        /// </summary>
        public void GetSends( int trackId, int sendId = -1) {
            customMessage.Clear();
            customMessage.address = abltnMngr.sendURL;
            customMessage.Add( trackId );
            if (sendId >= 0) {
                customMessage.Add( sendId );
            }
            SendOSCMessageToAbleton( customMessage );
        }

        public void GetRetSends(int trackId, int sendId = -1)
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.returnSendURL;
            customMessage.Add(trackId);
            if (sendId >= 0) {
                customMessage.Add(sendId);
            }
            SendOSCMessageToAbleton(customMessage);
        }

        /// <summary>
        /// GetTrackCount and GetTrackNames send bare addresses.
        /// </summary>
        public void GetTrackCount() {
            customMessage.Clear();
            customMessage.address = abltnMngr.tracksURL;
            SendOSCMessageToAbleton(customMessage);
        }

        public void GetTrackNames()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.trackNamesURL;
            SendOSCMessageToAbleton(customMessage);
        }

        /// <summary>
        /// An armVal of 0 or more is appended after the track id, while the default of -1 sends the
        /// track id alone.
        /// </summary>
        public void Arm( int trackId, int armVal = -1) {
            customMessage.Clear();
            customMessage.address = abltnMngr.armURL;
            customMessage.Add( trackId );
            if ( armVal >= 0 ) {
                customMessage.Add(armVal);
            }
            SendOSCMessageToAbleton(customMessage); 
        }

        public void State()
        {
            customMessage.Clear();
            customMessage.address = abltnMngr.stateURL;
            SendOSCMessageToAbleton(customMessage);
        }


        /// <summary>
        /// Every message leaves this class through this method. When oscOut is not assigned, the
        /// message is dropped without error and the indicator stays dark; the indicator lights only
        /// after Send has been called.
        /// </summary>
        private void SendOSCMessageToAbleton( OscMessage oscMessage ) {
            if ( oscOut != null ) {
                oscOut.Send(oscMessage);
                abltnMngr.LightUpOutBoundIndicator();
            }
        }

    }
}
