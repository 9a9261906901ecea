/*
 * Checks version strings reported by connected controller apps and by the DAW plugin against lists
 * of accepted numbers set in the Inspector. It then shows or clears a red warning in one of two
 * text fields. Controller checks compare only the first dot-separated number against
 * compatiableVRVersion and return a VersionCompatability result. Plugin checks compare the second
 * number against compatiablePluginVersion and only update their display. One instance is kept
 * across scene loads through the static Instance.
 */
using System;
using TMPro;
using UnityEngine;

namespace LanleVik.Utilities
{
    public class CompatibilityChecker : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to wake; any later copy destroys its own GameObject, so
        /// callers reach the checker through this field.
        /// </summary>
        public static CompatibilityChecker Instance;
        /// <summary>
        /// Accepted major versions: for example {2, 3} accepts controllers that report "2.x" or
        /// "3.x".
        /// </summary>
        [SerializeField] int[] compatiableVRVersion;
        [SerializeField] int[] compatiablePluginVersion;

        [SerializeField] TMP_Text HubVRWarningDisplay;
        [SerializeField] TMP_Text PluginWarningDisplay;
      


        /// <summary>
        /// Hold the last split result; each check call overwrites them.
        /// </summary>
        string[] SplitControllerVersion;
        string[] SplitPluginVersion;
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        public void HideControllerVersionWarning()
        {
            HubVRWarningDisplay.text = "";
        }
        public VersionCompatability CheckIfControllerIsCompatiable(string deviceName, string deviceIp, string ControlerVersion)
        {
            // Only element 0 is used. "2.4.1" splits into {"2","4","1"}, and 2 is looked up in
            // compatiableVRVersion. A first part such as "v2" fails to parse and yields
            // VersionMalformed.
            SplitControllerVersion = ControlerVersion.Split('.');

            if (SplitControllerVersion.Length < 1)
            {
                HubVRWarningDisplay.color = DefaultSettings.IndicatorNegativeColor;
                HubVRWarningDisplay.text = ComposeAppIncompatibleMessage(deviceName, deviceIp);
                return VersionCompatability.VersionMalformed;
            }
            int ControlerVersionNumber = -1;

            if (!int.TryParse(SplitControllerVersion[0], out ControlerVersionNumber))
            {
                HubVRWarningDisplay.color = DefaultSettings.IndicatorNegativeColor;
                HubVRWarningDisplay.text = ComposeAppIncompatibleMessage(deviceName, deviceIp);
                return VersionCompatability.VersionMalformed;
            }
            // The first matching entry clears the warning and returns Compatible. With no match,
            // the code below sets the warning and returns Notcompatible.
            for (int i = 0; i < compatiableVRVersion.Length; i++)
            {
                if (ControlerVersionNumber == compatiableVRVersion[i])
                {
                    HideControllerVersionWarning();
                    return VersionCompatability.Compatible;
                }
            }

            HubVRWarningDisplay.color = DefaultSettings.IndicatorNegativeColor;
            HubVRWarningDisplay.text = ComposeAppIncompatibleMessage(deviceName, deviceIp);
            return VersionCompatability.Notcompatible;

        }

        private string ComposeAppIncompatibleMessage(string devicename, string ipaddress)
        {
            return $"Device {devicename}, with the IP address of {ipaddress} is running an incompatible version of ControlRoom Hub. Please ensure both ControlRoom Hub and ControlRoom app are up-to-date. Mismatched versions may cause unexpected behavior.";
        }

        public void CheckIfPluginIsCompatiable(string PluginVersion)
        {
            // Plugin versions are keyed on the second part: "1.3.0" compares 3. A string with no
            // dot, such as "1", returns early and leaves the display unchanged.
            SplitPluginVersion = PluginVersion.Split('.');

            if (SplitPluginVersion.Length < 2)
                return;

            int PluginVersionNumber = int.Parse(SplitPluginVersion[1]);

            for (int i = 0; i < compatiablePluginVersion.Length; i++)
            {
                if (PluginVersionNumber == compatiablePluginVersion[i])
                {
                    // A match blanks the warning text but leaves its colour as it was.
                    PluginWarningDisplay.text = " ";
                    return;
                }

            }


            PluginWarningDisplay.color = DefaultSettings.IndicatorNegativeColor;
            PluginWarningDisplay.text = "The ControlRoom plugin on your DAW is incompatible  with this version of the Hub, Please ensure both ControlRoom Hub and ControlRoom plugin are up-to-date. Mismatched versions may cause unexpected behavior.";
        }

    }
}
