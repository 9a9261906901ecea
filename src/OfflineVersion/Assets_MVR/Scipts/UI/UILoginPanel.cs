/*
 * Drives the login panel. OnLoginRequested sends the typed credentials to Account.TryLogin with
 * LoginAttempted as the callback, which either shows the error text or stores player info through
 * GameFileManager and switches to the account sub-panel. The account view shows the email, a buy
 * button when the control room isn't purchased, and one text per purchased product name. SkipLogin
 * marks the control room as purchased under a demo label without a request. Logout clears account
 * data and fields and returns to the login sub-panel. Both transitions ask HUBMain to toggle its
 * locked areas when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LanleVik.Player;

namespace LanleVik.UI
{
    public class UILoginPanel : UIPanel
    {

        [SerializeField]
        HUBMain main2dMenu;
        /*Inputs
        Name of input field from the front end */
        public string guiMessage
        {
            set {
                // With no text component assigned, setting the message does nothing.
                if (!guiMessageText)
                {
                    return; }
                guiMessageText.text = value;
                // Restarting the coroutine gives each new message a full guiMessageTime before it
                // is erased; a time of zero or less keeps the message until it is replaced.
                if (guiMessageTime > 0)
                {
                    StopCoroutine("ClearGUIText");
                    StartCoroutine("ClearGUIText", guiMessageText);
                }
            }
        }

        [SerializeField]
        float guiMessageTime = 5f;
        // responses from the front end
        [SerializeField]
        Text guiMessageText;
        [SerializeField]
        InputField usernameInput;
        public InputField passwordInput;

        /*Display uiInfo*/
        string usernameVal;
        string passwordVal;

        private WpApi_Error errormsg;

        [SerializeField]
        Text accountEmailDisplay;
        [SerializeField]
        GameObject buyButton;
        [SerializeField]
        Transform productTextParent;
        GameObject productTextPrefab;

        void Start()
        {

            productTextPrefab = Resources.Load(PrefabLocations.productText) as GameObject;
            // The logged-in flag is checked once here, so a panel created after login opens
            // straight on the account view.
            if (GameFileManager.loggedIn)
            {
                SwitchToLoggedIn();
            }
        }

        public override void OnEnable()
        {
            base.OnEnable();
          
        }

        // Clears responses from the GUI like "username or password is wrong", "username/password is empty" etc.
        IEnumerator ClearGUIText(Text text)
        {
            if (!text) { yield break; }
            yield return new WaitForSeconds(guiMessageTime); // yield makes this a coroutine which needs to be explicitly asked start by 'StartCoroutine()'
            // The text is checked again because it may have been destroyed during the wait.
            if (text) { text.text = ""; }
        }

        public void OnLoginRequested()
        {
            usernameVal = usernameInput.text;
            passwordVal = passwordInput.text;

            Account.TryLogin(usernameVal, passwordVal, LoginAttempted);



        }

        public void OnLogoutRequested()
        {
            guiMessage = "";
            usernameInput.GetComponent<LanleVik.Utilities.ToggleInputPlaceholder>().Clear();
            passwordInput.GetComponent<LanleVik.Utilities.ToggleInputPlaceholder>().Clear();

            GameFileManager.ClearAccountInfo();
            DisplayPanel((int)LoginPanelWindows.LogIn);

            if (main2dMenu != null)
            {
                main2dMenu.ToggleLockedAreas();
            }

        }

        public void OnSuccessfulLogin(string callbackMessage)
        {

            
            GameFileManager.UpdatePlayerInfo(callbackMessage);
            
        
            SwitchToLoggedIn();

        }

        public void LoginAttempted(string callbackMessage)
        {
            if (WpApi.IsError(callbackMessage))
            {
                errormsg = WpApi_Error.CreateFromJSON(callbackMessage);
                // The message is split on colons and the second part is shown, e.g. "Error: wrong
                // password" displays " wrong password".
                string[] words = errormsg.message.Split(':');
                
                guiMessage = words[1];


                return;
            }
            OnSuccessfulLogin(callbackMessage);
        }

        public void SwitchToLoggedIn()
        {
            DisplayPanel((int)LoginPanelWindows.AccountInfo);

            UpdateAccountPanel();

            if (main2dMenu != null)
            {
                main2dMenu.ToggleLockedAreas();
            }


        }

        public void GoToStorePage()
        {
            Application.OpenURL(WpApi.siteUrl + "product/controlroom/");
        }

        void UpdateAccountPanel()
        {
            accountEmailDisplay.text = GameFileManager.gameData.playerInfo.email;
            if (!GameFileManager.gameData.playerInfo.purchasedControlRoom)
            {
                buyButton.SetActive(true);
            }
            else
            {
                buyButton.SetActive(false);
            }
            CreateProductTexts();

        }

        public void SkipLogin()
        {
            // skippting login will allow to use the full functionality of the app but without any purchases
            // activate control room and set email to demomode
            GameFileManager.gameData.playerInfo.purchasedControlRoom = true;
            GameFileManager.gameData.playerInfo.email = "Demo Account";
            SwitchToLoggedIn();
        }

        public void CreateProductTexts()
        {
            // destroy old texts
            int i = productTextParent.childCount;
            // Old product texts are removed first so repeated calls don't stack duplicates;
            // counting down visits every existing child once.
            while (i-- > 0)
            {
                Destroy(productTextParent.GetChild(i).gameObject);
            }

            if (GameFileManager.gameData.playerInfo.purchasedProductNames == null || GameFileManager.gameData.playerInfo.purchasedProductNames.Length == 0)
            {
                return;
            }

            for (int j = 0; j < GameFileManager.gameData.playerInfo.purchasedProductNames.Length; j++)
            {
                GameObject go = Instantiate(productTextPrefab, productTextParent.position, productTextParent.rotation);
                // Passing false keeps the prefab's local layout instead of its world position
                // under the new parent.
                go.transform.SetParent(productTextParent, false);
                go.GetComponentInChildren<Text>().text = GameFileManager.gameData.playerInfo.purchasedProductNames[j];
            }

        }
    }

}
