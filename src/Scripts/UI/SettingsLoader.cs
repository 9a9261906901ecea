/*
 * Button hook that loads saved files through GameFileManager.Load.
 */
using LanleVik;
using UnityEngine;

public class SettingsLoader : MonoBehaviour
{
    public Transform detailsParent;

    public void LoadSettings()
    {
        GameFileManager.Load();
    }
}
