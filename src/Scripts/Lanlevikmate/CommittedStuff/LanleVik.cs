/*
 * Provides shared helpers for Unity components that talk to a control room over OSC. Subclasses of
 * LanlevikNetworkBase use it to turn flat JSON-like strings into arrays or key/value dictionaries,
 * to read typed arguments from an OscMessage, and to unpack packed ARGB colours. NetworkSwitcher
 * only holds local and target endpoints, and TrackInfo is a serializable record for each remote
 * track.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace LanleVik.Network {

    public class NetworkSwitcher : MonoBehaviour {
        public int localPort;
        public string localIP;
        public int targetPort;
        public string targetIp;
    }

    // 1. LanleVik Control Room과 OSC 통신을 프로토타입으로 제작
    public class LanlevikNetworkBase : MonoBehaviour {
        protected const string companyPrefix = "ControlRoom";

        private string[] EQsplitedArray;
        private string[] temporaryCompressorArray;
        private string[] temporaryCompressorSubArray;

        protected int ConvertBoolToInt(bool onOff) {
            if (onOff == true) {
                return 1;
            }
            else {
                return 0;
            }
        }

        /// <summary>
        /// Only exactly 1 maps to true, so values such as 2 or -1 give false.
        /// </summary>
        protected bool ConvertIntToBool(int onOff) {
            if (onOff == 1) {
                return true;
            }
            else {
                return false;
            }

        }

        // Json형태의 continuous Aray를 Json형태로 재 정렬하여 정렬된 Array출력, end parenthesis base
        protected string[] RegexSplitJson(string seralizedData) {
            // Splits after every '}' that is not followed by ',' or ']', and the brace stays on
            // the left piece. For example, "{a}{b}" gives "{a}" and "{b}", while "{a},{b}" stays
            // whole.
            return Regex.Split(seralizedData, "(?<=[}])(?![,])(?!(]))");
        }

        // Json형태의 continuous Aray를 Json형태로 재 정렬하여 정렬된 Array출력, comma base
        protected string[] RegexSplitPluginEQJson(string seralizedData) {
            // Splits after each "}," and then strips the braces and the
            // Band/Freq/Q/Gain/Slope/Shape labels, so each element keeps only its values. The
            // array lives in a field, so each call replaces the array returned by the previous
            // call.
            EQsplitedArray = Regex.Split(seralizedData, "(?<=},)");
            for (int i = 0; i < EQsplitedArray.Length; i++) {
                EQsplitedArray[i] = EQsplitedArray[i].Replace("{", "").Replace("},", "").Replace("}", "").Replace("Band: ", "").Replace("Freq: ", "").Replace("Q: ", "")
                .Replace("Gain: ", "").Replace("Slope: ", "").Replace("Shape: ", "").Trim();
            }
            return EQsplitedArray;
        }

        Dictionary<string, string> CompressorSplitDict = new Dictionary<string, string>();
        /// <summary>
        /// Every call clears and refills this one shared dictionary and returns it, so an earlier
        /// result changes on the next call. Add throws if a key repeats within one input.
        /// </summary>
        protected Dictionary<string, string> RegexSplitPluginCompressorJson(string seralizedData) {
            CompressorSplitDict.Clear();
            string temporarySeralizedString = seralizedData.Replace("{", "").Replace("}", "");
            temporaryCompressorArray = temporarySeralizedString.Split(',');
            for (int i = 0; i < temporaryCompressorArray.Length; i++) {
                temporaryCompressorSubArray = temporaryCompressorArray[i].Split(':');
                // Pieces with no ':' are skipped. If a value itself has a colon, only the text
                // before that colon is kept, because only element 1 is used.
                if (temporaryCompressorSubArray.Length > 1 && temporaryCompressorSubArray[0] != null && temporaryCompressorSubArray[1] != null) {
                    CompressorSplitDict.Add(temporaryCompressorSubArray[0].Trim(), temporaryCompressorSubArray[1].Trim());
                }
            }
            return CompressorSplitDict;
        }

        protected float GetFloatValue(int index, OscMessage incomingMessage) {
            float value = -1;
            incomingMessage.TryGet(index, out value);
            return value;
        }

        protected bool GetBoolValue(int index, OscMessage incomingMessage) {
            bool temporaryBool;
            incomingMessage.TryGet(index, out temporaryBool);
            return temporaryBool;
        }

        protected int GetIntValue(int index, OscMessage incomingMessage) {
            int temporaryInt;
            incomingMessage.TryGet(index, out temporaryInt);
            return temporaryInt;
        }

        protected string GetStringValue(int index, OscMessage incomingMessage) {
            string incomingData = "";
            incomingMessage.TryGet(index, ref incomingData);

            return incomingData;
        }

        /// <summary>
        /// Each cast to byte keeps the low 8 bits of the shift. For example, 0x80FF0000 gives alpha
        /// 128, red 255, green 0 and blue 0.
        /// </summary>
        protected Color UIntToColor32(uint color) {
            byte alpha = (byte)(color >> 24);
            byte red = (byte)(color >> 16);
            byte green = (byte)(color >> 8);
            byte blue = (byte)(color >> 0);
            return new Color32(red, green, blue, alpha);
        }

    }

    [System.Serializable]
    public class TrackInfo {
        public string trackName;
        public int channelCount;
        public float lastPinTime;
        public bool isVRpluginActived;
        // This is for activating module when arriving at new remote track
        public bool isVRcontrolingThis;

        /// <summary>
        /// The two VR flags are not set here and so start false.
        /// </summary>
        public TrackInfo(string trackName, int channelCount, float lastPinTime) {
            this.trackName = trackName;
            this.channelCount = channelCount;
            this.lastPinTime = lastPinTime;
        }
    }
}
