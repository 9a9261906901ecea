/*
 * Groups a plugin message address, an integer touch state and a float normalized value into one
 * struct filled by its constructor.
 */
using UnityEngine;


public struct PluginMessageBundle
{
    public string pluginMessageAddress;
    public int touchState;
    public float normalizedValue;

    public PluginMessageBundle(string pluginMessageAddress, int touchState, float normalizedValue) 
    {
        this.pluginMessageAddress = pluginMessageAddress;
        this.touchState = touchState;
        this.normalizedValue = normalizedValue;
    }

}
