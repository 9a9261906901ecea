/*
 * Logs Unity's persistent data path once, when the object starts.
 */
using UnityEngine;

public class ShowPersistentDataPath : MonoBehaviour
{
    void Start()
    {
        Debug.Log("App DataPath: " + Application.persistentDataPath);
    }
}
