/*
 * Tracks devices that ping the hub, keyed by IP. The first ping from an IP creates a
 * ClientDeviceButton in the UI, and later pings update it. Update runs a staleness check every
 * CheckCoolDown seconds: it destroys the buttons of devices not pinged within cutOffTimer,
 * unregisters them from HubNetworkSwitcher, and remembers the IPs of those that had been connected
 * so their next ping reconnects them automatically. After a connect, a disconnect or a removal,
 * OnDeviceConnectedEvt reports whether any mobile device and any VR device is connected. A single
 * instance is kept across scene loads.
 */
using LanleVik.Utilities;
using System.Collections.Generic;
using LanleVik.UI;
using UnityEngine;

namespace LanleVik.Network
{
    //This class is for the hub to communicate with OSC-native devices on the network,

    //This script can be used to remove outdated entries from the device list, and also
    //be used to tell something to the hub to register newly connected device with the hub
    //(namely for now hubNetworkSwitcher.RegisterNewClientDevice and UnRegisterClientDevice

    public class DevicePingListener : MonoBehaviour
    {
        public static DevicePingListener Instance;
        /// <summary>
        /// Handlers receive only two flags, not the device list.
        /// </summary>
        public delegate void OnDeviceConnectionEvent( bool mobileDeviceConnected, bool VRdeviceConnected );
        public event OnDeviceConnectionEvent OnDeviceConnectedEvt;
        public void InvokeOnDeviceConnectionEvent(  bool mobileDeviceConnected, bool VRdeviceConnected ) {
            if ( OnDeviceConnectedEvt != null ) {
                OnDeviceConnectedEvt.Invoke( mobileDeviceConnected, VRdeviceConnected );
            }
        }

        /// <summary>
        /// CheckCoolDown sets how often the check runs, and cutOffTimer sets how old the last ping
        /// may be. With both at 5, a device that stops pinging at t=0 is removed by the first check
        /// after t=5, so at most about 10 seconds later.
        /// </summary>
        [SerializeField] float CheckCoolDown = 5.0f;

        [SerializeField] HubNetworkSwitcher hubNetworkSwitcher = null;
        [SerializeField] GameObject deviceButtonPrefab = null;
        [SerializeField] Transform DeviceButtonContainer = null;
        [SerializeField] GameObject NoDeviceDetectedWarningMessage = null;


        [SerializeField] float elapsedTime = 0;
        [SerializeField] float cutOffTimer = 5.0f;

