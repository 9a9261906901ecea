using UnityEngine;

/// <summary>
/// Creates a game object that is used to run API requests.
/// </summary>
public class WpApi_CoroutineCaller : MonoBehaviour
{
    /// <summary>
    /// Each call makes a separate game object. Pass it to WpApi_Methods.Destroy once its request is
    /// done.
    /// </summary>
    public static WpApi_CoroutineCaller Create()
    {
        return new GameObject("WpApi_CoroutineCaller").AddComponent<WpApi_CoroutineCaller>();
    }
}

/// <summary>
/// Helpers for the API callers.
/// </summary>
public static class WpApi_Methods
{
    /// <summary>
    /// Removes the caller's game object once it is no longer needed.
    /// </summary>
    public static void Destroy (WpApi_CoroutineCaller caller)
    {
        // Destroys the whole game object, not just the component.
        GameObject.Destroy(caller.gameObject);
    }
}
