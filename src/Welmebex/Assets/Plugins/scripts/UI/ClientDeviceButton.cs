/*
 * Shows one discovered network device as a row: each ping stores the device's address, port, name,
 * type and version, refreshes the labels and lights the inbound indicator. Update greys either
 * indicator once more than cutOffTime has passed since it was last flashed, so a flash stays lit
 * for only a short moment. The connection toggle sends its state and the stored device details to
 * the assigned DevicePingListener, so OnPing must have run before the toggle is used. Version
 * checks go through CompatibilityChecker.Instance; this class turns the warning icon off in Start
 * and afterwards only turns it on.
 */
using ForieroEngine.MIDIUnified;
using LanleVik;
using LanleVik.Network;
using LanleVik.Profiles;
using LanleVik.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.UI
{
    public class ClientDeviceButton : MonoBehaviour
    {
        #region Button Prefab UI
        [SerializeField]
        private Image InboundMessageIndicator;
        [SerializeField]
        private Image OutboundMessageIndicator;
        [SerializeField]
        private TMP_Text DeviceNameDisplay;
        [SerializeField]
        private TMP_Text IpDisplay;
        [SerializeField]
        private TMP_Text DeviceTypeDisplay;
        [SerializeField]
        private Toggle ConnectionToggle;
        [SerializeField]
        private GameObject VersionIncompatibleWarningIcon;
        #endregion

        #region Variables
        public DevicePingListener devicePingListener;
        public string deviceIp;
        public int devicePort;
        public string deviceName;
        public LanleVikDeviceType deviceType;
        public string versionNumber;
        /// <summary>
        /// Set to Time.time on each OnPing; this class never reads it.
        /// </summary>
        public float lastTimePinged;

        private float lastTimeInboundFlashed;
        private float lastTimeOutBoundFlashed;
        /// <summary>
        /// Seconds an indicator keeps the positive colour after a flash. For example, an indicator
        /// flashed at t=10.00 is still lit at 10.04 and turns grey on the first frame after 10.05,
        /// because the test is strictly greater than.
        /// </summary>
        private const float cutOffTime = 0.05f;
        #endregion

        private void Start()
        {
            VersionIncompatibleWarningIcon.SetActive(false);
        }

        private void Update()
        {
            // The null checks let a prefab leave out either indicator without breaking Update or
            // the flash methods.
            if (InboundMessageIndicator != null && Time.time - lastTimeInboundFlashed > cutOffTime)
            {
                InboundMessageIndicator.color = Color.grey;
            }
            if (OutboundMessageIndicator != null && Time.time - lastTimeOutBoundFlashed > cutOffTime)
            {
                OutboundMessageIndicator.color = Color.grey;
            }
        }
        #region UI Client Interactions
        /// <summary>
        /// Overwrites every stored detail with the newest ping, so the row always shows the last
        /// announcement it received.
        /// </summary>
        public void OnPing(string deviceName, string deviceIp, int devicePort, LanleVikDeviceType deviceType, string versionNumber)
        {
            this.deviceIp = deviceIp;
            this.deviceName = deviceName;
            this.devicePort = devicePort;
            this.deviceType = deviceType;
            this.versionNumber = versionNumber;
            this.lastTimePinged = Time.time;
            // The name and version are joined with one space, for example "Desk" and "1.2" become
            // "Desk 1.2".
            DeviceNameDisplay.text = deviceName + " " + versionNumber;
            IpDisplay.text = deviceIp;
            DeviceTypeDisplay.text = deviceType.ToDescription();

            FlashInboundMessageIndicator();
        }

        public void FlashInboundMessageIndicator()
        {
            if (InboundMessageIndicator != null)
            {
                InboundMessageIndicator.color = DefaultSettings.IndicatorPositiveColor;
                lastTimeInboundFlashed = Time.time;
            }
        }
        public void FlashOutboundMessageIndicator()
        {
            if (OutboundMessageIndicator != null)
            {
                OutboundMessageIndicator.color = DefaultSettings.IndicatorPositiveColor;
                lastTimeOutBoundFlashed = Time.time;
            }

        }

        public void OnToggle()
        {
            // Passes the toggle's current state, so one handler serves both switching on and
            // switching off, using the fields filled by OnPing.
            devicePingListener.ConnectToThisDevice(ConnectionToggle.isOn, deviceIp, deviceType, deviceName, versionNumber);
        }

        public void SetToggleOn()
        {
            // Unity's Toggle.isOn setter raises onValueChanged, so if OnToggle is bound to that
            // event this also reaches ConnectToThisDevice.
            ConnectionToggle.isOn = true;
        }

        public void SetToggleOff()
        {
            ConnectionToggle.isOn = false;
        }

        public void CheckVersionCompatibility()
        {
            // Any result other than Compatible shows the icon.
            if(CompatibilityChecker.Instance.CheckIfControllerIsCompatiable(deviceName, deviceIp, versionNumber) != VersionCompatability.Compatible)
            {
                VersionIncompatibleWarningIcon.SetActive(true);
            }
        }

        public void HideWarning()
        {
            CompatibilityChecker.Instance.HideControllerVersionWarning();
        }
        #endregion
    }
}
