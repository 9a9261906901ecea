/*
 * Counts user actions across sessions and reports each one as a Unity Analytics custom event.
 * Start copies every counter from PlayerPrefs; each tracking method then raises its counter,
 * writes it into its own reusable payload dictionary, sends the event, saves the new value under
 * the same PlayerPrefs key, and logs in debug builds. Start must run before any tracking method,
 * or that counter climbs from its field value and the stored total is overwritten. The six
 * standalone-tool methods let at most one event through per tool every 300 seconds. The hub-scene
 * methods report half their count, and midiMapNameMethod sends a string without counting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
/// <summary>
/// Holds one int counter and one payload dictionary per tracked action. Every public tracking
/// method except midiMapNameMethod takes no arguments, so a caller needs only a reference to this
/// component to record an action.
/// </summary>
public class AllCustomEvents : MonoBehaviour
{
    /// <summary>
    /// Each counter below is the in-memory copy of a PlayerPrefs integer saved under a key spelled
    /// exactly like the field. The key read in Start and the key written by the matching tracking
    /// method must stay identical, or the saved count will not come back on the next launch.
    /// </summary>
    int timesStartedVRComponent;
    /// <summary>
    /// The zero initializers matter only until Start runs, because Start replaces every value with
    /// the stored one. The first field has no initializer but also starts at the int default of 0.
    /// </summary>
    int timesPlayingTutorialFromMainBoard = 0;
    int timesPlayingStandaloneModeFromMainBoard = 0;
    int timesPlayingDAWControlFromMainBoard = 0;

    /// <summary>
    /// Each tutorial stage has its own counter and event. Finished and skipped totals are not
    /// derived from starts; each one moves only when its own method is called.
    /// </summary>
    int timesStartedGeneralInteractionTutorial = 0;
    int timesStartedInteractionTutorialFromMainMenu = 0;
    int timesHalfwayThroughInteractionTutorial = 0;
    int timesFinishedInteractionTutorial = 0;
    int timesSkippedInteractionTutorial = 0;

    int timesStartedDAWConnectionTutorialFromMainMenu = 0;
    int timesFinishedDAWTutorial = 0;
    int timesHalfwayThroughDAWConnectionTutorial = 0;
    int timesSkippedDAWConnectionTutorial = 0;

    int timesStartedStandaloneModeFromMainMenu = 0;
    int timesReturnsToMainSceneFromStandaloneModeMethod = 0;

    /// <summary>
    /// Unlike the other counters, these are raised inside coroutines, and only for calls that pass
    /// a per-tool time gate.
    /// </summary>
    int timesPlaysTheStandaloneConsole = 0;
    int timesPlaysTheStandaloneEQ = 0;
    int timesPlaysTheStandaloneBFF = 0;
    int timesPlaysTheStandaloneXYZController = 0;
    int timesPlaysTheStandaloneDrums = 0;
    int timesPlaysTheStandaloneSpatialMixer = 0;

    /// <summary>
    /// These hold the raw number of calls, while the events built from them report half of that
    /// number.
    /// </summary>
    int timesEntersBatcave = 0;
    int timesEntersLoft = 0;
    int timesEntersStudioScene = 0;

    int timesPressUserGuide = 0;
    int timesPressedForumButton = 0;
    int timesPressedCustomerServiceButton = 0;
    int timesPressedTorvazaWebsiteButton = 0;
    int timesPressedCRExplainerButton = 0;

    int timesPressedProToolsDAWButton = 0;
    int timesPressedAbletonDAWButton = 0;
    int timesPressedMidiToolsDAWButton = 0;

    int timesStartedHub = 0;

    int timesAttemptedProToolsDAWConnection = 0;

    int timesOpenedMainMenu = 0;
    int timespressedMainMenuLogoButton = 0;
    int timespressedMainMenuToolsButton = 0;
    int timespressedMainMenuSceneButton = 0;
    int timespressedMainMenuSettingsButton = 0;
    int timespressedMainMenuHelpButton = 0;

    // Start is called before the first frame update
    public void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a key that was never saved. On a first launch every
        // counter therefore starts at 0, and the first call of each tracking method reports 1.
        timesPlayingTutorialFromMainBoard = PlayerPrefs.GetInt("timesPlayingTutorialFromMainBoard");
        timesPlayingStandaloneModeFromMainBoard = PlayerPrefs.GetInt("timesPlayingStandaloneModeFromMainBoard");
        timesPlayingDAWControlFromMainBoard = PlayerPrefs.GetInt("timesPlayingDAWControlFromMainBoard");

        timesStartedGeneralInteractionTutorial = PlayerPrefs.GetInt("timesStartedGeneralInteractionTutorial");
        timesStartedInteractionTutorialFromMainMenu = PlayerPrefs.GetInt("timesStartedInteractionTutorialFromMainMenu");
        timesHalfwayThroughInteractionTutorial = PlayerPrefs.GetInt("timesHalfwayThroughInteractionTutorial");
        timesFinishedInteractionTutorial = PlayerPrefs.GetInt("timesFinishedInteractionTutorial");
        timesSkippedInteractionTutorial = PlayerPrefs.GetInt("timesSkippedInteractionTutorial");

        timesStartedDAWConnectionTutorialFromMainMenu = PlayerPrefs.GetInt("timesStartedDAWConnectionTutorialFromMainMenu");
        timesFinishedDAWTutorial = PlayerPrefs.GetInt("timesFinishedDAWTutorial");
        timesHalfwayThroughDAWConnectionTutorial = PlayerPrefs.GetInt("timesHalfwayThroughDAWConnectionTutorial");
        timesSkippedDAWConnectionTutorial = PlayerPrefs.GetInt("timesSkippedDAWConnectionTutorial");

        timesStartedStandaloneModeFromMainMenu = PlayerPrefs.GetInt("timesStartedStandaloneModeFromMainMenu");
        timesReturnsToMainSceneFromStandaloneModeMethod = PlayerPrefs.GetInt("timesReturnsToMainSceneFromStandaloneModeMethod");

        timesPlaysTheStandaloneConsole = PlayerPrefs.GetInt("timesPlaysTheStandaloneConsole");
        timesPlaysTheStandaloneEQ = PlayerPrefs.GetInt("timesPlaysTheStandaloneEQ");
        timesPlaysTheStandaloneBFF = PlayerPrefs.GetInt("timesPlaysTheStandaloneBFF");
        timesPlaysTheStandaloneXYZController = PlayerPrefs.GetInt("timesPlaysTheStandaloneXYZController");
        timesPlaysTheStandaloneSpatialMixer = PlayerPrefs.GetInt("timesPlaysTheStandaloneSpatialMixer");
        timesPlaysTheStandaloneDrums = PlayerPrefs.GetInt("timesPlaysTheStandaloneDrums");

        timesPressUserGuide = PlayerPrefs.GetInt("timesPressUserGuide");
        timesPressedCustomerServiceButton = PlayerPrefs.GetInt("timesPressedCustomerServiceButton");
        timesPressedForumButton = PlayerPrefs.GetInt("timesPressedForumButton");
        timesPressedTorvazaWebsiteButton = PlayerPrefs.GetInt("timesPressedTorvazaWebsiteButton");
        timesPressedCRExplainerButton = PlayerPrefs.GetInt("timesPressedCRExplainerButton");

        timesPressedMidiToolsDAWButton = PlayerPrefs.GetInt("timesPressedMidiToolsDAWButton");
        timesPressedProToolsDAWButton = PlayerPrefs.GetInt("timesPressedProToolsDAWButton");
        timesPressedAbletonDAWButton = PlayerPrefs.GetInt("timesPressedAbletonDAWButton");

        timesEntersBatcave = PlayerPrefs.GetInt("timesEntersBatcave");
        timesEntersLoft = PlayerPrefs.GetInt("timesEntersLoft");
        timesEntersStudioScene = PlayerPrefs.GetInt("timesEntersStudioScene");

        timesAttemptedProToolsDAWConnection = PlayerPrefs.GetInt("timesAttemptedProToolsDAWConnection");

        timesOpenedMainMenu = PlayerPrefs.GetInt("timesOpenedMainMenu");
        timespressedMainMenuLogoButton = PlayerPrefs.GetInt("timespressedMainMenuLogoButton");
        timespressedMainMenuToolsButton = PlayerPrefs.GetInt("timespressedMainMenuToolsButton");
        timespressedMainMenuSceneButton = PlayerPrefs.GetInt("timespressedMainMenuSceneButton");
        timespressedMainMenuSettingsButton = PlayerPrefs.GetInt("timespressedMainMenuSettingsButton");
        timespressedMainMenuHelpButton = PlayerPrefs.GetInt("timespressedMainMenuHelpButton");

        // Every line here reads an independent key, so the order of these assignments has no
        // effect on the result.
        timesStartedVRComponent = PlayerPrefs.GetInt("timesStartedVRComponent");
        timesStartedHub = PlayerPrefs.GetInt("timesStartedHub");
    }
    /// <summary>
    /// Each payload dictionary is created once and reused for every call. Each call overwrites the
    /// same single key, so the dictionary holds exactly one entry whenever it is sent.
    /// </summary>
    Dictionary<string, object> timesStartedVRComponentDict = new Dictionary<string, object>();
    public void startedVRComponentMethod()
    {
        // Example: with 4 stored in PlayerPrefs, this makes 5, the event carries timesStarted = 5,
        // and 5 is written back.
        timesStartedVRComponent += 1;
        timesStartedVRComponentDict["timesStarted"] = timesStartedVRComponent;
        // The AnalyticsResult returned by CustomEvent is not checked, so the counter is saved and
        // logged whatever the send reports.
        Analytics.CustomEvent("timesStartedVRComponent", timesStartedVRComponentDict);
        // No PlayerPrefs.Save call appears in this class. Getting the value onto disk relies on
        // Unity writing preferences itself, for example when the application quits.
        PlayerPrefs.SetInt("timesStartedVRComponent", timesStartedVRComponent);

        // Debug.isDebugBuild is true in the Editor and in development builds, so release builds
        // send and save the event without logging it.
        if (Debug.isDebugBuild) Debug.Log("Analytics: Started VR Component");
    }
    Dictionary<string, object> playedTutorialFromMainBoardDict = new Dictionary<string, object>();
    /// <summary>
    /// The payload key timesPlayed is shared by many events in this class, so events are told apart
    /// only by their event name.
    /// </summary>
    public void playsTutorialFromMainBoardMethod()
    {
        timesPlayingTutorialFromMainBoard += 1;
        playedTutorialFromMainBoardDict["timesPlayed"] = timesPlayingTutorialFromMainBoard;
        // The event name and the PlayerPrefs key are separate strings, and they differ here.
        // Changing one does not affect the other.
        Analytics.CustomEvent("playsTutorialFromMainBoard", playedTutorialFromMainBoardDict);
        PlayerPrefs.SetInt("timesPlayingTutorialFromMainBoard", timesPlayingTutorialFromMainBoard);

        if (Debug.isDebugBuild) Debug.Log("PlayedTutorialFromMainBoardEvent");
    }
    Dictionary<string, object> playedStandaloneModeFromMainBoardDict = new Dictionary<string, object>();
    public void playsStandaloneModeFromMainBoardMethod()
    {
        timesPlayingStandaloneModeFromMainBoard += 1;
        playedStandaloneModeFromMainBoardDict["timesPlayed"] = timesPlayingStandaloneModeFromMainBoard;
        Analytics.CustomEvent("playsStandaloneModeFromMainBoard", playedStandaloneModeFromMainBoardDict);
        PlayerPrefs.SetInt("timesPlayingStandaloneModeFromMainBoard", timesPlayingStandaloneModeFromMainBoard);

        if (Debug.isDebugBuild) Debug.Log("PlayedStandaloneModeFromMainBoardEvent");
    }
    Dictionary<string, object> playedDAWControlFromMainBoardDict = new Dictionary<string, object>();
    /// <summary>
    /// Same pattern with no throttling: every call produces its own increment, event and save, so
    /// three quick calls report 1, 2 and 3 from a fresh start.
    /// </summary>
    public void playsDAWControlFromMainBoard()
    {
        timesPlayingDAWControlFromMainBoard += 1;
        playedDAWControlFromMainBoardDict["timesPlayed"] = timesPlayingDAWControlFromMainBoard;
        Analytics.CustomEvent("playsDAWControlFromMainBoard", playedDAWControlFromMainBoardDict);
        PlayerPrefs.SetInt("timesPlayingDAWControlFromMainBoard", timesPlayingDAWControlFromMainBoard);

        if (Debug.isDebugBuild) Debug.Log("PlayedDAWControlModeFromMainBoardEvent");
    }

    Dictionary<string, object> startedInteractionTutorialGeneralDict = new Dictionary<string, object>();
    /// <summary>
    /// Counts every start of the interaction tutorial. StartedInteractionTutorialFromMainMenuMethod
    /// keeps a separate count, and neither method calls the other, so a main-menu start raises both
    /// counters only if the caller invokes both.
    /// </summary>
    public void startedInteractionTutorialGeneralMethod()
    {
        // ++ and += 1 behave the same here. The new value is what gets reported and saved.
        timesStartedGeneralInteractionTutorial++;
        startedInteractionTutorialGeneralDict["timesPlayed"] = timesStartedGeneralInteractionTutorial;
        Analytics.CustomEvent("StartedInteractionTutorialGeneral", startedInteractionTutorialGeneralDict);
        PlayerPrefs.SetInt("timesStartedGeneralInteractionTutorial", timesStartedGeneralInteractionTutorial);

        if (Debug.isDebugBuild) Debug.Log("TimesStartedTutorialGeneral");
    }

    Dictionary<string, object> startedInteractionTutorialFromMainMenuDict = new Dictionary<string, object>();
    public void StartedInteractionTutorialFromMainMenuMethod()
    {
        timesStartedInteractionTutorialFromMainMenu++;
        startedInteractionTutorialFromMainMenuDict["timesPlayed"] = timesStartedInteractionTutorialFromMainMenu;
        Analytics.CustomEvent("StartedInteractionTutorialFromMainMenu", startedInteractionTutorialFromMainMenuDict);
        PlayerPrefs.SetInt("timesStartedInteractionTutorialFromMainMenu", timesStartedInteractionTutorialFromMainMenu);

        if (Debug.isDebugBuild) Debug.Log("StartedInteractionTutorialFromMainMenuEvent");
    }

    Dictionary<string, object> halfwayThroughInteractionTutorialMethodDict = new Dictionary<string, object>();
    public void HalfwayThroughInteractionTutorialMethod()
    {
        timesHalfwayThroughInteractionTutorial++;
        halfwayThroughInteractionTutorialMethodDict["timesPlayed"] = timesHalfwayThroughInteractionTutorial;
        // The event name ends in Method while the PlayerPrefs key does not. Renaming either string
        // splits its series: a new event name starts a new event stream, and a new key restarts
        // the count at 0.
        Analytics.CustomEvent("HalfwayThroughInteractionTutorialMethod", halfwayThroughInteractionTutorialMethodDict);
        PlayerPrefs.SetInt("timesHalfwayThroughInteractionTutorial", timesHalfwayThroughInteractionTutorial);

        if (Debug.isDebugBuild) Debug.Log("HalfwayThroughInteractionTutorialEvent");
    }

    Dictionary<string, object> finishedInteratcionTutorialMethodDict = new Dictionary<string, object>();
    public void FinishedInteractionTutorialMethod()
    {
        // Nothing here ties finished and skipped counts to starts, so their totals are not
        // guaranteed to add up to the number of starts.
        timesFinishedInteractionTutorial++;
        finishedInteratcionTutorialMethodDict["timesPlayed"] = timesFinishedInteractionTutorial;
        Analytics.CustomEvent("FinishedInteractionTutorial", finishedInteratcionTutorialMethodDict);
        PlayerPrefs.SetInt("timesFinishedInteractionTutorial", timesFinishedInteractionTutorial);

        if (Debug.isDebugBuild) Debug.Log("FinishedInteractionTutorialEvent");
    }

    Dictionary<string, object> skippedInteractionTutorialMethodDict = new Dictionary<string, object>();
    public void SkippedInteractionTutorialMethod()
    {
        timesSkippedInteractionTutorial++;
        skippedInteractionTutorialMethodDict["timesPlayed"] = timesSkippedInteractionTutorial;
        Analytics.CustomEvent("SkippedInteractionTutorial", skippedInteractionTutorialMethodDict);
        PlayerPrefs.SetInt("timesSkippedInteractionTutorial", timesSkippedInteractionTutorial);

        if (Debug.isDebugBuild) Debug.Log("SkippedInteractionTutorialEvent");
    }

    Dictionary<string, object> StartedDAWConnectionTutorialFromMainMenuDict = new Dictionary<string, object>();
    /// <summary>
    /// The DAW connection tutorial methods follow the same stage-per-method pattern as the
    /// interaction tutorial, each with its own counter, key and event.
    /// </summary>
    public void StartedDAWConnectionTutorialFromMainMenuMethod()
    {
        timesStartedDAWConnectionTutorialFromMainMenu++;
        StartedDAWConnectionTutorialFromMainMenuDict["timesPlayed"] = timesStartedDAWConnectionTutorialFromMainMenu;
        Analytics.CustomEvent("StartedDAWConnectionTutorialFromMainMenu", StartedDAWConnectionTutorialFromMainMenuDict);
        PlayerPrefs.SetInt("timesStartedDAWConnectionTutorialFromMainMenu", timesStartedDAWConnectionTutorialFromMainMenu);

        if (Debug.isDebugBuild) Debug.Log("StartedDAWConnectionTutorialEvent");
    }

    Dictionary<string, object> FinishedDAWTutorialDict = new Dictionary<string, object>();
    public void FinishedDAWTutorialMethod()
    {
        timesFinishedDAWTutorial++;
        FinishedDAWTutorialDict["timesPlayed"] = timesFinishedDAWTutorial;
        Analytics.CustomEvent("FinishedDAWTutorial", FinishedDAWTutorialDict);
        PlayerPrefs.SetInt("timesFinishedDAWTutorial", timesFinishedDAWTutorial);

        if (Debug.isDebugBuild) Debug.Log("FinishedDAWTutorialEvent");
    }

    Dictionary<string, object> HalfwayThroughDAWConnectionTutorialDict = new Dictionary<string, object>();
    /// <summary>
    /// Like its interaction-tutorial counterpart, this sends an event whose name carries a Method
    /// suffix that the saved key lacks.
    /// </summary>
    public void HalfwayThroughDAWConnectionTutorialMethod()
    {
        timesHalfwayThroughDAWConnectionTutorial++;
        HalfwayThroughDAWConnectionTutorialDict["timesPlayed"] = timesHalfwayThroughDAWConnectionTutorial;
        Analytics.CustomEvent("HalfwayThroughDAWConnectionTutorialMethod", HalfwayThroughDAWConnectionTutorialDict);
        PlayerPrefs.SetInt("timesHalfwayThroughDAWConnectionTutorial", timesHalfwayThroughDAWConnectionTutorial);

        if (Debug.isDebugBuild) Debug.Log("HalfwayThroughDAWConnectionTutorialEvent");
    }

    Dictionary<string, object> SkippedDAWConnectionTutorialDict = new Dictionary<string, object>();
    public void SkippedDAWConnectionTutorialMethod()
    {
        timesSkippedDAWConnectionTutorial++;
        SkippedDAWConnectionTutorialDict["timesPlayed"] = timesSkippedDAWConnectionTutorial;
        Analytics.CustomEvent("SkippedDAWConnectionTutorial", SkippedDAWConnectionTutorialDict);
        PlayerPrefs.SetInt("timesSkippedDAWConnectionTutorial", timesSkippedDAWConnectionTutorial);

        if (Debug.isDebugBuild) Debug.Log("SkippedDAWConnectionTutorialEvent");
    }

    Dictionary<string, object> StartedStandaloneModeFromMainMenuDict = new Dictionary<string, object>();
    /// <summary>
    /// Starts of standalone mode from the main menu are counted on their own. Nothing here pairs
    /// them with returns, so the two totals can differ.
    /// </summary>
    public void StartedStandaloneModeFromMainMenuMethod()
    {
        timesStartedStandaloneModeFromMainMenu++;
        StartedStandaloneModeFromMainMenuDict["timesPlayed"] = timesStartedStandaloneModeFromMainMenu;
        Analytics.CustomEvent("StartedStandaloneModeFromMainMenu", StartedStandaloneModeFromMainMenuDict);
        PlayerPrefs.SetInt("timesStartedStandaloneModeFromMainMenu", timesStartedStandaloneModeFromMainMenu);

        if (Debug.isDebugBuild) Debug.Log("StardStandaloneModeFromMainMenuEvent");
    }

    Dictionary<string, object> ReturnsToMainSceneFromStandaloneModeDict = new Dictionary<string, object>();
    public void ReturnsToMainSceneFromStandaloneModeMethod()
    {
        timesReturnsToMainSceneFromStandaloneModeMethod++;
        ReturnsToMainSceneFromStandaloneModeDict["timesPlayed"] = timesReturnsToMainSceneFromStandaloneModeMethod;
        Analytics.CustomEvent("ReturnsToMainSceneFromStandaloneMode", ReturnsToMainSceneFromStandaloneModeDict);
        // Here it is the PlayerPrefs key that ends in Method while the event name does not, the
        // reverse of the halfway-tutorial methods.
        PlayerPrefs.SetInt("timesReturnsToMainSceneFromStandaloneModeMethod", timesReturnsToMainSceneFromStandaloneModeMethod);

        if (Debug.isDebugBuild) Debug.Log("ReturnsToMainSceneFromStandaloneModeEvent");
    }

    //Standalone consoles 
    Dictionary<string, object> PlaysTheStandaloneConsoleMethodDict = new Dictionary<string, object>();
    /// <summary>
    /// Gate for the console event. It goes false when the coroutine starts and returns to true only
    /// after the wait has elapsed.
    /// </summary>
    bool canPlayStandaloneConsole = true;
    /// <summary>
    /// One 300-second WaitForSeconds is created once and yielded by all six standalone coroutines,
    /// so changing it changes the window for every tool. WaitForSeconds uses scaled time, so a
    /// Time.timeScale other than 1 stretches or shrinks the window.
    /// </summary>
    YieldInstruction waitTime = new WaitForSeconds(300f);
    /// <summary>
    /// Calls that arrive while the gate is closed are dropped, not queued and not counted. Example
    /// from a fresh start: calls at 0 s, 10 s and 310 s send events carrying 1 and 2, and the 10 s
    /// call is ignored.
    /// </summary>
    public void PlaysTheStandaloneConsoleMethod()
    {
        if (canPlayStandaloneConsole)
        {
            
            // StartCoroutine runs the body synchronously up to its first yield. The gate is
            // therefore closed, the counter raised and the event sent before this call returns,
            // and a second call in the same frame is already blocked.
            StartCoroutine(playStandaloneConsoleCoroutine());
        }
    }

    /// <summary>
    /// The gate is checked only in PlaysTheStandaloneConsoleMethod. Starting this coroutine
    /// directly through StartCoroutine skips that check and opens a second overlapping window.
    /// </summary>
    public IEnumerator playStandaloneConsoleCoroutine()
    {
        // The gate is closed first, so any call made during the wait is rejected.
        canPlayStandaloneConsole = false;
            timesPlaysTheStandaloneConsole++;
            PlaysTheStandaloneConsoleMethodDict["timesPlayed"] = timesPlaysTheStandaloneConsole;
           
            Analytics.CustomEvent("PlaysTheStandaloneConsole", PlaysTheStandaloneConsoleMethodDict);
            PlayerPrefs.SetInt("timesPlaysTheStandaloneConsole", timesPlaysTheStandaloneConsole);

            if (Debug.isDebugBuild) Debug.Log("PlaysTheStandaloneConsoleEvent");
            // The coroutine belongs to this MonoBehaviour. If its GameObject is deactivated or
            // destroyed during the wait, Unity stops the coroutine and the line below does not
            // run.
            yield return waitTime;
            // This is the only place that reopens the console gate.
            canPlayStandaloneConsole = true;
      }

    Dictionary<string, object> PlaysTheStandaloneEQMethodDict = new Dictionary<string, object>();
    bool canPlayStandaloneEQ = true;
    /// <summary>
    /// This uses the same throttle as the console but its own gate, so each tool's window runs
    /// independently. A console event and an EQ event can both fire within the same 300 seconds.
    /// </summary>
    public void PlaysTheStandaloneEQMethod()
    {
        if (canPlayStandaloneEQ)
        {

            StartCoroutine(playStandaloneEQCoroutine());
        }
    }

    public IEnumerator playStandaloneEQCoroutine()
    {
        canPlayStandaloneEQ = false;
            // The count advances only once per window, so the saved total is the number of
            // throttled events, not the number of plays.
            timesPlaysTheStandaloneEQ++;
            PlaysTheStandaloneEQMethodDict["timesPlayed"] = timesPlaysTheStandaloneEQ;
            Analytics.CustomEvent("PlaysTheStandaloneEQ", PlaysTheStandaloneEQMethodDict);
            PlayerPrefs.SetInt("timesPlaysTheStandaloneEQ", timesPlaysTheStandaloneEQ);

            if (Debug.isDebugBuild) Debug.Log("PlaysTheStandaloneEQEvent");
        yield return waitTime;
        canPlayStandaloneEQ = true;

    }

    Dictionary<string, object> PlaysTheStandaloneBFFMethodDict = new Dictionary<string, object>();
    bool canPlayStandaloneBFF = true;
    /// <summary>
    /// The BFF event is gated the same way, with its own flag and the shared waitTime.
    /// </summary>
    public void PlaysTheStandaloneBFFMethod()
    {
        if (canPlayStandaloneBFF)
        {

            StartCoroutine(playStandaloneBFFCoroutine());
        }
    }

    public IEnumerator playStandaloneBFFCoroutine()
    {
        canPlayStandaloneBFF = false;
        // The saved BFF total counts only calls that found the gate open.
        timesPlaysTheStandaloneBFF++;
        PlaysTheStandaloneBFFMethodDict["timesPlayed"] = timesPlaysTheStandaloneBFF;
        Analytics.CustomEvent("PlaysTheStandaloneBFF", PlaysTheStandaloneBFFMethodDict);
        PlayerPrefs.SetInt("timesPlaysTheStandaloneBFF", timesPlaysTheStandaloneBFF);

        if (Debug.isDebugBuild) Debug.Log("PlaysTheStandaloneBFFEvent");
        yield return waitTime;
        canPlayStandaloneBFF = true;
    }

    Dictionary<string, object> PlaysTheStandaloneXYZControllerMethodDict = new Dictionary<string, object>();
    bool canPlayStandaloneXYZController = true;
    /// <summary>
    /// The XYZ controller event is gated like the other tools, with its own flag.
    /// </summary>
    public void PlaysTheStandaloneXYZControllerMethod()
    {
        if (canPlayStandaloneXYZController)
        {

            StartCoroutine(playStandaloneXYZControllerCoroutine());
        }
    }

    public IEnumerator playStandaloneXYZControllerCoroutine()
    {
        canPlayStandaloneXYZController =false;
        timesPlaysTheStandaloneXYZController++;
        PlaysTheStandaloneXYZControllerMethodDict["timesPlayed"] = timesPlaysTheStandaloneXYZController;
        Analytics.CustomEvent("PlaysTheStandaloneXYZController", PlaysTheStandaloneXYZControllerMethodDict);
        PlayerPrefs.SetInt("timesPlaysTheStandaloneXYZController", timesPlaysTheStandaloneXYZController);

        if (Debug.isDebugBuild) Debug.Log("PlaysTheStandaloneXYZControllerEvent");
        // All six coroutines can be waiting on the shared waitTime at the same moment. Each one
        // still resumes about 300 seconds after its own start.
        yield return waitTime;
        canPlayStandaloneXYZController = true;
    }

    Dictionary<string, object> PlaysTheStandaloneDrumsMethodDict = new Dictionary<string, object>();
    bool canPlayStandaloneDrums = true;
    /// <summary>
    /// The drums event is gated like the other tools, with its own flag.
    /// </summary>
    public void PlaysTheStandaloneDrumsMethod()
    {
        if (canPlayStandaloneDrums)
        {

            StartCoroutine(playStandaloneDrumsCoroutine());
        }
    }

    public IEnumerator playStandaloneDrumsCoroutine()
    {
        canPlayStandaloneDrums = false;
        timesPlaysTheStandaloneDrums++;
        PlaysTheStandaloneDrumsMethodDict["timesPlayed"] = timesPlaysTheStandaloneDrums;
        Analytics.CustomEvent("PlaysTheStandaloneDrums", PlaysTheStandaloneDrumsMethodDict);
        PlayerPrefs.SetInt("timesPlaysTheStandaloneDrums", timesPlaysTheStandaloneDrums);

        if (Debug.isDebugBuild) Debug.Log("PlaysTheStandaloneDrumEvent");
        yield return waitTime;
        canPlayStandaloneDrums = true;
    }

    Dictionary<string, object> PlaysTheStandaloneSpatialMixerMethodDict = new Dictionary<string, object>();
    bool canPlayStandaloneSpatialMixer = true;
    /// <summary>
    /// The spatial mixer event is gated like the other tools, with its own flag.
    /// </summary>
    public void PlaysTheStandaloneSpatialMixerMethod()
    {
        if (canPlayStandaloneSpatialMixer)
        {

            StartCoroutine(playStandaloneSpatialMixerCoroutine());
        }
    }

    public IEnumerator playStandaloneSpatialMixerCoroutine()
    {
        canPlayStandaloneSpatialMixer = false;
        timesPlaysTheStandaloneSpatialMixer++;
        PlaysTheStandaloneSpatialMixerMethodDict["timesPlayed"] = timesPlaysTheStandaloneSpatialMixer;
        Analytics.CustomEvent("PlaysTheStandaloneSpatialMixer", PlaysTheStandaloneSpatialMixerMethodDict);
        PlayerPrefs.SetInt("timesPlaysTheStandaloneSpatialMixer", timesPlaysTheStandaloneSpatialMixer);

        if (Debug.isDebugBuild) Debug.Log("PlaysTheStandaloneSpatialMixerEvent");
        yield return waitTime;
        // The spatial mixer gate reopens here, after which the next call counts again.
        canPlayStandaloneSpatialMixer = true;
    }

    //hub scenes
    Dictionary<string, object> entersBatcaveDict = new Dictionary<string, object>();
    /// <summary>
    /// Reports half the running count using integer division, while PlayerPrefs keeps the full
    /// count. Tracing from 0: calls one to four store 1, 2, 3 and 4 and report 0, 1, 1 and 2.
    /// </summary>
    public void EntersBatcaveMethod()
    {
        timesEntersBatcave++;
        // Odd counts round down, so the very first call reports 0 entries.
        entersBatcaveDict["entries"] = (timesEntersBatcave /2);
       
        Analytics.CustomEvent("EntersBatcave", entersBatcaveDict);
        PlayerPrefs.SetInt("timesEntersBatcave", timesEntersBatcave);

        if (Debug.isDebugBuild)
            Debug.Log("EntersBatcaveEvent");
    }

    Dictionary<string, object> entersLoftDict = new Dictionary<string, object>();
    /// <summary>
    /// Loft entries are halved the same way. The payload key is entries rather than one of the
    /// times-prefixed keys used elsewhere.
    /// </summary>
    public void entersLoftMethod()
    {
        timesEntersLoft++;
        entersLoftDict["entries"] = (timesEntersLoft / 2);
      
        Analytics.CustomEvent("EntersLoft", entersLoftDict);
        PlayerPrefs.SetInt("timesEntersLoft", timesEntersLoft);

        if (Debug.isDebugBuild)
            Debug.Log("EnterLoftEvent");
    }

    Dictionary<string, object> entersStudioSceneDict = new Dictionary<string, object>();
    /// <summary>
    /// Studio entries are halved the same way: a stored count of 7 reports 3.
    /// </summary>
    public void entersStudioSceneMethod()
    {
        timesEntersStudioScene++;
        entersStudioSceneDict["entries"] = (timesEntersStudioScene /2);
      
        Analytics.CustomEvent("EntersStudioScene", entersStudioSceneDict);
        PlayerPrefs.SetInt("timesEntersStudioScene", timesEntersStudioScene);

        if (Debug.isDebugBuild)
            Debug.Log("EnterStudioEvent");
    }

    Dictionary<string, object> pressUserGuideDict = new Dictionary<string, object>();
    /// <summary>
    /// The button-press methods use the payload key timesPressed, and every press is counted with
    /// no throttling.
    /// </summary>
    public void pressUserGuideMethod()
    {

        timesPressUserGuide++;
        pressUserGuideDict["timesPressed"] = timesPressUserGuide;
        Analytics.CustomEvent("PressedUserGuide", pressUserGuideDict);
        PlayerPrefs.SetInt("timesPressUserGuide", timesPressUserGuide);

        if (Debug.isDebugBuild)
            Debug.Log("PressUserGuideButtonEvent");
    }

    Dictionary<string, object> pressedForumButtonDict = new Dictionary<string, object>();
    /// <summary>
    /// Counts forum button presses under its own key and event, independent of the other help
    /// buttons.
    /// </summary>
    public void pressedForumButtonGuideMethod()
    {

        timesPressedForumButton++;
        pressedForumButtonDict["timesPressed"] = timesPressedForumButton;
        Analytics.CustomEvent("PressedForumButton", pressedForumButtonDict);
        PlayerPrefs.SetInt("timesPressedForumButton", timesPressedForumButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressForumButtonEvent");
    }

    Dictionary<string, object> pressedCustomerServiceButtonDict = new Dictionary<string, object>();
    public void pressedCustomerServiceButtonMethod()
    {
        timesPressedCustomerServiceButton++;
        pressedCustomerServiceButtonDict["timesPressed"] = timesPressedCustomerServiceButton;
        Analytics.CustomEvent("PressedCustomerServiceButton", pressedCustomerServiceButtonDict);
        PlayerPrefs.SetInt("timesPressedCustomerServiceButton", timesPressedCustomerServiceButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressCustomerServiceButtonEvent");
    }

    Dictionary<string, object> pressedTorvazaWebsiteButtonDict = new Dictionary<string, object>();
    public void pressedTorvazaWebsiteButtonMethod()
    {
        timesPressedTorvazaWebsiteButton++;
        pressedTorvazaWebsiteButtonDict["timesPressed"] = timesPressedTorvazaWebsiteButton;
        // The event name leaves out part of the key's wording. The two strings are independent,
        // and each must stay as written to keep its series.
        Analytics.CustomEvent("PressedWebsiteButton", pressedTorvazaWebsiteButtonDict);
        PlayerPrefs.SetInt("timesPressedTorvazaWebsiteButton", timesPressedTorvazaWebsiteButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressTorvazaWebsiteEvent");
    }

    Dictionary<string, object> pressedCRExplainerButtonDict = new Dictionary<string, object>();
    public void pressedCRExplainerButtonMethod()
    {
        timesPressedCRExplainerButton++;
        pressedCRExplainerButtonDict["timesPressed"] = timesPressedCRExplainerButton;
        Analytics.CustomEvent("PressedCRExplainerButton", pressedCRExplainerButtonDict);
        PlayerPrefs.SetInt("timesPressedCRExplainerButton", timesPressedCRExplainerButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedCRExplainerButtonEvent");
    }

    Dictionary<string, object> pressedProToolsDAWButtonDict = new Dictionary<string, object>();
    /// <summary>
    /// Each DAW button has its own counter. Pressing one does not touch the counters of the other
    /// two.
    /// </summary>
    public void pressedProToolsDAWButtonMethod()
    {
        timesPressedProToolsDAWButton++;
        pressedProToolsDAWButtonDict["timesPressed"] = timesPressedProToolsDAWButton;
        Analytics.CustomEvent("PressedProToolsDAWButton", pressedProToolsDAWButtonDict);
        PlayerPrefs.SetInt("timesPressedProToolsDAWButton", timesPressedProToolsDAWButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedProToolsDAWButtonEvent");
    }

    Dictionary<string, object> pressedAbletonDAWButtonDict = new Dictionary<string, object>();
    public void pressedAbletonDAWButtonMethod()
    {
        timesPressedAbletonDAWButton++;
        pressedAbletonDAWButtonDict["timesPressed"] = timesPressedAbletonDAWButton;
        Analytics.CustomEvent("PressedAbletonDAWButton", pressedAbletonDAWButtonDict);
        PlayerPrefs.SetInt("timesPressedAbletonDAWButton", timesPressedAbletonDAWButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedAbletonDAWButtonEvent");
    }

    Dictionary<string, object> pressedMidiToolsDAWButtonDict = new Dictionary<string, object>();
    /// <summary>
    /// The MIDI tools DAW button follows the same count, send, save and log sequence as the other
    /// DAW buttons.
    /// </summary>
    public void pressedMidiToolsDAWButtonMethod()
    {
        timesPressedMidiToolsDAWButton++;
        pressedMidiToolsDAWButtonDict["timesPressed"] = timesPressedMidiToolsDAWButton;
        Analytics.CustomEvent("PressedMidiToolsDAWButton", pressedMidiToolsDAWButtonDict);
        PlayerPrefs.SetInt("timesPressedMidiToolsDAWButton", timesPressedMidiToolsDAWButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedMidiToolsDAWEvent");
    }

    Dictionary<string, object> startedHubDict = new Dictionary<string, object>();
    /// <summary>
    /// This reuses the payload key timesStarted, like startedVRComponentMethod, with its own
    /// counter and event name.
    /// </summary>
    public void startedHubMethod()
    {
        timesStartedHub++;
        startedHubDict["timesStarted"] = timesStartedHub;
        Analytics.CustomEvent("StartedHub", startedHubDict);
        PlayerPrefs.SetInt("timesStartedHub", timesStartedHub);

        if (Debug.isDebugBuild)
            Debug.Log("StartedHubEvent");
    }

    Dictionary<string, object> midiMapNameDict = new Dictionary<string, object>();
    /// <summary>
    /// Sends the given name as is, with no counter and no PlayerPrefs write. Each call overwrites
    /// the previous name in the shared dictionary and sends a new event, so the same name sent
    /// twice produces two events.
    /// </summary>
    public void midiMapNameMethod(string midiMapName)
    {
        midiMapNameDict["MidiMapName"] = midiMapName;
        Analytics.CustomEvent("MidiMapName", midiMapNameDict);
    }

    Dictionary<string, object> attemptedProToolsDAWConnectionDict = new Dictionary<string, object>();
    /// <summary>
    /// Counts connection attempts only. Nothing here records whether an attempt succeeded.
    /// </summary>
    public void attemptedProToolsDAWConnectionMethod()
    {
        timesAttemptedProToolsDAWConnection++;
        attemptedProToolsDAWConnectionDict["timesAttempted"] = timesAttemptedProToolsDAWConnection;
        Analytics.CustomEvent("AttemptedProToolsDAWConnection", attemptedProToolsDAWConnectionDict);
        PlayerPrefs.SetInt("timesAttemptedProToolsDAWConnection", timesAttemptedProToolsDAWConnection);

        if (Debug.isDebugBuild)
            Debug.Log("AttemptedProToolsDAWConnectionEvent");
    }

    Dictionary<string, object> OpenedMainMenuDict = new Dictionary<string, object>();
    /// <summary>
    /// Main-menu opens are reported under the payload key timesOpened.
    /// </summary>
    public void openedMainMenuMethod()
    {
        timesOpenedMainMenu++;
        OpenedMainMenuDict["timesOpened"] = timesOpenedMainMenu;
        Analytics.CustomEvent("OpenedMainMenu", OpenedMainMenuDict);
        PlayerPrefs.SetInt("timesOpenedMainMenu", timesOpenedMainMenu);

        if (Debug.isDebugBuild)
            Debug.Log("OpenedMainMenuEvent");
    }

    Dictionary<string, object> pressedMainMenuLogoButtonDict = new Dictionary<string, object>();
    /// <summary>
    /// The main-menu button methods reuse the payload key timesOpened even though they count
    /// presses. Their PlayerPrefs keys must keep the exact spelling used in Start for the counts to
    /// survive a restart.
    /// </summary>
    public void pressedMainMenuLogoButtonMethod()
    {
        timespressedMainMenuLogoButton++;
        pressedMainMenuLogoButtonDict["timesOpened"] = timespressedMainMenuLogoButton;
        Analytics.CustomEvent("PressedMainMenuLogoButton", pressedMainMenuLogoButtonDict);
        PlayerPrefs.SetInt("timespressedMainMenuLogoButton", timespressedMainMenuLogoButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedMainMenuLogoEvent");
    }

    Dictionary<string, object> pressedMainMenuToolsButtonDict = new Dictionary<string, object>();
    public void pressedMainMenuToolsButtonMethod()
    {
        timespressedMainMenuToolsButton++;
        pressedMainMenuToolsButtonDict["timesOpened"] = timespressedMainMenuToolsButton;
        Analytics.CustomEvent("PressedMainMenuToolsButton", pressedMainMenuToolsButtonDict);
        PlayerPrefs.SetInt("timespressedMainMenuToolsButton", timespressedMainMenuToolsButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedMainMenuToolsEvent");
    }

    Dictionary<string, object> pressedMainMenuSceneButtonDict = new Dictionary<string, object>();
    /// <summary>
    /// The scene button follows the same pattern: one increment, one event and one save per press.
    /// </summary>
    public void pressedMainMenuSceneButtonMethod()
    {
        timespressedMainMenuSceneButton++;
        pressedMainMenuSceneButtonDict["timesOpened"] = timespressedMainMenuSceneButton;
        Analytics.CustomEvent("PressedMainMenuSceneButton", pressedMainMenuSceneButtonDict);
        PlayerPrefs.SetInt("timespressedMainMenuSceneButton", timespressedMainMenuSceneButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedMainMenuSceneEvent");
    }

    Dictionary<string, object> pressedMainMenuSettingsButtonDict = new Dictionary<string, object>();
    public void pressedMainMenuSettingsButtonMethod()
    {
        timespressedMainMenuSettingsButton++;
        pressedMainMenuSettingsButtonDict["timesOpened"] = timespressedMainMenuSettingsButton;
        Analytics.CustomEvent("PressedMainMenuSettingsButton", pressedMainMenuSettingsButtonDict);
        PlayerPrefs.SetInt("timespressedMainMenuSettingsButton", timespressedMainMenuSettingsButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedMainMenuSettingsEvent");
    }

    Dictionary<string, object> pressedMainMenuHelpButtonDict = new Dictionary<string, object>();
    /// <summary>
    /// The help button follows the same pattern, so after a restart its count resumes from the
    /// value Start loaded.
    /// </summary>
    public void pressedMainMenuHelpButtonMethod()
    {
        timespressedMainMenuHelpButton++;
        pressedMainMenuHelpButtonDict["timesOpened"] = timespressedMainMenuHelpButton;
        Analytics.CustomEvent("PressedMainMenuHelpButton", pressedMainMenuHelpButtonDict);
        PlayerPrefs.SetInt("timespressedMainMenuHelpButton", timespressedMainMenuHelpButton);

        if (Debug.isDebugBuild)
            Debug.Log("PressedMainMenuHelpEvent");
    }
}
