/*
 * Builds the MIDI device picker. Once the MIDI layer and the virtual ports are ready, it creates
 * one button per input and output device, leaves out ports that DefaultVirtualPorts reports as
 * virtual, and colors each button by whether that device is already connected. Clicks come back
 * from MidiSelectionUIDeviceButton to OnDeviceClick, which connects or disconnects by device name
 * and stores the connections after each change. Refresh rescans the system and rebuilds every
 * button, and quitting closes the virtual ports.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ForieroEngine.MIDIUnified;
using ForieroEngine.MIDIUnified.Plugins;
using ForieroEngine.Extensions;
using System.Collections.Generic;
using LanleVik;

public class MidiSelectionUI : MonoBehaviour
{
    [SerializeField] private HubDawProfileManager hubDawProfileManager;
    public RectTransform midiPanel;
    public RectTransform inPanel, outPanel;
    [SerializeField] private GameObject loadingScreen;
    public Color connectedColor, disconnectedColor;
    public GameObject PREFAB_MidiDeviceButton;

    /// <summary>
    /// Working copies that Init resets from the public minWidth and minHeight and then applies as
    /// the panel size.
    /// </summary>
    int _minWidth = 600;
    int _minHeight = 100;
    public int minWidth = 600;
    public int widthMargin = 10;
    public int minHeight = 100;
    public List<MidiSelectionUIDeviceButton> INs = new List<MidiSelectionUIDeviceButton>();
    public List<MidiSelectionUIDeviceButton> OUTs = new List<MidiSelectionUIDeviceButton>();

    /// <summary>
    /// Runs as a coroutine: it waits frame by frame until initialization is done, then waits one
    /// more frame before building the buttons.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitWhile(IsStillInitializing);
        yield return null;
        Init();
    }

    /// <summary>
    /// Polled by WaitWhile every frame; it shows the loading screen while waiting, and Init hides
    /// it again.
    /// </summary>
    bool IsStillInitializing()
    {
        if (!MIDI.initialized || !LanleVik.Utilities.MidiVirtualPortCreator.Instance.isVirtualPortCreated)
        {
            loadingScreen.SetActive(true);
            return true;
        }
        return false;
    }

    private void OnApplicationQuit()
    {
        CloseVirtualPorts();
    }

    private void CloseVirtualPorts()
    {
        MidiINPlugin.CloseVirtualPorts(false);
        MidiOUTPlugin.CloseVirtualPorts(false);
    }

    void Init()
    {
        // Destroys the buttons from any earlier build so that repeated Init calls from Refresh
        // don't stack duplicates; the lists are replaced at once, although the Destroy calls take
        // effect later in the frame.
        foreach (MidiSelectionUIDeviceButton button in INs)
        {
            Destroy(button.gameObject);
        }
        foreach (MidiSelectionUIDeviceButton button in OUTs)
        {
            Destroy(button.gameObject);
        }
        INs = new List<MidiSelectionUIDeviceButton>();
        OUTs = new List<MidiSelectionUIDeviceButton>();

        _minHeight = minHeight;
        _minWidth = minWidth;
        for (int i = 0; i < MidiINPlugin.GetDeviceCount(); i++)
        {
            // An input is skipped if its name is a virtual out port; the output loop below applies
            // the mirrored check, skipping virtual in ports.
            if (!DefaultVirtualPorts.IsPortVirtualOutPort(MidiINPlugin.GetDeviceName(i)))
            {
                GameObject go_button = Instantiate(PREFAB_MidiDeviceButton);
                go_button.transform.SetParent(inPanel, false);
                MidiSelectionUIDeviceButton button = go_button.GetComponent<MidiSelectionUIDeviceButton>();
                button.device = MidiSelectionUIDeviceButton.Device.IN;
                button.midiSelectionUI = this;
                button.text.text = MidiINPlugin.GetDeviceName(i);
                bool connected = false;
                // Matches by exact name against the plugin's connected list and doesn't stop at
                // the first hit, so if two devices share a name, both show as connected.
                foreach (MidiDevice md in MidiINPlugin.connectedDevices)
                {
                    if (md.name == button.text.text)
                    {
                        connected = true;
                    }
                }
                // The button keeps its own flag, and OnDeviceClick reads that flag instead of
                // asking the plugin again.
                button.connected = connected;
                if (connected) button.image.color = connectedColor;
                else button.image.color = disconnectedColor;
                INs.Add(button);
            }
        }

        for (int i = 0; i < MidiOUTPlugin.GetDeviceCount(); i++)
        {
            if (!DefaultVirtualPorts.IsPortVirtualInPort(MidiOUTPlugin.GetDeviceName(i)))
            {
                GameObject go_button = Instantiate(PREFAB_MidiDeviceButton);
                go_button.transform.SetParent(outPanel, false);
                MidiSelectionUIDeviceButton button = go_button.GetComponent<MidiSelectionUIDeviceButton>();
                button.device = MidiSelectionUIDeviceButton.Device.OUT;
                button.midiSelectionUI = this;
                button.text.text = MidiOUTPlugin.GetDeviceName(i);
                bool connected = false;
                foreach (MidiDevice md in MidiOUTPlugin.connectedDevices)
                {
                    if (md.name == button.text.text)
                    {
                        connected = true;
                    }
                }
                button.connected = connected;
                if (connected) button.image.color = connectedColor;
                else button.image.color = disconnectedColor;
                OUTs.Add(button);
            }
        }

        //GRAPHIC
        midiPanel.SetSize(new Vector2(_minWidth, _minHeight));

        //CHECK Duplicate:
        hubDawProfileManager.CheckPortDuplicate();

        // Hidden only after every button exists, even if the wait in Start never showed it.
        loadingScreen.SetActive(false);
    }

    /// <summary>
    /// A connected button is always disconnected. An unconnected one turns connected only if
    /// ConnectDeviceByName returns non-null, so a failed connect leaves the flag and color
    /// unchanged and stores nothing.
    /// </summary>
    public void OnDeviceClick(MidiSelectionUIDeviceButton button)
    {
        if (button.connected)
        {
            switch (button.device)
            {
                case MidiSelectionUIDeviceButton.Device.IN:

                    MidiINPlugin.DisconnectDeviceByName(button.text.text, false);
                    button.image.color = disconnectedColor;
                    button.connected = false;

                    // Saves the current connection set right after the change.
                    MidiINPlugin.StoreConnections();

                    break;
                case MidiSelectionUIDeviceButton.Device.OUT:

                    MidiOUTPlugin.DisconnectDeviceByName(button.text.text, false);
                    button.image.color = disconnectedColor;
                    button.connected = false;

                    MidiOUTPlugin.StoreConnections();

                    break;
            }

        }
        else
        {

            switch (button.device)
            {
                case MidiSelectionUIDeviceButton.Device.IN:

                    if (MidiINPlugin.ConnectDeviceByName(button.text.text, false) != null)
                    {
                        button.image.color = connectedColor;
                        button.connected = true;

                        MidiINPlugin.StoreConnections();

                    }

                    break;
                case MidiSelectionUIDeviceButton.Device.OUT:

                    if (MidiOUTPlugin.ConnectDeviceByName(button.text.text, false) != null)
                    {
                        button.image.color = connectedColor;
                        button.connected = true;

                        MidiOUTPlugin.StoreConnections();

                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Sends all-sound-off and then reset-all-controllers through MidiOut; device connections are
    /// left as they are.
    /// </summary>
    public void Reset()
    {
        MidiOut.AllSoundOff(-1);
        MidiOut.ResetAllControllers(-1);
    }

    /// <summary>
    /// Rescans MIDI input and output first, so Init lists the current devices.
    /// </summary>
    public void Refresh()
    {
        MIDI.RefreshMidiIO();
        Init();
    }
}
