/*
 * Relays messages from the networking layer to the rest of the app through C# events: callers use
 * the Invoke methods, and each one raises its matching event for whatever handlers are subscribed.
 * Most Invoke methods pass their arguments on unchanged. Fader, pan, volume, proximity and meter
 * messages are first compared with the last value forwarded for the same track index or uid, and
 * are dropped when too similar within a short time window. What counts as too similar comes from
 * two resolution sliders and two filter toggles, restored from PlayerPrefs during Awake and saved
 * again by the UI handler methods near the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace LanleVik.Utilities
{
    /// <summary>
    /// Works as a single persistent instance reached through Instance. Every event and every dedup
    /// table lives on that instance, so callers and subscribers must use the same object for
    /// filtering and delivery to line up.
    /// </summary>
    public class HubOutbound_S : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake to the first instance that wakes. It stays null until then, so code
        /// that reads it before any Awake has run gets null.
        /// </summary>
        public static HubOutbound_S Instance;

        // UI Referenes
        [SerializeField]
        private Toggle FilterConsoleMeterDuplicateToggle, FilterPluginMeterDuplicateToggle;
        /// <summary>
        /// Both sliders get the 10 to 128 range in code at startup, so any range set in the
        /// Inspector is overwritten.
        /// </summary>
        [SerializeField]
        private Slider dawFaderResolutionSlider, pluginXYZResolutionSlider;
        /// <summary>
        /// At startup these labels show the restored value as stored. After the user moves a slider
        /// they show the rounded whole number.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI dawFaderResolutionValueDisplay, pluginXYZResolutionValueDisplay;

        // Player Preference Keys
        private const string PlayerPreferenceDawFaderResolutionKey = "DawFaderResolution";
        /// <summary>
        /// Keys under which PlayerPrefs stores each setting. Renaming a key makes the stored
        /// setting unreachable, and startup falls back to the defaults.
        /// </summary>
        private const string PlayerPreferencePluginXYZResolutionKey = "PluginXYZResolution";
        private const string PlayerPreferenceFilterConsoleMeterDuplicateKey = "FilterConsoleMeterDuplicate";
        private const string PlayerPreferenceFilterPluginMeterDuplicateKey = "FilterPluginMeterDuplicate";


        /// <summary>
        /// These gate the exact-match meter filters in InvokeOnPeakLevel and
        /// InvokeOnPluginMetering. In this file they are assigned only by the two Toggle handler
        /// methods near the end.
        /// </summary>
        [SerializeField]
        private bool filterDawMeterDuplicate = true;
        [SerializeField]
        private bool filterPluginMeterDuplicate = true;
        [SerializeField]
        private float dawFaderResolution = 50f;
        /// <summary>
        /// Smallest change a DAW fader value must make to pass the duplicate check while inside the
        /// time window, derived as 1 / resolution. The serialized 0 is replaced at startup by
        /// SetDawFaderResolutionSliderValue.
        /// </summary>
        [SerializeField]
        private float dawFaderTreshold = 0f;
        [SerializeField]
        private float pluginxyzResolution = 50f;
        /// <summary>
        /// Shared threshold for plugin volume, pan and proximity, derived as 1 / resolution in the
        /// same way as the DAW fader threshold.
        /// </summary>
        [SerializeField]
        private float pluginXyzTreshold = 0f;
        /// <summary>
        /// Length in seconds, compared against Time.time, of the window after a forwarded message
        /// during which near-identical follow-ups are dropped. Once the window has passed, the next
        /// message goes through whatever its value.
        /// </summary>
        [SerializeField]
        private float duplicateCheckThreshold = 0.5f;


        // Define custom range and default value for the sliders
        const float resolutionSliderMinValue = 10f;
        /// <summary>
        /// Bounds and default for both resolution sliders. A larger value gives a smaller
        /// threshold: 10 gives 0.1 and 128 gives 0.0078125.
        /// </summary>
        const float resolutionSliderMaxValue = 128f;
        const float resolutionSliderDefaultValue = 50f;

        /// <summary>
        /// Last peak per track and side: 16 rows for track indexes 0 to 15, and 2 columns for
        /// leftOrRight values 1 and 2. Any index outside that range makes InvokeOnPeakLevel throw
        /// IndexOutOfRangeException.
        /// </summary>
        private int[,] DawChannelPeakLevel = new int[16, 2];
        /// <summary>
        /// Last forwarded fader value and its time, per DAW track index. An entry is created on the
        /// first message for a track and is not removed anywhere in this file.
        /// </summary>
        private Dictionary<int, TimeStampedValue> lastDawFaderValue = new Dictionary<int, TimeStampedValue>();
        private Dictionary<int, TimeStampedValue> lastDawNormalizedPanValue = new Dictionary<int, TimeStampedValue>();

        /// <summary>
        /// Per-uid last forwarded plugin values, one table per parameter. Each uid gets its entry
        /// on its first message and keeps it for the object's lifetime.
        /// </summary>
        private Dictionary<string, TimeStampedValue> lastPluginVolumeValue = new Dictionary<string, TimeStampedValue>();
        private Dictionary<string, TimeStampedValue> lastPluginProximityValue = new Dictionary<string, TimeStampedValue>();
        private Dictionary<string, TimeStampedValue> lastPluginPanValue = new Dictionary<string, TimeStampedValue>();
        /// <summary>
        /// Last post left and right meter levels per uid. These are compared for exact equality,
        /// not against a threshold.
        /// </summary>
        private Dictionary<string, TimeStampedMeterValue> pluginPeakLevel = new Dictionary<string, TimeStampedMeterValue>();

        /// <summary>
        /// Keeps the first instance as Instance and destroys the GameObject of any later one. It
        /// then marks the object to survive scene loads and loads the saved filter settings.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                // Destroy removes the whole GameObject, including any other components on it, not
                // just this script.
                Destroy(gameObject);
            }
            // Unity applies DontDestroyOnLoad only to root GameObjects, so this object must sit at
            // the root of its scene to persist.
            DontDestroyOnLoad(gameObject);

            // Running this in Awake means the filters use the saved resolutions from the object's
            // start, replacing the serialized threshold fields.
            MapDuplicateChecker();
        }

        /// <summary>
        /// Clears the DAW peak table to zero, then restores both slider settings and both toggles.
        /// Because the table starts at zero, a first peak of 0 for any slot matches the stored
        /// value and is not forwarded while filtering is on.
        /// </summary>
        private void MapDuplicateChecker()
        {
            for (int i = 0; i < DawChannelPeakLevel.GetLength(0); i++) {

                for (int j = 0; j < DawChannelPeakLevel.GetLength(1); j++) {
                    DawChannelPeakLevel[i, j] = 0;
                }
            }
            SetDawFaderResolutionSliderValue();
            SetPluginResolutionSliderValue();
            SetToggleStartingValues();
        }

        /// <summary>
        /// Changes only the Toggle controls, and only when a saved key exists; with no key, each
        /// toggle keeps its Inspector state. Saved ints are read through ConvertIntToBool, so only
        /// 1 means on.
        /// </summary>
        private void SetToggleStartingValues()
        {
            if (PlayerPrefs.HasKey(PlayerPreferenceFilterConsoleMeterDuplicateKey))
            {
                FilterConsoleMeterDuplicateToggle.isOn = ConvertIntToBool(PlayerPrefs.GetInt(PlayerPreferenceFilterConsoleMeterDuplicateKey));
            }
            if (PlayerPrefs.HasKey(PlayerPreferenceFilterPluginMeterDuplicateKey))
            {
                FilterPluginMeterDuplicateToggle.isOn = ConvertIntToBool(PlayerPrefs.GetInt(PlayerPreferenceFilterPluginMeterDuplicateKey));
            }
        }

        /// <summary>
        /// Restores the DAW fader resolution from the saved float if there is one, otherwise uses
        /// 50, then sets the slider, its label and dawFaderTreshold from that value. The threshold
        /// is computed from the local sliderValue, and dawFaderResolution itself is not updated
        /// here.
        /// </summary>
        private void SetDawFaderResolutionSliderValue()
        {
            // Initialize the sliders with custom values
            dawFaderResolutionSlider.minValue = resolutionSliderMinValue;
            dawFaderResolutionSlider.maxValue = resolutionSliderMaxValue;

            // Example: with no saved key the value stays 50, the label reads 50 and the threshold
            // becomes 1 / 50 = 0.02.
            float sliderValue = resolutionSliderDefaultValue;
            if (PlayerPrefs.HasKey(PlayerPreferenceDawFaderResolutionKey))
            {
                sliderValue = PlayerPrefs.GetFloat(PlayerPreferenceDawFaderResolutionKey);
            }

            dawFaderResolutionSlider.value = sliderValue;
            dawFaderResolutionValueDisplay.text = sliderValue.ToString();
            dawFaderTreshold = CalculateThreshold(sliderValue);
        }

        /// <summary>
        /// Same steps as SetDawFaderResolutionSliderValue, but for the plugin slider. It feeds
        /// pluginXyzTreshold, which the plugin volume, pan and proximity filters all share.
        /// </summary>
        private void SetPluginResolutionSliderValue()
        {
            // Initialize the sliders with custom values
            pluginXYZResolutionSlider.minValue = resolutionSliderMinValue;
            pluginXYZResolutionSlider.maxValue = resolutionSliderMaxValue;

            float sliderValue = resolutionSliderDefaultValue;
            if (PlayerPrefs.HasKey(PlayerPreferencePluginXYZResolutionKey))
            {
                sliderValue = PlayerPrefs.GetFloat(PlayerPreferencePluginXYZResolutionKey);
            }

            pluginXYZResolutionSlider.value = sliderValue;
            pluginXYZResolutionValueDisplay.text = sliderValue.ToString();
            pluginXyzTreshold = CalculateThreshold(sliderValue);
        }


        /// <summary>
        /// FFT payloads are passed through as strings. No parsing or filtering happens here.
        /// </summary>
        public delegate void OnPluginFFTmagEvent(string uid, string fftmag);
        public event OnPluginFFTmagEvent OnPluginFFTmagEvt;
        public delegate void OnPluginFFTphaseEvent(string uid, string fftphase);
        public event OnPluginFFTphaseEvent OnPluginFFTphaseEvt;

        public void InvokeOnPluginFFTmagEvent(string uid, string fftmag)
        {
            OnPluginFFTmagEvt?.Invoke(uid, fftmag);
        }
        public void InvokeOnPluginFFTphaseEvent(string uid, string fftphase)
        {
            OnPluginFFTphaseEvt?.Invoke(uid, fftphase);
        }


        // Eq Events
        // Eq On Event 
        public delegate void OnPluginEqOnEvent(string uid, bool onOff);
        /// <summary>
        /// EQ events carry the uid of the plugin instance and, for per-band events, the band index
        /// eqIndex. All of them reach subscribers unfiltered.
        /// </summary>
        public event OnPluginEqOnEvent OnPluginEqOnEvt;
        // EqBandOn Event
        public delegate void OnPluginEqBandOnEvent(string uid, int eqIndex, bool onOff);
        public event OnPluginEqBandOnEvent OnPluginEqBandOnEvt;
        // Eq Freq Event 
        public delegate void OnPluginEqFreqEvent(string uid, int eqIndex, float normalizedValue);
        public event OnPluginEqFreqEvent OnPluginEqFreqEvt;
        // Eq Q Event 
        public delegate void OnPluginEqQEvent(string uid, int eqIndex, float normalizedValue);
        public event OnPluginEqQEvent OnPluginEqQEvt;
        // Eq Gain Event 
        public delegate void OnPluginEqGainEvent(string uid, int eqIndex, float normalizedValue);
        public event OnPluginEqGainEvent OnPluginEqGainEvt;
        // Eq Slope Event 
        public delegate void OnPluginEqSlopeEvent(string uid, int eqIndex, float normalizedValue);
        public event OnPluginEqSlopeEvent OnPluginEqSlopeEvt;
        // Eq Shape Event 
        public delegate void OnPluginEqShapeEvent(string uid, int eqIndex, int shapeEnum);
        public event OnPluginEqShapeEvent OnPluginEqShapeEvt;
        // Eq Status Event 
        public delegate void OnPluginEqStatusEvent(string uid, string jsonString);
        public event OnPluginEqStatusEvent OnPluginEqStatusEvt;
        /// <summary>
        /// Status is forwarded as the raw JSON string, and parsing is left to subscribers.
        /// </summary>
        public void InvokeOnPluginEqStatusEvent(string uid, string jsonString)
        {
            OnPluginEqStatusEvt?.Invoke(uid, jsonString);
        }

        public void InvokeOnPluginEqOnEvent(string uid, bool onOff)
        {
            OnPluginEqOnEvt?.Invoke(uid, onOff);
        }
        public void InvokeOnPluginEqBandOnEvent(string uid, int eqIndex, bool onOff)
        {
            OnPluginEqBandOnEvt?.Invoke(uid, eqIndex, onOff);
        }
        public void InvokeOnPluginEqFreqEvent(string uid, int eqIndex, float normalizedValue)
        {
            OnPluginEqFreqEvt?.Invoke(uid, eqIndex, normalizedValue);
        }
        public void InvokeOnPluginEqQEvent(string uid, int eqIndex, float normalizedValue)
        {
            OnPluginEqQEvt?.Invoke(uid, eqIndex, normalizedValue);
        }
        public void InvokeOnPluginEqGainEvent(string uid, int eqIndex, float normalizedValue)
        {
            OnPluginEqGainEvt?.Invoke(uid, eqIndex, normalizedValue);
        }
        public void InvokeOnPluginEqSlopeEvent(string uid, int eqIndex, float normalizedValue)
        {
            OnPluginEqSlopeEvt?.Invoke(uid, eqIndex, normalizedValue);
        }
        public void InvokeOnPluginEqShapeEvent(string uid, int eqIndex, int shapeEnum)
        {
            OnPluginEqShapeEvt?.Invoke(uid, eqIndex, shapeEnum);
        }

        // Compressor Events
        // Compressor On 
        public delegate void OnPluginCompressorOnEvent(string uid, bool onOff);
        /// <summary>
        /// Compressor events are all forwarded unfiltered. Unlike plugin volume, pan and proximity,
        /// a repeated parameter value reaches subscribers every time it arrives.
        /// </summary>
        public event OnPluginCompressorOnEvent OnPluginCompressorOnEvt;
        // Compressor Threshold 
        public delegate void OnPluginCompressorThresholdEvent(string uid, float normalizedValue);
        public event OnPluginCompressorThresholdEvent OnPluginCompressorThresholdEvt;
        // Compressor Ratio 
        public delegate void OnPluginCompressorRatioEvent(string uid, float normalizedValue);
        public event OnPluginCompressorRatioEvent OnPluginCompressorRatioEvt;
        // Compressor Knee 
        public delegate void OnPluginCompressorKneeEvent(string uid, float normalizedValue);
        public event OnPluginCompressorKneeEvent OnPluginCompressorKneeEvt;
        // Compressor Attack 
        public delegate void OnPluginCompressorAttackEvent(string uid, float normalizedValue);
        public event OnPluginCompressorAttackEvent OnPluginCompressorAttackEvt;
        // Compressor Release 
        public delegate void OnPluginCompressorReleaseEvent(string uid, float normalizedValue);
        public event OnPluginCompressorReleaseEvent OnPluginCompressorReleaseEvt;
        // Compressor Mix 
        public delegate void OnPluginCompressorMixEvent(string uid, float normalizedValue);
        public event OnPluginCompressorMixEvent OnPluginCompressorMixEvt;
        // Compressor Make Up 
        public delegate void OnPluginCompressorMakeUpEvent(string uid, float normalizedValue);
        public event OnPluginCompressorMakeUpEvent OnPluginCompressorMakeUpEvt;
        // Compressor Mojo 
        public delegate void OnPluginCompressorMojoEvent(string uid, bool onOff);
        public event OnPluginCompressorMojoEvent OnPluginCompressorMojoEvt;
        // Compressor Crush 
        public delegate void OnPluginCompressorCrushEvent(string uid, bool onOff);
        public event OnPluginCompressorCrushEvent OnPluginCompressorCrushEvt;
        // Compressor Type 
        public delegate void OnPluginCompressorTypeEvent(string uid, int compressorTypeEnum);
        public event OnPluginCompressorTypeEvent OnPluginCompressorTypeEvt;
        // Compressor Arch 
        public delegate void OnPluginCompressorArchEvent(string uid, int archTypeEnum);
        public event OnPluginCompressorArchEvent OnPluginCompressorArchEvt;
        // Compressor Link 
        public delegate void OnPluginCompressorLinkEvent(string uid, bool onOff);
        public event OnPluginCompressorLinkEvent OnPluginCompressorLinkEvt;
        // Compressor GainRedValues 
        public delegate void OnPluginCompressorGainRedEvent(string uid, string leftRight);
        /// <summary>
        /// Gain reduction for both sides arrives as a single string in leftRight and is not split
        /// here.
        /// </summary>
        public event OnPluginCompressorGainRedEvent OnPluginCompressorGainRedEvt;
        // Compressor Status 
        public delegate void OnPluginCompressorStatusEvent(string uid, string statusString);
        public event OnPluginCompressorStatusEvent OnPluginCompressorStatusEvt;
        // Compressor Auto MakeUp 
        public delegate void OnPluginCompressorAutoMakeUpEvent(string uid, bool onOff);
        public event OnPluginCompressorAutoMakeUpEvent OnPluginCompressorAutoMakeUpEvt;


        /// <summary>
        /// Each Invoke method in this group uses ?., so a message with no subscribers is silently
        /// discarded. Handlers run synchronously on the caller's thread. If one throws, later
        /// handlers do not run and the exception reaches the caller.
        /// </summary>
        public void InvokeOnPluginCompressorOnEvt(string uid, bool onOff)
        {
            OnPluginCompressorOnEvt?.Invoke(uid, onOff);
        }
        public void InvokeOnPluginCompressorThreshold(string uid, float normalizedValue)
        {
            OnPluginCompressorThresholdEvt?.Invoke(uid, normalizedValue);
        }
        public void InvokeOnPluginCompressorRatio(string uid, float normalizedValue)
        {
            OnPluginCompressorRatioEvt?.Invoke(uid, normalizedValue);
        }
        public void InvokeOnPluginCompressorKnee(string uid, float normalizedValue)
        {
            OnPluginCompressorKneeEvt?.Invoke(uid, normalizedValue);
        }
        public void InvokeOnPluginCompressorAttack(string uid, float normalizedValue)
        {
            OnPluginCompressorAttackEvt?.Invoke(uid, normalizedValue);
        }
        public void InvokeOnPluginCompressorRelease(string uid, float normalizedValue)
        {
            OnPluginCompressorReleaseEvt?.Invoke(uid, normalizedValue);
        }
        public void InvokeOnPluginCompressorMix(string uid, float normalizedValue)
        {
            OnPluginCompressorMixEvt?.Invoke(uid, normalizedValue);
        }
        public void InvokeOnPluginCompressorMakeUp(string uid, float normalizedValue)
        {
            OnPluginCompressorMakeUpEvt?.Invoke(uid, normalizedValue);
        }
        public void InvokeOnPluginCompressorMojo(string uid, bool onOff)
        {
            OnPluginCompressorMojoEvt?.Invoke(uid, onOff);
        }
        public void InvokeOnPluginCompressorCrush(string uid, bool onOff)
        {
            OnPluginCompressorCrushEvt?.Invoke(uid, onOff);
        }
        public void InvokeOnPluginCompressorType(string uid, int compressorTypeEnum)
        {
            OnPluginCompressorTypeEvt?.Invoke(uid, compressorTypeEnum);
        }
        public void InvokeOnPluginCompressorArch(string uid, int archTypeEnum)
        {
            OnPluginCompressorArchEvt?.Invoke(uid, archTypeEnum);
        }
        public void InvokeOnPluginCompressorLink(string uid, bool onOff)
        {
            OnPluginCompressorLinkEvt?.Invoke(uid, onOff);
        }
        public void InvokeOnPluginCompressorGainRed(string uid, string leftRight)
        {
            OnPluginCompressorGainRedEvt?.Invoke(uid, leftRight);
        }
        public void InvokeOnPluginCompressorStatusEvt(string uid, string statusString)
        {
            OnPluginCompressorStatusEvt?.Invoke(uid, statusString);
        }
        public void InvokeOnPluginCompressorAutoMakeUpEvt(string uid, bool onOff)
        {
            OnPluginCompressorAutoMakeUpEvt?.Invoke(uid, onOff);
        }


        // Utility Plugin Events
        // Plugin Volume
        public delegate void OnPluginVolumeEvent(string uid, float value);
        /// <summary>
        /// Plugin volume, pan and proximity go through the dedup path below. Pan width, solo, mute
        /// and the other utility events pass straight through.
        /// </summary>
        public event OnPluginVolumeEvent OnPluginVolumeEvt;
        // Plugin Pan
        public delegate void OnPluginPanEvent(string uid, float value);
        public event OnPluginPanEvent OnPluginPanEvt;
        // Plugin Proximity
        public delegate void OnPluginProximityEvent(string uid, float value);
        public event OnPluginProximityEvent OnPluginProximityEvt;
        // Plugin PanWidth
        public delegate void OnPluginPanWidthEvent(string uid, float value);
        public event OnPluginPanWidthEvent OnPluginPanWidthEvt;
        // Plugin Solo
        public delegate void OnPluginSoloEvent(string uid, bool onOff);
        public event OnPluginSoloEvent OnPluginSoloEvt;
        // Plugin Mute
        public delegate void OnPluginMuteEvent(string uid, bool onOff);
        public event OnPluginMuteEvent OnPluginMuteEvt;
        // Plugin Details
        public delegate void OnPluginDetailsEvent(string uid,string trackName, int channelCount);
        public event OnPluginDetailsEvent OnPluginDetailsEvt;
        // OnGetPluginList
        public delegate void OnGetPluginListEvent(string list);
        public event OnGetPluginListEvent OnGetPluginListEvt;
        // Plugin meter Event
        public delegate void OnPluginMeterEvent(string uid, float leftValuePre, float rightValuePre, float leftValuePost, float rightValuePost);
        /// <summary>
        /// Carries pre and post levels for left and right. Only the post pair takes part in
        /// duplicate detection.
        /// </summary>
        public event OnPluginMeterEvent OnPluginMeterEvt;
        // Plugin FFT Event
        public delegate void OnPluginFFTEvent(string uid, string commaDelimitedArray);
        public event OnPluginFFTEvent OnPluginFFTEvt;
        // TimeCode Event
        public delegate void OnPluginTimeCodeEvent(int hours, int minute, int second);
        public event OnPluginTimeCodeEvent OnPluginTimeCodeEvt;
        // Bars Beats Event
        public delegate void OnPluginBarsBeatsEvent(int measure, int beat, int sixteenth);
        public event OnPluginBarsBeatsEvent OnPluginBarsBeatsEvt;
        // Background Color Event
        public delegate void OnPluginColorEvent(string uid, int ARGB);
        /// <summary>
        /// Colour arrives as one packed int named ARGB and is passed on without unpacking.
        /// </summary>
        public event OnPluginColorEvent OnPluginColorEvt;
        // Ping Event
        public delegate void OnPluginPingEvent(string uid);
        public event OnPluginPingEvent OnPluginPingEvt;

        public void InvokeOnPluginPingEvt(string uid)
        {
            OnPluginPingEvt?.Invoke(uid);
        }

        /// <summary>
        /// Drops a proximity value when the last forwarded one for this uid is under 0.5 s old and
        /// differs by less than pluginXyzTreshold. Example with threshold 0.02: 0.500 is forwarded
        /// at t=10.0, 0.510 at t=10.2 is dropped, and 0.530 at t=10.3 is forwarded. An unchanged
        /// 0.530 at t=10.9 is forwarded too, because 0.6 s have passed.
        /// </summary>
        public void InvokeOnPluginProximity(string uid, float normalizedValue)
        {
            // On the first message for a uid the entry is created and the message always goes
            // through. The entry is overwritten with the rounded value further down.
            if (!lastPluginProximityValue.ContainsKey(uid))
            {
                lastPluginProximityValue.Add(uid, new TimeStampedValue(Time.time, normalizedValue));
            }
            else
            {
                // The window is measured from the last forwarded message, because timestamps are
                // refreshed only when a value is sent, not when one is dropped.
                if (IsTimeWithinThreshold(lastPluginProximityValue[uid].timeStamp)) {
                    // value changes are within a small range. Skip this message
                    if (Mathf.Abs(lastPluginProximityValue[uid].value - normalizedValue) < pluginXyzTreshold) {
                        return;
                    }                   
                }
            }
            // Rounding happens after the comparison, so each incoming raw value is compared with
            // the stored rounded one.
            var roundedValue = RoundValue(normalizedValue);

            OnPluginProximityEvt?.Invoke(uid, roundedValue);
            // Stores the rounded value with the current time, which restarts the window for this
            // uid.
            lastPluginProximityValue[uid] = new TimeStampedValue(Time.time, roundedValue);
        }

        public void InvokeOnPluginColor(string uid, int ARGB)
        {
            OnPluginColorEvt?.Invoke(uid, ARGB);
        }
        public void InvokeOnPluginTimeCode(int hours, int minute, int second)
        {
            OnPluginTimeCodeEvt?.Invoke(hours, minute, second);
        }
        public void InvokeOnPluginBarsBeatsEvent(int measure, int beat, int sixteenth)
        {
            OnPluginBarsBeatsEvt?.Invoke(measure, beat, sixteenth);
        }
        public void InvokeOnPluginFFT(string uid, string valueArray)
        {
            OnPluginFFTEvt?.Invoke(uid, valueArray);
        }
            

        /// <summary>
        /// Post levels are compared for exact equality, so any change, however small, is forwarded.
        /// When the filter is off nothing is compared, but the latest levels are still stored, so
        /// turning the filter back on compares against fresh data.
        /// </summary>
        public void InvokeOnPluginMetering(string uid, float leftValuePre, float rightValuePre, float leftValuePost, float rightValuePost)
        {
            if (filterPluginMeterDuplicate)
            {
                if (!pluginPeakLevel.ContainsKey(uid))
                {
                    pluginPeakLevel.Add(uid, new TimeStampedMeterValue(Time.time, leftValuePost, rightValuePost));
                }
                else
                {
                    // Identical levels are dropped only inside the window. A steady meter with
                    // frequent input is therefore still forwarded about once every 0.5 s.
                    if (IsTimeWithinThreshold(pluginPeakLevel[uid].timeStamp))
                    {
                        // peak level is the same within the time threshold
                        if (pluginPeakLevel[uid].leftValue == leftValuePost && pluginPeakLevel[uid].rightValue == rightValuePost)
                        {
                            return;
                        }
                    }
                }
            }

            OnPluginMeterEvt?.Invoke(uid, leftValuePre, rightValuePre, leftValuePost, rightValuePost);
            // The indexer assignment adds the uid if it is new, which covers the filter-off path
            // where nothing was added above.
            pluginPeakLevel[uid] = new TimeStampedMeterValue(Time.time, leftValuePost, rightValuePost);
        }

        /// <summary>
        /// Same filter as InvokeOnPluginProximity, but with its own per-uid table, so volume and
        /// proximity messages for one uid never suppress each other.
        /// </summary>
        public void InvokeOnPluginVolumeChange(string uid, float normalizedValue)
        {
            if (!lastPluginVolumeValue.ContainsKey(uid))
            {
                lastPluginVolumeValue.Add(uid, new TimeStampedValue(Time.time, normalizedValue));
            }
            else
            {
                // value is within the delay time
                if (IsTimeWithinThreshold(lastPluginVolumeValue[uid].timeStamp)) {
                    // value changes are within a small range. Skip this message
                    if (Mathf.Abs(lastPluginVolumeValue[uid].value - normalizedValue) < pluginXyzTreshold) {
                        return;
                    }
                }
            }
            // Example: 0.73456 becomes Mathf.Round(734.56) / 1000 = 0.735 before it is sent and
            // stored.
            var roundedValue = RoundValue(normalizedValue);

            OnPluginVolumeEvt?.Invoke(uid, roundedValue);
            lastPluginVolumeValue[uid] = new TimeStampedValue(Time.time, roundedValue);
        }
        /// <summary>
        /// Same dedup and rounding as volume, with a separate table. All three plugin filters share
        /// pluginXyzTreshold, so one slider tunes them together.
        /// </summary>
        public void InvokeOnPluginPan(string uid, float normalizedValue)
        {
            if (!lastPluginPanValue.ContainsKey(uid))
            {
                lastPluginPanValue.Add(uid, new TimeStampedValue(Time.time, normalizedValue));
            }
            else
            {
                if (IsTimeWithinThreshold(lastPluginPanValue[uid].timeStamp)) {
                    // value changes are within a small range. Skip this message
                    if (Mathf.Abs(lastPluginPanValue[uid].value - normalizedValue) < pluginXyzTreshold) {
                        return;
                    }
                }
            }
            var roundedValue = RoundValue(normalizedValue);
            OnPluginPanEvt?.Invoke(uid, roundedValue);
            lastPluginPanValue[uid] = new TimeStampedValue(Time.time, roundedValue);
        }
        /// <summary>
        /// Pan width is neither filtered nor rounded, unlike plugin pan.
        /// </summary>
        public void InvokeOnPluginPanWidth(string uid, float value)
        {
            OnPluginPanWidthEvt?.Invoke(uid, value);
        }
        public void InvokeOnPluginMute(string uid, bool onOff)
        {
            OnPluginMuteEvt?.Invoke(uid, onOff);
        }
        public void InvokeOnPluginSolo(string uid, bool onOff)
        {
            OnPluginSoloEvt?.Invoke(uid, onOff);
        }
        /// <summary>
        /// The plugin list is forwarded as a single string without parsing.
        /// </summary>
        public void InvokeOnGetPluginList(string list)
        {
            OnGetPluginListEvt?.Invoke(list);
        }
        public void InvokeOnPluginDetails(string uid, string trackName, int channelCount)
        {
            OnPluginDetailsEvt?.Invoke(uid, trackName, channelCount);
        }



        // Daw and Plugins Events
        // AutoMode
        public delegate void OnAutoModeEvent(int trackIndex, int autoMode);
        public event OnAutoModeEvent OnAutoModeEvt;
        // Transport
        public delegate void OnTransportEvent(int transportEnum, bool onOff);
        public event OnTransportEvent OnTransportEvt;
        // TrackDisplay
        public delegate void OnTrackNameEvent(int trackIndex, string trackName, int displayPosition);
        public event OnTrackNameEvent OnTrackNameEvt;
        // Solo
        public delegate void OnSoloEvent(int trackIndex, bool onOff);
        public event OnSoloEvent OnSoloEvt;
        // Mute
        public delegate void OnMuteEvent(int trackIndex, bool onOff);
        public event OnMuteEvent OnMuteEvt;
        // RecordReady
        public delegate void OnRecordReadyEvent(int trackIndex, bool onOff);
        public event OnRecordReadyEvent OnRecordReadyEvt;
        // Level 
        public delegate void OnPeakLevelEvent(int trackIndex, int leftOrRight, int peakValue);
        /// <summary>
        /// In this event leftOrRight is 1 or 2, because InvokeOnPeakLevel subtracts 1 from it to
        /// index its table.
        /// </summary>
        public event OnPeakLevelEvent OnPeakLevelEvt;
        // LED VPOT
        public delegate void OnVpotLEDRingEvent(int trackIndex, bool vpot_center_led, int vPotMode, int vpot_position);
        public event OnVpotLEDRingEvent OnVpotLEDRingEvt;
        // OnFaderMoved
        public delegate void OnFaderMovedEvent(int trackIndex, float normalizedValue);
        /// <summary>
        /// Fader values are rounded to three decimals and may be filtered out before this event
        /// fires.
        /// </summary>
        public event OnFaderMovedEvent OnFaderMovedEvt;
        // OnCurrentModeUpdate
        public delegate void OnCurrentModeUpdateEvent(int consoleIndex, int currentSendMode);
        public event OnCurrentModeUpdateEvent OnCurrentModeUpdateEvt;
        // OnMasterVolumeFaderMove
        public delegate void OnMasterVolumeFaderMoveEvent(float normalizedValue);
        public event OnMasterVolumeFaderMoveEvent OnAbletonMasterVolumeFaderMoveEvt;
        // OnMasterPan
        public delegate void OnMasterPanEvent(float normalizedValue);
        public event OnMasterPanEvent OnMasterPanEvt;
        // OnNormalizedPan
        public delegate void OnNormalizedPanEvent(int trackIndex, float normalizedValue);
        public event OnNormalizedPanEvent OnNormalizedPanEvt;
        // OnTempo
        public delegate void OnTempoEvent(float Tempo);
        public event OnTempoEvent OnTempoEvt;
        // OnTime
        public delegate void OnTimeEvent(float Time);
        public event OnTimeEvent OnTimeEvt;
        // OnState
        public delegate void OnStateEvent(float Tempo, int overdub);
        public event OnStateEvent OnStateEvt;
        // OnMasterMetering NormalizedDbValue
        public delegate void OnMasterMeteringEvent(int audioChannel, int peakLevel, float normalizedValue);
        public event OnMasterMeteringEvent OnAbletonMasterMeteringEvt;
        // OnAutoModeFlash
        public delegate void OnAutoModeFlashEvent(int trackIndex, int autoMode, bool onOff);
        public event OnAutoModeFlashEvent OnAutoModeFlashEvt;
        // On FlipModeEvent
        public delegate void OnFlipModeEvent(bool onOff);
        public event OnFlipModeEvent OnFlipModeEvt;
        // OnUndo
        public delegate void OnUndoEvent();
        public event OnUndoEvent OnUndoEvt;
        // OnRedo
        public delegate void OnRedoEvent();
        public event OnRedoEvent OnRedoEvt;

        public void InvokeOnUndoEvt()
        {
            OnUndoEvt?.Invoke();
        }
        public void InvokeOnRedoEvt()
        {
            OnRedoEvt?.Invoke();
        }
        /// <summary>
        /// Master metering is forwarded unfiltered, unlike per-track peaks.
        /// </summary>
        public void InvokeOnMasterMeteringEvt(int audioChannel, int peakLevel, float normalizedValue)
        {
            OnAbletonMasterMeteringEvt?.Invoke(audioChannel, peakLevel, normalizedValue);
        }
        public void InvokeOnMasterVolumeFaderMove(float normalizedValue)
        {
            OnAbletonMasterVolumeFaderMoveEvt?.Invoke(normalizedValue);
        }
        public void InvokeOnMasterPan(float normalizedValue)
        {
            OnMasterPanEvt?.Invoke(normalizedValue);
        }
        /// <summary>
        /// Track pan is forwarded without the dedup that is applied to faders.
        /// </summary>
        public void InvokeOnNormalizedPan(int trackIndex, float normalizedValue)
        {
            OnNormalizedPanEvt?.Invoke(trackIndex, normalizedValue);
        }
        public void InvokeOnTempo(float Tempo)
        {
            OnTempoEvt?.Invoke(Tempo);
        }
        /// <summary>
        /// The parameter Time shadows UnityEngine.Time within this method, so Time.time cannot be
        /// used here without qualifying it.
        /// </summary>
        public void InvokeOnTime(float Time)
        {
            OnTimeEvt?.Invoke(Time);
        }
        public void InvokeOnState(float Tempo, int overdub)
        {
            OnStateEvt?.Invoke(Tempo, overdub);
        }
        public void InvokeOnFlipMode(bool isFliped)
        {
            OnFlipModeEvt?.Invoke(isFliped);
        }

        public void InvokeOnAutoModeFlash(int trackIndex, int autoMode, bool onOff)
        {
            OnAutoModeFlashEvt?.Invoke(trackIndex, autoMode, onOff);
        }
        

        public void InvokeOnAutoMode(int trackIndex, int autoMode) 
        {
            OnAutoModeEvt?.Invoke(trackIndex, autoMode);
        }

        public void InvokeOnTransport(int transportEnum, bool onOff)
        {
            OnTransportEvt?.Invoke(transportEnum, onOff);
        }

        public void InvokeOnTrackName(int trackIndex, string trackName, int displayPosition)
        {
            OnTrackNameEvt?.Invoke(trackIndex, trackName, displayPosition);

        }

        public void InvokeOnSolo(int trackIndex, bool onOff)
        {
            OnSoloEvt?.Invoke(trackIndex, onOff);
        }
        public void InvokeOnMute(int trackIndex, bool onOff) 
        {
            OnMuteEvt?.Invoke(trackIndex, onOff);
        }

        public void InvokeOnRecordReady(int trackIndex, bool onOff) 
        {
            OnRecordReadyEvt?.Invoke(trackIndex, onOff);
        }
        /// <summary>
        /// Maps leftOrRight 1 and 2 to columns 0 and 1. When filtering is on, it drops a peak equal
        /// to the last one stored for that slot, with no time window, so an unchanged peak is not
        /// resent while the filter stays on. Example: peaks 5, 5, 7 for track 3 left forward only 5
        /// and 7.
        /// </summary>
        public void InvokeOnPeakLevel(int trackIndex, int leftOrRight, int peakValue)
        {
            // A leftOrRight of 0 gives index -1 and throws IndexOutOfRangeException, and values
            // above 2 throw as well.
            var index = leftOrRight - 1;

            if (filterDawMeterDuplicate && DawChannelPeakLevel[trackIndex, index] == peakValue) {                
                return;
            }
            OnPeakLevelEvt?.Invoke(trackIndex, leftOrRight, peakValue);
            // The peak is stored even when filtering is off, so enabling the filter later compares
            // with the most recent peak.
            DawChannelPeakLevel[trackIndex, index] = peakValue;
        }
        public void InvokeOnVpotLEDRing(int trackIndex, bool vpot_center_led, int vPotMode, int vpot_position)
        {
            OnVpotLEDRingEvt?.Invoke(trackIndex, vpot_center_led, vPotMode, vpot_position);
        }
        /// <summary>
        /// Uses dawFaderTreshold and the same 0.5 s window as the plugin filters, keyed by track
        /// index. Example with resolution 10 (threshold 0.1): 0.40 is forwarded, 0.45 within 0.5 s
        /// is dropped, and 0.52 is forwarded because it differs by 0.12.
        /// </summary>
        public void InvokeOnFaderMoved(int trackIndex, float normalizedValue) 
        {
            if (!lastDawFaderValue.ContainsKey(trackIndex))
            {
                lastDawFaderValue.Add(trackIndex, new TimeStampedValue(Time.time, normalizedValue));
            }
            else
            {
                // value is within the delay time
                if (IsTimeWithinThreshold(lastDawFaderValue[trackIndex].timeStamp)) {
                    // value changes are within a small range. Skip this message
                    if (Mathf.Abs(lastDawFaderValue[trackIndex].value - normalizedValue) < dawFaderTreshold) {
                        return;
                    }
                }
            }
            var roundedValue = RoundValue(normalizedValue);

            OnFaderMovedEvt?.Invoke(trackIndex, roundedValue);
            // The timestamp is refreshed only here. A run of small moves is therefore held back
            // until the total change reaches the threshold, or until 0.5 s have passed since the
            // last send.
            lastDawFaderValue[trackIndex] = new TimeStampedValue(Time.time, roundedValue);
        }
        public void InvokeOnCurrentModeUpdate(int consoleIndex, int currentSendMode) 
        {
            OnCurrentModeUpdateEvt?.Invoke(consoleIndex, currentSendMode);
        }
        

        // Server Events
        // DoAPing
        public delegate void DoAPingEvent(string version, string localIp, int localPort, string targetIp, int targetPort, bool forceConnect, int deviceType, string deviceName);
        /// <summary>
        /// Ping carries connection details and device identity, which are forwarded as given and
        /// not checked here.
        /// </summary>
        public event DoAPingEvent DoAPingEvt;
        // OnMidiMessage
        public delegate void OnMidiMessageEvent(int type, int toolIndex, int index, float normalizedValue);
        public event OnMidiMessageEvent OnMidiMessageEvt;
        // OnGetDawProfile
        public delegate void OnDawProfileEvent(int dawProfile, int consoleCount);
        public event OnDawProfileEvent OnDawProfileEvt;
        // OnDawRequestHeadSetType
        public delegate void OnDawRequestHeadSetTypeEvent();
        public event OnDawRequestHeadSetTypeEvent OnDawRequestHeadSetTypeEvt;
        // dawSendInteractableSpawnList
        public delegate void OnDawSendInteractableSpawnListEvent(string commaDelimitedList);
        public event OnDawSendInteractableSpawnListEvent OnDawSendInteractableSpawnListEvt;
        // dawSendInteractableTransform
        public delegate void OnDawSendInteractableTransformEvent(string commaDelimitedList);
        public event OnDawSendInteractableTransformEvent OnDawSendInteractableTransformEvt;

        /// <summary>
        /// The third argument is named noteIndex here but is passed as the event's index parameter.
        /// </summary>
        public void InvokeOnMidiMessage(int type, int toolIndex, int noteIndex, float normalizedValue)
        {
            OnMidiMessageEvt?.Invoke(type, toolIndex, noteIndex, normalizedValue);
        }
        public void InvokeDoAPingEvt(string version, string localIp, int localPort, string targetIp, int targetPort, bool forceConnect, int deviceType, string deviceName)
        {
            DoAPingEvt?.Invoke(version,localIp,localPort,targetIp,targetPort,forceConnect,deviceType, deviceName);
        }
        public void InvokeOnDawSendInteractableTransformEvt(string seralizedList) 
        { 
            OnDawSendInteractableTransformEvt?.Invoke(seralizedList);
        }
        public void InvokeOnDawSendInteractableSpawnListEvt(string seralizedList)
        {
            OnDawSendInteractableSpawnListEvt?.Invoke(seralizedList);
        }
        public void InvokeOnDawRequestHeadSetType()
        {
            OnDawRequestHeadSetTypeEvt?.Invoke();
        }
        public void InvokeOnDawProfile(int dawProfile, int consoleCount) 
        { 
            OnDawProfileEvt?.Invoke(dawProfile, consoleCount); 
        }



        // Dolby Specific
        // On Midi Message
        public delegate void OnDolbyMidiMessageEvent(string uid, int index, float normalizedValue);
        public event OnDolbyMidiMessageEvent OnDolbyMidiMessageEvt;
        // Dolby Send Sphere List
        public delegate void DolbySendSphereListEvent(string seralizedUid);
        public event DolbySendSphereListEvent DolbySendSphereListEvt;
        // Dolby Send Track Name
        public delegate void DolbySendTrackNameEvent(string uid, string trackName);
        public event DolbySendTrackNameEvent DolbySendTrackNameEvt;

        /// <summary>
        /// Dolby messages are identified by uid and forwarded unfiltered.
        /// </summary>
        public void InvokeOnDolbyMidiMessageEvt(string uid, int index, float normalizedValue)
        {
            OnDolbyMidiMessageEvt?.Invoke( uid,  index,  normalizedValue);
        }

        public void InvokeDolbySendSphereListEvt(string seralizedUid)
        {
            DolbySendSphereListEvt?.Invoke(seralizedUid);
        }

        public void InvokeDolbySendTrackNameEvt(string uid, string trackName)
        {
            DolbySendTrackNameEvt?.Invoke(uid, trackName);
        }


        /// <summary>
        /// Converts a resolution in steps into the smallest change that counts as new: 50 gives
        /// 0.02 and 10 gives 0.1.
        /// </summary>
        private float CalculateThreshold(float sliderValue) 
        { 
            return 1f/ sliderValue;
        }

        /// <summary>
        /// Returns true while no more than duplicateCheckThreshold seconds have passed since
        /// timeStamp. The boundary is inclusive, so exactly 0.5 s still counts as within. Time.time
        /// is scaled game time, so a timeScale of 0 keeps every window open.
        /// </summary>
        private bool IsTimeWithinThreshold(float timeStamp)
        {
            if (Time.time - timeStamp > duplicateCheckThreshold) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds to three decimals: 0.12345 becomes 123.45, then 123, then 0.123. Because of float
        /// division, the result is the nearest float to that decimal, not an exact decimal.
        /// </summary>
        private float RoundValue(float normalizedValue)
        {
            return Mathf.Round(normalizedValue * 1000f) / 1000f;
        }


        /// <summary>
        /// Rounds the slider to a whole number, shows it, derives the new threshold and saves it.
        /// For example, 37.6 becomes 38, giving a threshold of about 0.0263. The saved value is
        /// what SetDawFaderResolutionSliderValue restores on the next launch.
        /// </summary>
        public void AdjustDawFaderResolution(Slider slider) 
        {
            dawFaderResolution = Mathf.Round(slider.value);
            dawFaderResolutionValueDisplay.text = dawFaderResolution.ToString();
            dawFaderTreshold = CalculateThreshold(dawFaderResolution);
            PlayerPrefs.SetFloat(PlayerPreferenceDawFaderResolutionKey, dawFaderResolution);
        }
        /// <summary>
        /// Same as AdjustDawFaderResolution, but for the shared plugin threshold. The new threshold
        /// applies from the next comparison, and the stored last values are kept.
        /// </summary>
        public void AdjustPluginXYZResolution(Slider slider) 
        {
            pluginxyzResolution = Mathf.Round(slider.value);
            pluginXYZResolutionValueDisplay.text = pluginxyzResolution.ToString();
            pluginXyzTreshold = CalculateThreshold(pluginxyzResolution);
            PlayerPrefs.SetFloat(PlayerPreferencePluginXYZResolutionKey, pluginxyzResolution);

        }
        /// <summary>
        /// The change takes effect on the next InvokeOnPeakLevel call. Stored peaks are kept, so
        /// re-enabling the filter compares with the latest stored value.
        /// </summary>
        public void ToggleDawMeterDuplicateFilter(Toggle toggle) 
        {
            filterDawMeterDuplicate = toggle.isOn;
            PlayerPrefs.SetInt(PlayerPreferenceFilterConsoleMeterDuplicateKey, ConvertBoolToInt(toggle.isOn));
        }
        /// <summary>
        /// Sets the plugin meter filter and saves it as 1 or 0, which SetToggleStartingValues reads
        /// back at startup.
        /// </summary>
        public void ToggledPluginMeterDuplicateFilter(Toggle toggle) 
        {
            filterPluginMeterDuplicate = toggle.isOn;
            PlayerPrefs.SetInt(PlayerPreferenceFilterPluginMeterDuplicateKey, ConvertBoolToInt(toggle.isOn));
        }

        /// <summary>
        /// Pairs with ConvertIntToBool to store toggles as 1 or 0 in PlayerPrefs.
        /// </summary>
        private int ConvertBoolToInt(bool onOff)
        {
            if (onOff) {
                return 1;
            }
            return 0;

        }
        /// <summary>
        /// Only exactly 1 reads as true; 0, negative numbers and any other value read as false.
        /// </summary>
        private bool ConvertIntToBool(int onOff)
        {
            if (onOff == 1) {
                return true;
            }
            return false;
        }
    }

    


}
