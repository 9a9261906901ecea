/*
 * Before the first scene loads, sets the current thread's culture to invariant so number
 * formatting and parsing ignore the system locale.
 */
using UnityEngine;
using System.Threading;
using System.Globalization;

public static class FixCultureRuntime
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void FixCulture()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
    }
}
