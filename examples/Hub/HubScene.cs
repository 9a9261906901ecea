// The hub's scene, built in code: what the Unity editor's scene holds, with the serialized references between
// its objects and the prefabs that Resources.Load asks for. Each area of the window is built in its own file.
using System.IO;
using System.Linq;
using LanleVik;
using LanleVik.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hub
{
    public class HubSettings
    {
        /// <summary>Application.persistentDataPath: ControlRoom-data.gd, the sessions and PlayerPrefs.</summary>
        public string DataPath = Path.Combine(Directory.GetCurrentDirectory(), "hub-data");

        /// <summary>The vendor's site (WpApi.siteUrl); its REST API is under wp-json/.</summary>
        public string WordPressUrl = "http://127.0.0.1:8088/";

        /// <summary>Where the Protobuf sender aims (HubNetworkSwitcher's target): TCP on this port, UDP on port + 5.</summary>
        public int TargetPort = 8600;
    }

    public partial class HubScene
    {
        public HubSettings Settings;
        public GameObject Managers, Window, Prefabs;
        public HUBMain Main;

        /// <summary>Starts the player on a fresh world and loads the hub's scene into it, as the Unity player does.</summary>
        public static HubScene Start(HubSettings settings)
        {
            Directory.CreateDirectory(settings.DataPath);
            Player.Reset(settings.DataPath);
            Player.RunInitializeOnLoadMethods(typeof(HUBMain).Assembly, typeof(ForieroEngine.MIDIUnified.MIDI).Assembly);
            WpApi.siteUrl = settings.WordPressUrl;
            WpApi.hostUrl = settings.WordPressUrl + "wp-json/";
            var scene = new HubScene { Settings = settings };
            scene.Build();
            return scene;
        }

        void Build()
        {
            Prefabs = Kit.Node("Prefabs", null, false);
            Managers = Kit.Node("Managers", null, false);
            Window = Kit.Node("Window", null, false);
            Kit.Add<EventSystem>("EventSystem", Managers.transform);
            Main = Kit.Add<HUBMain>("HUB Main", Window.transform);
            Main.detailsParent = Kit.Node("Details", Main.transform, false).transform;
            Main.startedHub.AddListener(() => Debug.Log("ControlRoom hub started, data in " + Application.persistentDataPath));

            BuildManagers();
            BuildNetwork();
            BuildDaw();
            BuildSettings();
            BuildTools();
            BuildDolby();
            BuildPlugin();
            BuildAccount();
            BuildNews();
            BuildHelp();
            BuildDebug();
            BuildTabs();

            // The window opens on the Settings page, where the DAW is chosen; the others are hidden as a tab click leaves them.
            foreach (Transform page in Main.detailsParent)
                page.gameObject.SetActive(page == Panel("Settings"));

            Managers.SetActive(true);
            Window.SetActive(true);
        }

        /// <summary>
        /// The window's tab bar: a tab for each page; a click hides the other pages and shows its own. The tabs of the
        /// VR tools' pages are HUBMain's locked objects, shown only when ControlRoom is purchased.
        /// </summary>
        void BuildTabs()
        {
            Transform bar = Kit.Node("Tabs", Main.transform).transform;
            string[] locked = { Panel("Tools").name, Panel("Dolby").name, Panel("Plugin").name };
            foreach (Transform page in Main.detailsParent)
            {
                UIPanel panel = page.GetComponent<UIPanel>();
                Button button = Kit.Button(page.name + " Tab", bar, Main.HideAllPanels);
                button.onClick.AddListener(() => page.gameObject.SetActive(true));
                button.transform.position = new Vector3(0, -bar.childCount, 0);
                UITab tab = button.gameObject.AddComponent<UITab>();
                Kit.Set(tab, ("thisButton", button), ("buttonText", Kit.Label("Text", button.transform, page.name)), ("myPanel", panel));
                if (panel != null && panel.panelTabButton == null)
                    panel.panelTabButton = tab;
            }
            Kit.Set(Main, ("lockedObjects", locked.Select(page => bar.Find(page + " Tab").gameObject).ToArray()));
        }

        partial void BuildManagers();
        partial void BuildNetwork();
        partial void BuildDaw();
        partial void BuildSettings();
        partial void BuildTools();
        partial void BuildDolby();
        partial void BuildPlugin();
        partial void BuildAccount();
        partial void BuildNews();
        partial void BuildHelp();
        partial void BuildDebug();
    }
}
