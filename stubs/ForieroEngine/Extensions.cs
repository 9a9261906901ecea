// Stand-in for MIDIUnified (ForieroEngine MIDI plug-in): the ForieroEngine.Extensions helpers its callers use.
using System.Collections.Generic;
using UnityEngine;

namespace ForieroEngine.Extensions
{
    public static class ForieroExtensions
    {
        // The first `count` items, padded with default values when there are fewer.
        public static IEnumerable<T> TakeOrDefault<T>(this IEnumerable<T> source, int count)
        {
            foreach (var item in source)
            {
                if (count-- <= 0) yield break;
                yield return item;
            }
            for (; count > 0; count--) yield return default;
        }

        public static void SetSize(this RectTransform rectTransform, Vector2 size) => rectTransform.sizeDelta = size;
    }
}
