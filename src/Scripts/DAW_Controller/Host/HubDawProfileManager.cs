/*
 * Drives a DAW connection panel for a MIDI hub: it fills dropdowns for the DAW profile, the MCU
 * model and connection, the console count and the MIDI ports, and builds the matching
 * DawControllerBase for the chosen profile. Port choices are checked on every update so that
 * HUI/MCU ports and general MIDI ports never share a name, and the connect button is enabled only
 * when no clash is found. Connection results come back through OnHUIConnected, which sets the
 * master indicator and locks or unlocks the selections. General MIDI flows both ways: hub events
 * are turned into short messages on the selected out device, and input from the selected in device
 * is looked up in the note map and forwarded to the hub.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using LanleVik;
using LanleVik.Profiles;

using UnityEngine.UI;
using ForieroEngine.MIDIUnified;
using System.Linq;
using ForieroEngine.MIDIUnified.SysEx;
using ForieroEngine.MIDIUnified.SysEx.HostControl;
using UnityEngine.Analytics;
using ForieroEngine.MIDIUnified.Plugins;
using System;
using LanleVik.UI;
using LanleVik.Utilities;

/// <summary>
/// Single persistent instance; setup waits in Init until the MIDI layer reports it is initialized,
/// so nothing reads device lists before they exist.
/// </summary>
public class HubDawProfileManager : MonoBehaviour
{
    [SerializeField] Dropdown DAWDropDown;

    [SerializeField] Image MasterConnectionIndicator;
    /// <summary>
    /// Port selector groups, one per console; index 0 serves one console, and indices 0 and 1 serve
    /// two, so the list needs at least two entries for the two-console setting.
    /// </summary>
    [SerializeField] List<PortGroup> portGroups = new List<PortGroup>();

    [SerializeField] Toggle virtualPortToggle;

    [SerializeField] Dropdown NumberOfTrackDropDown;

    [SerializeField] Dropdown mcuModeDropDown;
    [SerializeField] GameObject mcuOptions;
    [SerializeField] Dropdown mcuConnectionModeDropDown;

    [SerializeField] Button connectButton;
    [SerializeField] Button DisconnectButton;
    [SerializeField] Button ChallengeButton;
    [SerializeField] Button ResetButton;

    [SerializeField] Dropdown MidiOutPort;
    [SerializeField] Dropdown MidiInPort;

    [SerializeField] Text MidiOutPortWarningText;
    [SerializeField] Text MidiInPortWarningText;

    [SerializeField] HUBSettingsPanel settingsPanel;

    [SerializeField] GameObject HuiMCUOptions;
    [SerializeField] GameObject AbletonOSCOptions;
    [SerializeField] GameObject MidiOnlyOptions;

    /// <summary>
    /// Receives short messages from MidiInput.singleton once Init has registered it as a generator;
    /// InBoundMidiEvent filters and routes them.
    /// </summary>
    MidiEvents midiEvents = new MidiEvents();
    /// <summary>
    /// Current in and out port names offered to the HUI/MCU port groups, taken from either the
    /// virtual or the physical list depending on useVirtualPort.
    /// </summary>
    List<string> HuiMcuInPortOptions = new List<string>();
    List<string> HuiMcuOutPortOptions = new List<string>();

    /// <summary>
    /// When false, GetConsoleCount reports one console whatever the dropdown says; updated from the
    /// hub through OnHeadSetType.
    /// </summary>
    [SerializeField] bool isHeadSetARift = true;

    public AbletonManager abletonManager;
    public HUBMain hubMain;
    /// <summary>
    /// -1 after SetCurrentlySelectMidiDevice means the dropdown text matched no device; outbound
    /// sends then target -1 and inbound messages tagged -1 are dropped.
    /// </summary>
    public int selectedMidiOutDeviceId = 0;
    public int selectedMidiInDeviceId = 0;
    public bool midiUnifiedDebugLog = false;

    /// <summary>
    /// Chooses between virtual and physical ports for the HUI/MCU groups; Start sets it to true, so
    /// the serialized value does not survive into play.
    /// </summary>
    [SerializeField] private bool useVirtualPort;

    /// <summary>
    /// Virtual port name to device id, filled by SetVirtualInPortDeviceID and
    /// SetVirtualOutPortDeviceID and searched after the physical device lists when a name is
    /// resolved.
    /// </summary>
    public Dictionary<string, int> virtualInPortDeviceId = new Dictionary<string, int>();
    public Dictionary<string, int> virtualOutPortDeviceId = new Dictionary<string, int>();

    /// <summary>
    /// Null while the MIDI-only profile is selected; every use below checks for null or reaches it
    /// only through a non-MidiOnly profile.
    /// </summary>
    public DawControllerBase dawController;

    public UnityEvent SelectedProToolsEvent;
    public UnityEvent SelectedAbletonEvent;
    public UnityEvent SelectedMidiToolsEvent;
    public UnityEvent AttemptedProToolsConnectEvent;


    /// <summary>
    /// Limits the success analytics event to the first positive indicator of this session, no
    /// matter how often a connection succeeds.
    /// </summary>
    private bool hasAlreadySuccessfullyConnectedDAW = false;
    private Dictionary<string, object> connectedDAWSuccessfulDict = new Dictionary<string, object>();
    private const string DawSelectionPlayerPref = "LastDawSelected";
    /// <summary>
    /// Lifetime success count, read from PlayerPrefs in Start and written back on each reported
    /// success.
    /// </summary>
    private int timesConnectedDAWSuccessful;
    public static HubDawProfileManager Instance;

    /// <summary>
    /// A second instance destroys its own GameObject and returns before DontDestroyOnLoad, so only
    /// the first survives scene loads.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Lets the player keep updating without focus, so MIDI traffic with the DAW continues
        // while another window is active.
        Application.runInBackground = true;
    }

    /// <summary>
    /// Runs on every OnEnable. The order matters: the DAW dropdown is filled and its controller
    /// built first, and PopulateNumberOfTrackOptions already calls UpdatePortOptions, so the later
    /// UpdatePortOptions call rebuilds the port lists a second time.
    /// </summary>
    IEnumerator Init()
    {
        yield return new WaitWhile(() => { return !MIDI.initialized; });

        PopulateDawProfileSelections();
        PopulateMCUmodeOptions();
        PopulateMCUconnectionOptions();
        PopulateNumberOfTrackOptions();
        UpdatePortOptions();
        ToggleDisconnectChallengeAndResetButton(false);

        // Registered only after MIDI is ready; UnSubscribleFromEvent removes the same handler and
        // generator when the component is disabled.
        midiEvents.ShortMessageEvent += InBoundMidiEvent;
        midiEvents.AddGenerator(MidiInput.singleton);

        if (settingsPanel)
        {
            settingsPanel.LoadFromSettings();
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // Overrides the serialized flag, so the virtual-port path is the starting state each run.
        useVirtualPort = true;

        timesConnectedDAWSuccessful = PlayerPrefs.GetInt("timesConnectedDAWSuccessful");
    }

    private void OnEnable()
    {
        StartCoroutine(Init());
        SubscribeToEvents();
    }

    void OnDisable()
    {
        // Drops any live DAW connection before the hub event handlers are removed, so a disabled
        // panel leaves no open hosts.
        DisconnectDaw();
        UnSubscribleFromEvent();
    }

    void OnApplicationQuit()
    {
        DisconnectDaw();
    }

    private void SubscribeToEvents()
    {
        // HubInbound_S.Instance must already exist when this component is enabled, because it is
        // read here without a null check.
        HubInbound_S.Instance.IsHeadSetRiftEvt += OnHeadSetType;
        HubInbound_S.Instance.RequestDawProfileEvt += RequestDawType;
        HubInbound_S.Instance.GeneralMidiEvt += SendMidiMessage;
    }

    private void UnSubscribleFromEvent()
    {
        midiEvents.ShortMessageEvent -= InBoundMidiEvent;
        midiEvents.RemoveGenerator(MidiInput.singleton);

        HubInbound_S.Instance.IsHeadSetRiftEvt -= OnHeadSetType;
        HubInbound_S.Instance.RequestDawProfileEvt -= RequestDawType;
        HubInbound_S.Instance.GeneralMidiEvt -= SendMidiMessage;
    }

    /// <summary>
    /// Changing the DAW profile always tears down the current connection first, then builds a
    /// controller for the new selection.
    /// </summary>
    public void DawTypeSwapped()
    {
        DisconnectDaw();
        CreateDawController();
    }

    public void ConnectToDaw()
    {
        // The attempt event fires before the null check, so it is raised even in MIDI-only mode
        // where no controller exists to connect.
        AttemptedProToolsConnectEvent.Invoke();

        if (dawController != null)
        {
            dawController.CreateAndConnectHosts();
        }
    }

    public void DisconnectDaw()
    {
        if (dawController != null)
        {
            dawController.DisconnectAllHost();
        }
    }

    /// <summary>
    /// Retires the old controller: it stops listening to events and, if connected, drops its hosts
    /// and turns the indicator red. A new one is then built from the dropdown index cast to
    /// DAWProfile. Any value that is not one of the three cases falls back to MIDI-only without
    /// raising a selection event. The choice is saved to PlayerPrefs and sent out through
    /// RequestDawType.
    /// </summary>
    public void CreateDawController()
    {
        if (dawController != null)
        {
            dawController.UnSubscribleFromEvent();

            if (dawController.IsDawControllerConnected())
            {
                dawController.DisconnectAllHost();
                SetMasterConnectionIndicator(Color.red);
            }
        }

        dawController = null;

        switch ((DAWProfile)DAWDropDown.value)
        {
            case DAWProfile.PROTOOLS_HUI:
                CreateProtoolDawController();
                SelectedProToolsEvent.Invoke();
                break;
            case DAWProfile.Ableton_OSC:
                CreatedAbletonDawController();
                SelectedAbletonEvent.Invoke();
                break;
            case DAWProfile.MidiOnly:
                CreateMidiOnlyDawController();
                SelectedMidiToolsEvent.Invoke();
                break;
            default:
                CreateMidiOnlyDawController();
                break;
        }

        PlayerPrefs.SetInt(DawSelectionPlayerPref, DAWDropDown.value);

        RequestDawType();
    }


    void CreateMCUTestDawController()
    {
        ShowHUIMCUoptions();
        ToggleMcuOptions(true);
    }

    void CreateProtoolDawController()
    {
        dawController = new ProtoolDawController(this);
        ShowHUIMCUoptions();
        ToggleMcuOptions(false);
    }

    void CreatedAbletonDawController()
    {
        dawController = new AbletonDawController(this);
        ShowAbletonOSCOptions();
    }

    /// <summary>
    /// MIDI-only has no controller object; the null here is what RequestDawType and
    /// IsDawControllerConnected read as the MIDI-only state.
    /// </summary>
    void CreateMidiOnlyDawController()
    {
        dawController = null;
        ShowMidiOptions();
    }

    /// <summary>
    /// consoleIndex must be a valid index into portGroups; there is no bounds check.
    /// </summary>
    public string GetInPortName(int consoleIndex)
    {
        return portGroups[consoleIndex].GetInPortName();
    }

    public string GetOutPortName(int consoleIndex)
    {
        return portGroups[consoleIndex].GetOutPortName();
    }

    /// <summary>
    /// Bound to the virtual port toggle; switching rebuilds both the HUI/MCU and general MIDI port
    /// lists.
    /// </summary>
    public void UseVirtualPort(Toggle toggle)
    {
        useVirtualPort = toggle.isOn;
        UpdatePortOptions();
    }

    bool AreWeRunningOnMac()
    {
        bool isOsX = false;

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            isOsX = true;
        }

        return isOsX;
    }

    /// <summary>
    /// Offers both physical and virtual ports in the general MIDI dropdowns, whatever
    /// useVirtualPort says. If the list shrank under the current choice, the value is pulled to the
    /// last entry, e.g. value 4 with 3 options becomes 2, and then the duplicate check runs again.
    /// </summary>
    public void UpdateGeneralMidiPortOptions()
    {
        MidiInPort.options.Clear();
        MidiOutPort.options.Clear();

        MidiInPort.AddOptions(GetNormalINPortOptions());
        MidiInPort.AddOptions(GetVirturalINPortOptions());

        MidiOutPort.AddOptions(GetNormalOUTPortOptions());
        MidiOutPort.AddOptions(GetVirtualOUTPortOptions());

        if (MidiInPort.value >= MidiInPort.options.Count)
        {
            MidiInPort.value = MidiInPort.options.Count - 1;
        }

        if (MidiOutPort.value >= MidiOutPort.options.Count)
        {
            MidiOutPort.value = MidiOutPort.options.Count - 1;
        }

        CheckPortDuplicate();
    }

    /// <summary>
    /// The port groups are hidden first and only those needed for the console setting are shown, so
    /// a drop from two consoles to one hides group 1. Both active groups receive the same option
    /// lists.
    /// </summary>
    public void UpdatePortOptions()
    {
        HuiMcuInPortOptions.Clear();
        HuiMcuOutPortOptions.Clear();

        if (useVirtualPort)
        {
            HuiMcuInPortOptions = GetVirturalINPortOptions();
            HuiMcuOutPortOptions = GetVirtualOUTPortOptions();
        }
        else
        {
            HuiMcuInPortOptions = GetNormalINPortOptions();
            HuiMcuOutPortOptions = GetNormalOUTPortOptions();
        }

        UpdateGeneralMidiPortOptions();

        foreach (var item in portGroups)
        {
            item.gameObject.SetActive(false);
        }

        switch ((ConsoleCount)NumberOfTrackDropDown.value)
        {

            case ConsoleCount.OneConsole:
                portGroups[0].gameObject.SetActive(true);
                portGroups[0].FillInOptions(HuiMcuInPortOptions, HuiMcuOutPortOptions);
                break;
            case ConsoleCount.TwoConsole:
                portGroups[0].gameObject.SetActive(true);
                portGroups[1].gameObject.SetActive(true);
                portGroups[0].FillInOptions(HuiMcuInPortOptions, HuiMcuOutPortOptions);
                portGroups[1].FillInOptions(HuiMcuInPortOptions, HuiMcuOutPortOptions);
                break;
            default:
                break;
        }

        CheckPortDuplicate();
    }

    /// <summary>
    /// Maps the number of connected hosts to UI state. 0 gives the negative color and unlocks the
    /// selections; a count equal to GetConsoleCount gives the positive color; any other positive
    /// count, for example 1 of 2, gives the neutral color. In both non-zero cases the selections
    /// lock and disconnect, challenge and reset are enabled.
    /// </summary>
    public void OnHUIConnected(int successfulConnectionCount)
    {
        if (successfulConnectionCount == 0)
        {
            SetMasterConnectionIndicator(DefaultSettings.IndicatorNegativeColor);
            ToggleSelections(true);
            ToggleDisconnectChallengeAndResetButton(false);
        }
        else if (successfulConnectionCount == GetConsoleCount())
        {
            SetMasterConnectionIndicator(DefaultSettings.IndicatorPositiveColor);
            ToggleSelections(false);
            ToggleDisconnectChallengeAndResetButton(true);
        }
        else if (successfulConnectionCount > 0 && successfulConnectionCount != GetConsoleCount())
        {
            SetMasterConnectionIndicator(DefaultSettings.IndicatorNeturalColor);
            ToggleSelections(false);
            ToggleDisconnectChallengeAndResetButton(true);
        }
    }

    /// <summary>
    /// Bumps the persisted success counter and sends it to Unity Analytics under "timesPressed" in
    /// the custom event.
    /// </summary>
    public void connectedDAWSuccessfulMethod()
    {
        timesConnectedDAWSuccessful++;

        PlayerPrefs.SetInt("timesConnectedDAWSuccessful", timesConnectedDAWSuccessful);
        connectedDAWSuccessfulDict["timesPressed"] = timesConnectedDAWSuccessful;

        Analytics.CustomEvent("ConnectedDAWSuccessful", connectedDAWSuccessfulDict);

        if (Debug.isDebugBuild)
        {
            Debug.Log("ConnectedDAWSuccessfulEvent");
        }
    }

    public void SetMasterConnectionIndicator(Color color)
    {
        // Only the first positive color of a session counts as a success; later positive updates
        // just repaint the indicator.
        if (color == DefaultSettings.IndicatorPositiveColor && !hasAlreadySuccessfullyConnectedDAW)
        {
            connectedDAWSuccessfulMethod();
            hasAlreadySuccessfullyConnectedDAW = true;
        }

        MasterConnectionIndicator.color = color;
    }

    public void ToggleIndividualConnectionIndicator(int consoleIndex, bool OnOff)
    {
        portGroups[consoleIndex].ToggleConnectionIndicator(OnOff);
    }

    public void ToggleDisconnectChallengeAndResetButton(bool onOff)
    {
        {
            DisconnectButton.interactable = onOff;
        }

        if (ChallengeButton)
        {
            ChallengeButton.interactable = onOff;
        }

        if (ResetButton)
        {
            ResetButton.interactable = onOff;
        }
    }

    /// <summary>
    /// Also sets the connect button, so locking the selections after a connection prevents a second
    /// connect until a zero-count report unlocks them.
    /// </summary>
    public void ToggleSelections(bool interactionOnOff)
    {
        virtualPortToggle.interactable = interactionOnOff;
        connectButton.interactable = interactionOnOff;
        NumberOfTrackDropDown.interactable = interactionOnOff;
        mcuModeDropDown.interactable = interactionOnOff;
        mcuConnectionModeDropDown.interactable = interactionOnOff;

        foreach (var item in portGroups)
        {
            item.TogglePortSelections(interactionOnOff);
        }
    }

    /// <summary>
    /// Example: the two-console option with isHeadSetARift true gives 2; with it false the same
    /// option gives 1. An unknown dropdown value keeps the default of 1.
    /// </summary>
    public int GetConsoleCount()
    {
        int count = 1;

        switch ((ConsoleCount)NumberOfTrackDropDown.value)
        {
            case ConsoleCount.OneConsole:
                count = 1;
                break;
            case ConsoleCount.TwoConsole:
                count = 2;
                break;
        }

        if (isHeadSetARift == false)
        {
            count = 1;
        }

        return count;
    }

    public bool IsDawControllerConnected()
    {
        if (dawController == null)
        {
            return false;
        }
        else
        {
            return dawController.IsDawControllerConnected();
        }
    }

    /// <summary>
    /// A headset change only reaches a connected controller; otherwise the new count is picked up
    /// later through GetConsoleCount.
    /// </summary>
    void OnHeadSetType(bool yesNo)
    {
        isHeadSetARift = yesNo;
        UpdateConsoleCount();
    }

    public void UpdateConsoleCount()
    {
        if (IsDawControllerConnected())
        {
            dawController.UpdateConsoleCount(GetConsoleCount());
        }
    }

    /// <summary>
    /// Tells the hub which profile is active and how many consoles are in use, falling back to
    /// MIDI-only when there is no controller. For other profiles the controller is also asked to
    /// resend its full state and its fader and flip modes, so the hub is brought up to date after a
    /// switch or a request.
    /// </summary>
    public void RequestDawType()
    {
        DAWProfile dawProfile = DAWProfile.MidiOnly;
        int consoleCount = 1;

        if (dawController != null)
        {
            dawProfile = dawController.currentProfile;
        }

        consoleCount = GetConsoleCount();

        HubOutbound_S.Instance.InvokeOnDawProfile((int)dawProfile, consoleCount);

        if (dawProfile != DAWProfile.MidiOnly)
        {
            dawController.GetEverything();
            dawController.GetCurrentFaderMode();
            dawController.GetCurrentFlipMode();
        }
    }

    /// <summary>
    /// Resolves the dropdown labels to device ids; both stay -1 when a dropdown has no entry at its
    /// current value.
    /// </summary>
    public void SetCurrentlySelectMidiDevice()
    {
        selectedMidiOutDeviceId = -1;
        selectedMidiInDeviceId = -1;

        if (MidiOutPort.options.Count > MidiOutPort.value)
        {
            selectedMidiOutDeviceId = GetMidiOutDeviceId(MidiOutPort.options[MidiOutPort.value].text);
        }

        if (MidiInPort.options.Count > MidiInPort.value)
        {
            selectedMidiInDeviceId = GetMidiInDeviceId(MidiInPort.options[MidiInPort.value].text);
        }
    }

    /// <summary>
    /// Searches the physical out devices, then the virtual map; a later match overwrites an earlier
    /// one, so a virtual entry with the same name wins. Returns -1 when nothing matches.
    /// </summary>
    int GetMidiOutDeviceId(string deviceName)
    {
        int deviceId = -1;

        foreach (var i in MidiOUTPlugin.connectedDevices)
        {
            if (i.name == deviceName)
            {
                deviceId = i.deviceId;
            }
        }

        foreach (var i in virtualOutPortDeviceId)
        {
            if (i.Key == deviceName)
            {                
                deviceId = i.Value;
            }
        }

        return deviceId;
    }

    /// <summary>
    /// Same lookup as GetMidiOutDeviceId, but over the physical in devices and the virtual in map.
    /// </summary>
    int GetMidiInDeviceId(string deviceName)
    {
        int deviceId = -1;

        foreach (var i in MidiINPlugin.connectedDevices)
        {
            if (i.name == deviceName)
            {
                deviceId = i.deviceId;
            }
        }

        foreach (var i in virtualInPortDeviceId)
        {
            if (i.Key == deviceName)
            {
                deviceId = i.Value;
            }
        }

        return deviceId;
    }

    void ToggleMcuOptions(bool onOff)
    {
        if (mcuOptions)
            mcuOptions.SetActive(onOff);

        {
            mcuModeDropDown.gameObject.SetActive(onOff);
        }

        {
            mcuConnectionModeDropDown.gameObject.SetActive(onOff);
        }
    }

    /// <summary>
    /// True for MIDI-only and Ableton OSC, which do not use HUI ports. With physical ports, it is
    /// also true when either device list is empty. These count connected devices, not what the user
    /// has chosen.
    /// </summary>
    bool HuiConnectionNotPossible()
    {
        if (GetCurrentSelectedDaw() == DAWProfile.MidiOnly)
        {
            return true;
        }

        if (GetCurrentSelectedDaw() == DAWProfile.Ableton_OSC)
        {
            return true;
        }

        if (!useVirtualPort)
        {
            if (HowManyInPortSelected() == 0)
            {
                return true;
            }

            if (HowManyOutPortSelected() == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks port choices and drives the connect button. All warnings are cleared and the selected
    /// MIDI device ids are refreshed first. The shown general MIDI out and in names are then
    /// compared with each active console's HUI/MCU ports. With two consoles, the two groups are
    /// also compared with each other. Any clash turns the warning red and disables connect;
    /// otherwise connect is enabled.
    /// </summary>
    public void CheckPortDuplicate()
    {
        DisplayHUIMCUInPortWarning(false, "", Color.green);
        DisplayHUIMCUOutPortWarning(false, "", Color.green);

        DisplayMidiOutPortWarning(false, "", Color.green);
        DisplayMidiInPortWarning(false, "", Color.green);

        SetCurrentlySelectMidiDevice();

        // Returning here leaves connect disabled for profiles and port states where a HUI
        // connection cannot be made, so no clash warnings are shown in those cases.
        if (HuiConnectionNotPossible())
        {
            connectButton.interactable = false;
            return;
        }

        if (GetCurrentSelectedDaw() == DAWProfile.Ableton_OSC)
        {
            return;
        }

        bool midiOutDuplicatePortNameDetected = false;
        bool midiInDuplicatePortNameDetected = false;
        bool huiInDuplicatePortNameDetected = false;
        bool huiOutDuplicatePortNameDetected = false;

        string midiOutPortName = "";
        string midiInPortName = "";

        if (MidiOutPort.options.Count > 0)
        {
            midiOutPortName = MidiOutPort.options[MidiOutPort.value].text;
        }

        if (MidiInPort.options.Count > 0)
        {
            midiInPortName = MidiInPort.options[MidiInPort.value].text;
        }

        int numberOfConsoles = 1;
        if ((ConsoleCount)NumberOfTrackDropDown.value == ConsoleCount.TwoConsole)
            numberOfConsoles = 2;

        // Example: MIDI out "A" with console 0 out "B" and console 1 out "A" clears the out
        // warning on pass 0 and sets it on pass 1. If console 0 matched instead, the detected flag
        // keeps pass 1 from clearing the warning it set.
        for (int i = 0; i < numberOfConsoles; i++)
        {
            if (midiOutPortName == portGroups[i].GetOutPortName())
            {
                midiOutDuplicatePortNameDetected = true;
                DisplayMidiOutPortWarning(true, "Must not be the same as HUI/MCU Out Ports", Color.red);
                DisplayHUIMCUOutPortWarning(true, "Must not be the same as Midi Out Ports", Color.red, i);
            }
            else if (!midiOutDuplicatePortNameDetected)
            {

                DisplayMidiOutPortWarning(false, "", Color.green);
            }

            if (midiInPortName == portGroups[i].GetInPortName())
            {
                midiInDuplicatePortNameDetected = true;
                DisplayMidiInPortWarning(true, "Must not be the same as HUI/MCU In Ports", Color.red);
                DisplayHUIMCUInPortWarning(true, "Must not be the same as Midi In Ports", Color.red, i);
            }
            else if (!midiInDuplicatePortNameDetected)
            {
                DisplayMidiInPortWarning(false, "", Color.green);
            }
        }


        // Only with two consoles: the two groups must use different in ports and different out
        // ports. The else branches clear the group warnings only if no MIDI clash already set
        // them.
        if ((ConsoleCount)NumberOfTrackDropDown.value != ConsoleCount.OneConsole)
        {

            if (portGroups[0].GetInPortName() == portGroups[1].GetInPortName())
            {
                DisplayHUIMCUInPortWarning(true, "Two In ports can not be the same", Color.red);
                connectButton.interactable = false;
                huiInDuplicatePortNameDetected = true;
            }
            else
            {
                if (!midiInDuplicatePortNameDetected)
                {
                    DisplayHUIMCUInPortWarning(false, "", Color.green);
                }
            }

            if (portGroups[0].GetOutPortName() == portGroups[1].GetOutPortName())
            {
                DisplayHUIMCUOutPortWarning(true, "Two Out ports can not be the same", Color.red);
                connectButton.interactable = false;
                huiOutDuplicatePortNameDetected = true;
            }
            else
            {
                if (!midiOutDuplicatePortNameDetected)
                {
                    DisplayHUIMCUOutPortWarning(false, "", Color.green);
                }
            }
        }

        // Any of the four clashes blocks connecting; this overrides any earlier setting of the
        // button in this method.
        bool connectButtonBlocked = huiInDuplicatePortNameDetected || huiOutDuplicatePortNameDetected || midiOutDuplicatePortNameDetected || midiInDuplicatePortNameDetected;

        if (!connectButtonBlocked)
        {
            connectButton.interactable = true;
        }
        else
        {
            connectButton.interactable = false;
        }
    }

    /// <summary>
    /// The console-count selector is found as the parent of its dropdown; it is shown for the
    /// HUI/MCU and Ableton profiles and hidden for MIDI-only.
    /// </summary>
    void ShowHUIMCUoptions()
    {
        ToggleOptions(HuiMCUOptions, true);
        ToggleOptions(AbletonOSCOptions, false);
        ToggleOptions(MidiOnlyOptions, false);
        ToggleOptions(NumberOfTrackDropDown.transform.parent.gameObject, true);
    }

    void ShowAbletonOSCOptions()
    {
        ToggleOptions(HuiMCUOptions, false);
        ToggleOptions(AbletonOSCOptions, true);
        ToggleOptions(MidiOnlyOptions, false);
        ToggleOptions(NumberOfTrackDropDown.transform.parent.gameObject, true);
    }

    void ShowMidiOptions()
    {
        ToggleOptions(HuiMCUOptions, false);
        ToggleOptions(AbletonOSCOptions, false);
        ToggleOptions(MidiOnlyOptions, true);
        ToggleOptions(NumberOfTrackDropDown.transform.parent.gameObject, false);
    }

    void ToggleOptions(GameObject obj, bool OnOff)
    {
        if (obj != null)
        {
            obj.SetActive(OnOff);
        }
    }

    void DisplayMidiInPortWarning(bool onOff, string text, Color textColor)
    {
        MidiInPortWarningText.gameObject.SetActive(onOff);
        MidiInPortWarningText.text = text;
        MidiInPortWarningText.color = textColor;
    }

    void DisplayMidiOutPortWarning(bool onOff, string text, Color textColor)
    {
        MidiOutPortWarningText.gameObject.SetActive(onOff);
        MidiOutPortWarningText.text = text;
        MidiOutPortWarningText.color = textColor;
    }

    /// <summary>
    /// portIndex -1 writes the warning to every port group, including hidden ones; any other value
    /// writes it to that one group only.
    /// </summary>
    void DisplayHUIMCUInPortWarning(bool onOff, string text, Color textColor, int portIndex = -1)
    {
        if (portIndex == -1)
        {
            foreach (var i in portGroups)
            {
                i.ToggleInPortWarningText(onOff, text, textColor);
            }
        }
        else
        {
            portGroups[portIndex].ToggleInPortWarningText(onOff, text, textColor);
        }
    }

    void DisplayHUIMCUOutPortWarning(bool onOff, string text, Color textColor, int portIndex = -1)
    {
        if (portIndex == -1)
        {
            foreach (var i in portGroups)
            {
                i.ToggleOutPortWarningText(onOff, text, textColor);
            }
        }
        else
        {
            portGroups[portIndex].ToggleOutPortWarningText(onOff, text, textColor);
        }
    }

    public DAWProfile GetCurrentSelectedDaw()
    {
        return (DAWProfile)DAWDropDown.value;
    }

    /// <summary>
    /// Turns the selected label back into the enum. This works because PopulateMCUmodeOptions fills
    /// the dropdown from Enum.GetNames of the same type, so every label parses.
    /// </summary>
    public MCUHostControl.Model GetMcuModel()
    {
        return (MCUHostControl.Model)Enum.Parse(typeof(MCUHostControl.Model), mcuModeDropDown.options[mcuModeDropDown.value].text);
    }

    public MCUHostControl.Connection GetMcuConnection()
    {
        return (MCUHostControl.Connection)Enum.Parse(typeof(MCUHostControl.Connection), mcuConnectionModeDropDown.options[mcuConnectionModeDropDown.value].text);
    }

    void PopulateMCUconnectionOptions()
    {
        var data = Enum.GetNames(typeof(MCUHostControl.Connection)).ToList();
        mcuConnectionModeDropDown.ClearOptions();
        mcuConnectionModeDropDown.AddOptions(data);
        // The default is the second name of the connection enum, in declaration-by-value order.
        mcuConnectionModeDropDown.value = 1;
    }

    void PopulateMCUmodeOptions()
    {
        var data = Enum.GetNames(typeof(MCUHostControl.Model)).ToList();
        mcuModeDropDown.ClearOptions();
        mcuModeDropDown.AddOptions(data);
        mcuModeDropDown.value = GetMcuModeEnumIndex(MCUHostControl.Model.MackieControl); //Default to Mackie Control
    }

    /// <summary>
    /// Gives the position of a model within Enum.GetValues, which follows the same order as the
    /// names added to the dropdown. Returns -1 if the value is not a member.
    /// </summary>
    int GetMcuModeEnumIndex(MCUHostControl.Model McuMode)
    {
        Array models = Enum.GetValues(typeof(MCUHostControl.Model));

        int index = 0;
        foreach (var item in models)
        {
            if (item.Equals(McuMode))
            {
                return index;
            }

            index++;
        }

        return -1;
    }

    /// <summary>
    /// Leaves out the Demo profile and uses each value's description as its label. It then restores
    /// the last saved index, 0 if none was saved, and builds the controller for it.
    /// </summary>
    void PopulateDawProfileSelections()
    {
        List<string> dawProfileOptions = new List<string>();

        foreach (DAWProfile dawProfile in Enum.GetValues(typeof(DAWProfile)))
        {
            if (dawProfile != DAWProfile.Demo)
            {
                dawProfileOptions.Add(dawProfile.ToDescription());
            }
        }

        DAWDropDown.ClearOptions();
        DAWDropDown.AddOptions(dawProfileOptions);

        // The saved value is an index into the filtered list, and CreateDawController casts that
        // same index back to DAWProfile.
        DAWDropDown.value = PlayerPrefs.GetInt(DawSelectionPlayerPref, 0);

        CreateDawController();
    }

    void PopulateNumberOfTrackOptions()
    {
        var data = new List<string>();

        foreach (ConsoleCount cc in Enum.GetValues(typeof(ConsoleCount)))
        {
            data.Add(cc.ToDescription());
        }

        NumberOfTrackDropDown.ClearOptions();
        NumberOfTrackDropDown.AddOptions(data);
        NumberOfTrackDropDown.value = 0;

        UpdatePortOptions();
    }

    /// <summary>
    /// Physical in-port names, leaving out any name that DefaultVirtualPorts treats as one of its
    /// virtual out ports.
    /// </summary>
    List<string> GetNormalINPortOptions(bool getboth = false)
    {
        var getPortlist = MidiINPlugin.connectedDevices;
        List<string> data = new List<string>();

        foreach (var item in getPortlist)
        {
            if (!DefaultVirtualPorts.IsPortVirtualOutPort(item.name))
            {
                data.Add(item.name);
            }
        }

        return data;
    }

    List<string> GetVirturalINPortOptions(bool getboth = false)
    {
        List<string> data = new List<string>();

        foreach (var item in DefaultVirtualPorts.GetVirtualInPorts())
        {
            data.Add(item);
        }
        return data;
    }

    /// <summary>
    /// Physical out-port names, leaving out any name that DefaultVirtualPorts treats as one of its
    /// virtual in ports.
    /// </summary>
    List<string> GetNormalOUTPortOptions(bool getboth = false)
    {
        var getPortlist = MidiOUTPlugin.connectedDevices;
        List<string> data = new List<string>();

        foreach (var item in getPortlist)
        {
            if (!DefaultVirtualPorts.IsPortVirtualInPort(item.name))
            {
                data.Add(item.name);
            }
        }

        return data;
    }
    List<string> GetVirtualOUTPortOptions(bool getboth = false)
    {
        List<string> data = new List<string>();

        foreach (var item in DefaultVirtualPorts.GetVirtualOutPorts())
        {
            data.Add(item);
        }
        return data;
    }


    int HowManyInPortSelected()
    {
        return MidiINPlugin.connectedDevices.Count;
    }

    int HowManyOutPortSelected()
    {
        return MidiOUTPlugin.connectedDevices.Count;
    }

    /// <summary>
    /// InverseLerp clamps to 0 to 1; e.g. 64 gives about 0.504, and values above 127 give 1.
    /// </summary>
    public float ConvertToNormalizedValue(int midiValue)
    {
        return Mathf.InverseLerp(0, 127, midiValue);
    }

    public int ConvertToMidiValue(float normalizedValue)
    {
        // Truncates rather than rounds: 1.0 gives 127, 0.5 gives 63 (from 63.5). No clamping, so
        // inputs outside 0 to 1 go out of MIDI range.
        return (int)(normalizedValue * 127);
    }

    public NoteOctavesEnum FindNoteOctavesEnum(InteractableType type, int toolIndex, int noteIndex)
    {
        return GameFileManager.sessionData.GetNoteOctavesEnum(type, toolIndex, noteIndex);
    }

    /// <summary>
    /// Handler for the hub's general MIDI event. The session data supplies the channel for the
    /// interactable and tool, and the note number for the note slot. The value is scaled to 0 to
    /// 127 before sending to the selected out device.
    /// </summary>
    void SendMidiMessage(int commandEnum, int interactabeType, int toolIndex, int noteIndex, float normalizedValue )
    {
        InteractableType type = (InteractableType)interactabeType;

        int midiChannel = GameFileManager.sessionData.GetMidiChannel(type, toolIndex);
        int midiNoteNumber = (int)FindNoteOctavesEnum(type, toolIndex, noteIndex);
        int midiValue = ConvertToMidiValue(normalizedValue);

        MidiOut.SendShortMessage(commandEnum, midiChannel, midiNoteNumber, midiValue, selectedMidiOutDeviceId);
    }

    /// <summary>
    /// Sends six short messages on the same note with values 59 through 64, all to the selected out
    /// device.
    /// </summary>
    public void MapMidiMessage(CommandEnum commandEnum, int channel, NoteOctavesEnum noteNumber)  
    {
        int midiValue = 59;

        for(int i = 0; i < 6; i ++)
        {
            MidiOut.SendShortMessage((int)commandEnum, channel, (int)noteNumber, midiValue + i, selectedMidiOutDeviceId);
        }
    }


    /// <summary>
    /// Drops messages tagged -1 and any from a device other than the selected in port. It then
    /// looks up the note map by the channel from the status byte and the note or controller number.
    /// Each mapping is forwarded to the hub with the value converted through ToVolume.
    /// </summary>
    void InBoundMidiEvent(int command, int ccnote, int value, int deviceId)
    {
        if (IsGeneralMidiMessage(deviceId))
        {
            return;
        }

        if (deviceId != selectedMidiInDeviceId)
        {
            return;  //only respond to data coming from selected In Port Device
        }

        int midiChannel = command.ToMidiChannel();

        MidiMaps map = GameFileManager.MidiNoteMap[midiChannel, ccnote];

        if (map == null)
        {
            return;
        }

        foreach (var i in map.GetMaps())
        {
            HubOutbound_S.Instance.InvokeOnMidiMessage((int)i.type, i.toolIndex, i.noteIndex, value.ToVolume());
        }
    }

    public bool IsGeneralMidiMessage(int deviceId)
    {
        if (deviceId == -1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Insert or replace, so registering a port name again updates its id instead of throwing on a
    /// duplicate key.
    /// </summary>
    public void SetVirtualInPortDeviceID(string portName, int deviceId)
    {
        if (virtualInPortDeviceId.ContainsKey(portName) == false)
        {
            virtualInPortDeviceId.Add(portName, deviceId);
        }
        else
        {
            virtualInPortDeviceId[portName] = deviceId;
        }
    }

    /// <summary>
    /// Same insert-or-replace as SetVirtualInPortDeviceID, for the out-port map.
    /// </summary>
    public void SetVirtualOutPortDeviceID(string portName, int deviceId)
    {
        if (virtualOutPortDeviceId.ContainsKey(portName) == false)
        {
            virtualOutPortDeviceId.Add(portName, deviceId);
        }
        else
        {
            virtualOutPortDeviceId[portName] = deviceId;
        }
    }
}
