/*
 * One device entry in the MIDI picker; MidiSelectionUI fills in its fields, handles its clicks and
 * updates connected and the image color.
 */
using UnityEngine;
using UnityEngine.UI;
using ForieroEngine.MIDIUnified.Plugins;

public class MidiSelectionUIDeviceButton : MonoBehaviour
{
    public enum Device { IN, OUT }
    public MidiSelectionUI midiSelectionUI;
    public Device device;
    public Text text;
    public Image image;
    public bool connected;

    public void OnClick()
    {
        midiSelectionUI.OnDeviceClick(this);
    }
}
