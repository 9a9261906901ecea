/*
 * Announces this device over OSC by broadcasting a ping every 1/sendRate seconds to broadCastIP on
 * the default VR port. It also answers controller pings raised by HubInbound_S, sending one ping
 * straight back to the device that pinged. Replies are rate-limited per sender IP through
 * PingBackDelayTracker. Because oscOut has a single target, a reply reopens it toward the device
 * and then back to the broadcast address. Each ping carries the app version, the NetworkSwitcher
 * addresses and ports, a false force-connect flag, the device type worked out from the platform,
 * and the system device name.
 */
using System;
using System.Collections.Generic;
using LanleVik.Network;
using UnityEngine;
using UnityEngine.XR;

namespace LanleVik.Utilities
{
    public class OscAutoPing : MonoBehaviour
    {

        [SerializeField] protected NetworkSwitcher networkSwitcher;
        [SerializeField] float sendRate = 1; /// ping once for very 1 second
        [SerializeField] LanleVikDeviceType MyDeviceType;
        [SerializeField] string broadCastIP = "255.255.255.255";
        [SerializeField] protected OscOut oscOut;
        [SerializeField] float elapsedTime;
        [SerializeField] float timeThreshold;
        protected OscMessage PingMessage = new OscMessage();
        protected string deviceName;
        const float pingBackDelayTime = 2f;
       
        Dictionary<string, float> PingBackDelayTracker = new Dictionary<string, float>();

        void Awake()
        {
            // Computed once, so changing sendRate later has no effect. A sendRate of 2 gives 0.5
            // s; a sendRate of 0 gives float infinity, which elapsedTime never reaches.
            timeThreshold = 1 / sendRate;
            DontDestroyOnLoad(gameObject);
            deviceName = SystemInfo.deviceName;
        }

        void Start()
        {
            // The message address and device type are set before the first Update, which sends the
            // first ping.
            oscOut.Open(DefaultSettings.defaultVrOscPort, broadCastIP);
            PingMessage.address = "/ControlRoom/1/73";
            FindMyDeviceType();
        }
        private void OnEnable()
        {
            // HubInbound_S.Instance must exist when this component is enabled. The matching
            // removal in OnDisable stops the handler from running while disabled.
            HubInbound_S.Instance.OnControllerDevicePingEvt += OnReceivingDevicePing;
            
        }
        private void OnDisable()
        {
            HubInbound_S.Instance.OnControllerDevicePingEvt -= OnReceivingDevicePing;
        }

        private void OnReceivingDevicePing(string versionNumber, string deviceIp, int devicePort, string deviceTargetIp, int deviceTargetPort, bool forceConnect, int deviceType, string deviceName)
        {
            // The first ping from an IP only records its time, so no reply is sent then. A device
            // first seen at t=10 is answered by its first ping after t=12, and each later reply
            // needs another 2 s.
            if (!PingBackDelayTracker.ContainsKey(deviceIp))
                PingBackDelayTracker.Add(deviceIp,Time.time);

            if (Time.time - PingBackDelayTracker[deviceIp] > pingBackDelayTime)
            {
                // Points the shared oscOut at the device and sends, then restores the broadcast
                // target so the next timed broadcast still reaches the network.
                oscOut.Open(devicePort, deviceIp);
                Ping();
                oscOut.Open(DefaultSettings.defaultVrOscPort, broadCastIP);
                PingBackDelayTracker[deviceIp] = Time.time;
            }
        }

        // Update is called once per frame
        void Update()
        {
            BroadcastPingEveryXSecond();
        }

        void BroadcastPingEveryXSecond()
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= timeThreshold)
            {
                // Resets to zero instead of subtracting the threshold, so any time past the
                // threshold in that frame is discarded.
                elapsedTime = 0;
                Ping();
            }
        }
        void Ping()
        {
            // Rebuilt on every send, so the current NetworkSwitcher values are used. The eight
            // arguments follow the same order as the parameters of OnReceivingDevicePing.
            PingMessage.Clear();
            PingMessage.Add(Application.version);
            PingMessage.Add(networkSwitcher.localIP);
            PingMessage.Add(networkSwitcher.localPort);
            PingMessage.Add(networkSwitcher.targetIp);
            PingMessage.Add(networkSwitcher.targetPort);
            PingMessage.Add(false);
            PingMessage.Add((int)MyDeviceType);
            PingMessage.Add(deviceName);
            oscOut.Send(PingMessage);
        }

        void FindMyDeviceType()
        {
            // In the editor, the Inspector value of MyDeviceType is kept.
            if (Application.isEditor)
                return;


            switch (Application.platform)
            {
                case RuntimePlatform.OSXPlayer:
                    {
                        MyDeviceType = LanleVikDeviceType.Hub;
                    }
                    break;

                case RuntimePlatform.WindowsPlayer:
                    {
                        // On a Windows player, no XR device means Hub, and a model name containing
                        // "Vive" or "Rift" selects that type. Any other headset falls through to
                        // VRQuest.
                        if (!XRDevice.isPresent)
                        {
                            MyDeviceType = LanleVikDeviceType.Hub;
                            break;
                        }

                        if (XRDevice.model.Contains("Vive"))
                        {
                            MyDeviceType = LanleVikDeviceType.VRVive;
                            break;
                        }

                        if (XRDevice.model.Contains("Rift"))
                        {
                            MyDeviceType = LanleVikDeviceType.VRRift;
                            break;
                        }

                        MyDeviceType = LanleVikDeviceType.VRQuest;
                        
                        
                    }
                    break;

                case RuntimePlatform.IPhonePlayer:
                    {
                        MyDeviceType = LanleVikDeviceType.MobileIphone;
                    }
                    break;
                case RuntimePlatform.Android:
                    {
                        // Android without XR counts as a phone; with XR it is reported as VRQuest.
                        if (XRDevice.isPresent)
                            MyDeviceType = LanleVikDeviceType.VRQuest;
                        else
                            MyDeviceType = LanleVikDeviceType.MobileAndroid;
                    }
                    break;


                default:
                    {
                        // Any other player platform, such as a Linux player, reports UnKnown.
                        MyDeviceType = LanleVikDeviceType.UnKnown;

                        break;
                    }
            }
        }
    }
}
