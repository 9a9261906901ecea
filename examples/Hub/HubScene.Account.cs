// The hub's scene, the vendor's site: the login page with its account panel and ProductText prefab, the news list
// with its NewsLinkArea prefab, and the help page's links.
using LanleVik;
using LanleVik.UI;
using LanleVik.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hub
{
    public partial class HubScene
    {
        public UILoginPanel Login;
        public HubNewsPanel News;
        public HUBHelpPanel Help;

        partial void BuildAccount()
        {
            // The product-text label is built under the Prefabs node and registered under
            // PrefabLocations.productText, so it is not a child of any page.
            Resources.Register(PrefabLocations.productText, Kit.Label("ProductText", Prefabs.transform).gameObject);
            Transform page = Panel("Account");
            Login = page.gameObject.AddComponent<UILoginPanel>();
            // Both nodes sit on the same Account page: the inputs and sign-in buttons go on the
            // first, and the sign-out button and account details go on the second.
            GameObject logIn = Kit.Node("Log In", page), account = Kit.Node("Account Info", page, false);
            InputField username = LoginInput("Username", logIn.transform);
            // The username field is kept in a local and handed over by name below, while the
            // password field is assigned directly.
            Login.passwordInput = LoginInput("Password", logIn.transform);
            Kit.Button("Log In", logIn.transform, Login.OnLoginRequested);
            Kit.Button("Skip Login", logIn.transform, Login.SkipLogin);
            Kit.Button("Log Out", account.transform, Login.OnLogoutRequested);
            Login.subPanels = new[] { logIn, account }; // LoginPanelWindows: LogIn, AccountInfo
            // Each pair names a UILoginPanel member and the object to put in it; the buy button
            // and product parent are children of the account node, so they are shown and hidden
            // with it.
            Kit.Set(Login, ("main2dMenu", Main), ("guiMessageText", Kit.Label("Message", page)), ("usernameInput", username),
                ("accountEmailDisplay", Kit.Label("Email", account.transform)),
                ("buyButton", Kit.Button("Buy ControlRoom", account.transform, Login.GoToStorePage).gameObject),
                ("productTextParent", Kit.Node("Products", account.transform).transform));
        }

        static InputField LoginInput(string name, Transform parent)
        {
            InputField input = Kit.Input(name, parent);
            // ToggleInputPlaceholder gets the placeholder's own object; this relies on Kit.Input
            // giving the field a placeholder, since a null placeholder makes this line throw.
            input.gameObject.AddComponent<ToggleInputPlaceholder>().placeholderText = input.placeholder.gameObject;
            return input;
        }

        partial void BuildNews()
        {
            // The news-link prefab is built under the Prefabs node, not under the News page.
            WidgetNewsLink link = Kit.Add<WidgetNewsLink>("NewsLinkArea", Prefabs.transform);
            link.featuredImg = Kit.Add<RawImage>("Featured Image", link.transform);
            link.excerptText = Kit.Label("Excerpt", link.transform);
            link.gameObject.AddComponent<Image>();
            // Unity copies only persistent listeners to instances, which is why the prefab's
            // button uses AddPersistentListener while scene-only widgets use AddListener.
            link.gameObject.AddComponent<Button>().onClick.AddPersistentListener(link.GoToUrl);
            Resources.Register(PrefabLocations.newsLinkArea, link.gameObject);

            // News and Help both take Main as their menu, and each list parent is a child of its
            // own page.
            News = Panel("News").gameObject.AddComponent<HubNewsPanel>();
            News.mainMenu = Main;
            News.listParent = Kit.Node("News List", News.transform).transform;
        }

        partial void BuildHelp()
        {
            // The button prefab gets a TextMeshPro text child and is registered under
            // PrefabLocations.button.
            Button prefab = Kit.Button("Button", Prefabs.transform);
            Kit.Add<TextMeshProUGUI>("Text", prefab.transform);
            Resources.Register(PrefabLocations.button, prefab.gameObject);

            Help = Panel("Help").gameObject.AddComponent<HUBHelpPanel>();
            Help.mainMenu = Main;
            Help.manualLinksParent = Kit.Node("Manual Links", Help.transform).transform;
            Help.helpLinksParent = Kit.Node("Help Links", Help.transform).transform;
            // The manual URL is built once here and captured by the button's lambda, so a later
            // change to Settings.WordPressUrl does not reach it.
            string manual = Settings.WordPressUrl + "manual/";
            Kit.Button("User Manual", Help.manualLinksParent, () => Help.GoToPage(manual));
            Button support = Kit.Button("Support", Help.helpLinksParent);
            // Kit.Set returns the OpenURL it filled, so its GoToURL can become the click listener
            // in the same expression; the support URL is also fixed at build time.
            support.onClick.AddListener(Kit.Set(support.gameObject.AddComponent<OpenURL>(), ("url", Settings.WordPressUrl + "support/")).GoToURL);
        }
    }
}