        /// <summary>
        /// Every device seen, connected or not, has an entry here. ConnectedDeviceTypes holds only
        /// the devices connected through ConnectToThisDevice, and DroppedIps holds connected
        /// devices that timed out and are waiting to reconnect.
        /// </summary>
        private Dictionary<string, ClientDeviceButton> ClientDevicesDict = new Dictionary<string, ClientDeviceButton>();
        private Dictionary<string, LanleVikDeviceType> ConnectedDeviceTypes = new Dictionary<string, LanleVikDeviceType>();
        List<string> DroppedIps = new List<string>();
        /// <summary>
        /// The first instance becomes Instance, and any later one destroys its own GameObject.
        /// </summary>
        private void Awake()
        {
            if ( Instance == null ) {
                Instance = this;
            } else if ( Instance != this) {
                Destroy(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// HubInbound_S.Instance has to exist when this component enables. The matching removal in
        /// OnDisable keeps a disable and re-enable from adding the handler twice.
        /// </summary>
        private void OnEnable()
        {
            HubInbound_S.Instance.OnControllerDevicePingEvt += OnClientDevicePing;
        }

        private void OnDisable()
        {
            HubInbound_S.Instance.OnControllerDevicePingEvt -= OnClientDevicePing;
        }

        private void Update()
        {
            RemoveOldDeviceEveryXSecond();
            // The warning is shown exactly when no device entry exists.
            if ( ClientDevicesDict.Count > 0 ) {
                NoDeviceDetectedWarningMessage.SetActive( false );
            } else {
                NoDeviceDetectedWarningMessage.SetActive( true );
            }
        }

        private void RemoveOldDeviceEveryXSecond() {
            // The timer resets to zero instead of carrying over the overshoot, so each check comes
            // at least CheckCoolDown seconds after the previous one.
            elapsedTime += Time.deltaTime;
            if ( elapsedTime >= CheckCoolDown ) {
                // Reset the timer so that you can keep using it
                elapsedTime = 0.0f;
                RemoveOldDevices();
            }
        }

        private void RemoveOldDevices() {
            
            // Expired keys are gathered first and removed after the loop, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<string> toRemove = new List<string>();

            foreach ( KeyValuePair<string, ClientDeviceButton> device in ClientDevicesDict ) {
                if ( Time.time - device.Value.lastTimePinged > cutOffTimer) {
                    string ip = device.Key;
                    Destroy( device.Value.gameObject );
                    toRemove.Add( ip );
                    hubNetworkSwitcher.UnRegisterClientDevice( ip );
                    // Remove returns true only for devices that had been connected, so only those
                    // are queued for automatic reconnection; the Contains check keeps each IP in
                    // DroppedIps only once.
                    if ( ConnectedDeviceTypes.Remove( ip ) && !DroppedIps.Contains( ip ) ) {
                        DroppedIps.Add( ip );
                    }
                }
            }
            foreach ( string ip in toRemove ) {
                ClientDevicesDict.Remove( ip );
            }
            // The event fires only when at least one device was removed.
            if ( toRemove.Count > 0 ) {
                TallyUpConnectionByDeviceType();
            }
        }

        private void OnClientDevicePing( string versionNumber, string deviceIp, int deviceListeningPort, string DeviceCurrentTargetIp, int DeviceCurrentTargetPort, bool forceConnect, int deviceType, string deviceName ) {

            // deviceIp is the key, so a device that pings from a new IP shows up as a new entry
            // and its old entry expires.
            if ( !ClientDevicesDict.ContainsKey( deviceIp ) ) {
                GameObject newButtonGo = Instantiate( deviceButtonPrefab, DeviceButtonContainer );
                ClientDeviceButton newButton = newButtonGo.GetComponent<ClientDeviceButton>();
                newButton.devicePingListener = this;
                ClientDevicesDict.Add( deviceIp, newButton );

            }
            // deviceType arrives as an int and is cast to LanleVikDeviceType. RemoveOldDevices
            // compares the button's lastTimePinged against cutOffTimer.
            ClientDevicesDict[deviceIp].OnPing( deviceName, deviceIp, deviceListeningPort, (LanleVikDeviceType)deviceType, versionNumber );

            // A device that was connected when it timed out is reconnected on its first ping back,
            // and its button toggle is set on to match.
            if ( DroppedIps.Contains( deviceIp ) ) {
                
                ConnectToThisDevice( true, deviceIp, (LanleVikDeviceType)deviceType, deviceName, versionNumber );
                DroppedIps.Remove( deviceIp );
                ClientDevicesDict[deviceIp].SetToggleOn(); // press the toggle so it's connected on Restart
            }

        }

        /// <summary>
        /// The on path reads the port and address from the button in ClientDevicesDict, so deviceIp
        /// must already have an entry there or the indexer throws KeyNotFoundException.
        /// </summary>
        public void ConnectToThisDevice( bool onOff, string deviceIp, LanleVikDeviceType deviceType, string deviceName, string deviceVersion ) {
            if ( onOff ) {
            
                hubNetworkSwitcher.RegisterNewClientDevice( ClientDevicesDict[deviceIp].devicePort, ClientDevicesDict[deviceIp].deviceIp );
                
                // The type is recorded once per IP, and a repeated connect does not change it.
                if ( !ConnectedDeviceTypes.ContainsKey( deviceIp ) ) {
                    ConnectedDeviceTypes.Add( deviceIp, deviceType );
                }
            }
            else
            {
                hubNetworkSwitcher.UnRegisterClientDevice( deviceIp );
                if ( ConnectedDeviceTypes.ContainsKey( deviceIp ) ) {
                    ConnectedDeviceTypes.Remove( deviceIp );
                }

            }
            // This runs on both paths, so every call raises OnDeviceConnectedEvt.
            TallyUpConnectionByDeviceType();
        }

        private void TallyUpConnectionByDeviceType() {
            // Both flags can end up true, and the loop keeps scanning after the first match so one
            // pass answers both; for example, one MobileIphone and one VRQuest give (true, true).
            bool mobileDeviceConnected = false;
            bool VRdeviceConnected = false;
            foreach ( KeyValuePair<string, LanleVikDeviceType> device in ConnectedDeviceTypes ) {
                if ( device.Value == LanleVikDeviceType.MobileAndroid || device.Value == LanleVikDeviceType.MobileIphone ) {
                    mobileDeviceConnected = true;
                }
                if ( device.Value == LanleVikDeviceType.VRQuest || device.Value == LanleVikDeviceType.VRRift || device.Value == LanleVikDeviceType.VRVive ) {
                    VRdeviceConnected = true;
                }
            }
            InvokeOnDeviceConnectionEvent( mobileDeviceConnected, VRdeviceConnected );
        }

        /// <summary>
        /// Checks the same three VR types as TallyUpConnectionByDeviceType and returns on the first
        /// match.
        /// </summary>
        public bool IsVRdeviceConnected() {
            foreach ( KeyValuePair<string, LanleVikDeviceType> device in ConnectedDeviceTypes ) {
                if ( device.Value == LanleVikDeviceType.VRQuest || device.Value == LanleVikDeviceType.VRRift || device.Value == LanleVikDeviceType.VRVive ) {
                    return true;
                }
            }
            return false;
        }

        public void FlashOutboundMessageIndicator( string ip ) {
            // The null check is needed because Dictionary.ContainsKey throws ArgumentNullException
            // for a null key; unknown IPs are ignored.
            if ( ip == null ) return;
            if ( ClientDevicesDict.ContainsKey( ip ) ) {
                ClientDevicesDict[ip].FlashOutboundMessageIndicator();
            }
        }

        public void FlashInboundMessageIndicator(string ip) {
            // Handles null and unknown IPs the same way as the outbound version.
            if ( ip == null ) return;
            if ( ClientDevicesDict.ContainsKey( ip ) ) {
                ClientDevicesDict[ip].FlashInboundMessageIndicator();
            }
        }
    }
}
