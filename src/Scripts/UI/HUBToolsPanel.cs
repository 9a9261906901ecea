/*
 * Lists the session's tools (drum, fx cube, bff, eq) as buttons under four group parents, built
 * from GameFileManager.sessionData. DisplayTooSets rebuilds every button from that data, and
 * SpawnDynmicTool adds one tool to the data and then creates its button. Deleting has two stages:
 * RemoveTool destroys a button and queues its info in markedForDelete; ConfirmDeletions removes
 * the queued infos from session data, and CancelDeleteMode rebuilds the buttons from data when
 * anything was queued. The panel also runs the new, load and save-as session windows, routing
 * through an unsaved-changes warning first. It shows status text that a coroutine clears three
 * seconds after the latest message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using LanleVik.Profiles;
using LanleVik.Utilities;

namespace LanleVik.UI
{
    public class HUBToolsPanel : UIPanel
    {
        
        [SerializeField]
        HUBMain mainMenu;

        [SerializeField]
        Transform fxGroupParent;
        [SerializeField]
        Transform drumGroupParent;
        [SerializeField]
        Transform bffGroupParent;
        [SerializeField]
        Transform eqGroupParent;

        [SerializeField]
        WidgetModalPanel modalPanelScript;
        [SerializeField]
        RectTransform scrollContent;


        [SerializeField]
        DolbyHubModelPanel dolbyModelpanel;

        #region UI Elements

        [SerializeField]
        Button fxAddBtn;
        [SerializeField]
        Button drumAddBtn;
        [SerializeField]
        Button bffAddBtn;
        [SerializeField]
        Button eqAddBtn;
        [SerializeField]
        Button toolAddBtn;
        [SerializeField]
        Button toolRemoveBtn;
        [SerializeField]
        Text removeText;
        [SerializeField]
        Button removeOKBtn;
        [SerializeField]
        Button removeCancelBtn;
        #endregion

        #region Custom Colors
        public Color ErrorWarningColor;
        public Color successColor;
        #endregion

        #region Session Settings
        [SerializeField]
        Text currentSessionNameDisplayBox;
        #endregion

        #region File IO SubWindows
        [SerializeField]
        Text SaveMessageBox;
        [SerializeField]
        SessionSaveAsWindow saveAsWindow;
        [SerializeField]
        SessionOpenWindow loadSessionWindow;
        [SerializeField]
        SessionNewWindow newSessionWindow;
        [SerializeField]
        SessionUnSavedWindow unSavedWindow;
        [SerializeField]
        SessionWindows[] sessionWindows;
        #endregion

        /// <summary>
        /// Loaded from Resources once in Awake; every tool button is an instance of this prefab.
        /// </summary>
        private GameObject toolButtonPrefab;
        /// <summary>
        /// Cached, so each message-clear wait reuses the same three-second yield instruction.
        /// </summary>
        WaitForSeconds waitForSeconds = new WaitForSeconds(3);
        /// <summary>
        /// Handle of the pending clear, kept so a newer message can stop the older timer.
        /// </summary>
        Coroutine ClearGeneralMessageBoxCoroutine;
        void Awake()
        {
            toolButtonPrefab = Resources.Load(PrefabLocations.toolEditArea) as GameObject;
        }

        /// <summary>
        /// Rebuilds the buttons from session data each time the panel opens and drops any removals
        /// that were queued but never confirmed.
        /// </summary>
        public override void OnEnable ()
        {
            base.OnEnable();
            DisplayTooSets();
            markedForDelete.Clear();
        }

        /// <summary>
        /// Parented with worldPositionStays false, so the button takes its local layout under the
        /// group rather than keeping its world pose.
        /// </summary>
        public GameObject CreateNewToolOptionButton(Transform parentPos)
        {
            GameObject newTool = Instantiate(toolButtonPrefab, parentPos.position, parentPos.rotation);
            newTool.transform.SetParent(parentPos, false);
            return newTool;
        }

        /// <summary>
        /// The tool is added to session data under the next free index for its type, and the button
        /// is then bound to that same index; an unknown type leaves parent and info null and aborts
        /// before anything is added. After that the new tool's edit modal opens, and the add and
        /// delete buttons, the panel and the scroll height are refreshed.
        /// </summary>
        void SpawnDynmicTool(InteractableType type)
        {
            Transform parentPos =null;
            SettingsInfo newInfo = null;
            // The index is fetched once, so the new info and the lookup in SetToolButtonReference
            // use the same value.
            int index = GameFileManager.sessionData.GetNextAvaliableIndex(type);

            switch (type)
            {
                case InteractableType.drum:
                    parentPos = drumGroupParent;
                    newInfo = new MidiDrumInfo(index);
                    break;
                case InteractableType.fxCube:
                    parentPos = fxGroupParent;
                    newInfo = new MidiFxInfo(index);
                    break;
                case InteractableType.bff:
                    parentPos = bffGroupParent;
                    newInfo = new MidiBffInfo(index);
                    break;
                case InteractableType.eq:
                    parentPos = eqGroupParent;
                    newInfo = new MidiEqInfo(index);
                    break;
                default:
                    break;
            }

            if (parentPos == null || newInfo == null)
            {
                Debug.LogError(" Adding new tool failed ");
                return;
            }
            
            GameFileManager.sessionData.AddNewTool(newInfo);
            GameObject newToolButton = CreateNewToolOptionButton(parentPos);
            SetToolButtonReference(newToolButton, type, index);
            CheckIfAllowAddingMore();
            newToolButton.GetComponent<WidgetToolEdit>().OpenmodalPanel();
            CheckIfShowDeleteButton();
            RefreshPanel();
            ResizeScrollContent();
        }

        public void SpawnDrumOption()
        {
            SpawnDynmicTool(InteractableType.drum);
        }

        public void SpawnCubeOption()
        {
            SpawnDynmicTool(InteractableType.fxCube);
        }

        public void SpawnBffOption()
        {
            SpawnDynmicTool(InteractableType.bff);
        }

        public void SpawnEqOption()
        {
            SpawnDynmicTool(InteractableType.eq);
        }


        /// <summary>
        /// Binds the button to the session's SettingsInfo for this type and index, so that info
        /// must already exist. It wires the button's remove control to RemoveTool and then calls
        /// Init.
        /// </summary>
        public void SetToolButtonReference(GameObject editarea, InteractableType type , int toolindex)
        {
            WidgetToolEdit editScript =  editarea.GetComponent<WidgetToolEdit>();
            editScript.modalPanel = modalPanelScript.gameObject;
            editScript.midiInfo = GameFileManager.sessionData.GetSettingInfo(type, toolindex);
            editScript.removeButton.onClick.AddListener(() =>
            {
                RemoveTool(editScript);
            });
            editScript.Init();
        }

        /// <summary>
        /// Each type's add button is shown only while that type's count is below DefaultSettings'
        /// maximum. The general add button stays visible if any type still has room. With no groups
        /// at all, allMaxedOut stays true and the general button is hidden.
        /// </summary>
        void CheckIfAllowAddingMore()
        {
            bool allMaxedOut = true;
            foreach (var group in GameFileManager.sessionData.GetInteractableInfo())
            {
                var type = group.Key;
                int currCount = group.Value.Count;
                bool onOff = false;
                if (currCount < DefaultSettings.GetMaxCountByType(type))
                {
                    onOff = true;
                    allMaxedOut = false;
                }

                ShowAddButtonOfType(type, onOff);
            }

            if (allMaxedOut)
            {
                toolAddBtn.gameObject.SetActive(false);
            }
            else
            {
                toolAddBtn.gameObject.SetActive(true);
            }
        }


        void ShowAddButtonOfType(InteractableType type, bool onOff)
        {
            GameObject target = null;

            switch (type)
            {
                case InteractableType.drum:

                    target = drumAddBtn.gameObject;
                    break;
                case InteractableType.fxCube:
                    target = fxAddBtn.gameObject;

                    break;
                case InteractableType.bff:
                    target = bffAddBtn.gameObject;
                    break;
                case InteractableType.eq:
                    target = eqAddBtn.gameObject;
                    break;
                default:
                    break;
            }

            if (target != null)
            {
                target.SetActive(onOff);
            }
        }


        /// <summary>
        /// Only queues the deletion: the button is destroyed, but its info stays in session data
        /// until ConfirmDeletions. The general add button is switched off after
        /// CheckIfAllowAddingMore may have turned it on, so it stays hidden while delete mode is
        /// open.
        /// </summary>
        public void RemoveTool(WidgetToolEdit toolScript)
        {
            Destroy(toolScript.gameObject);
            markedForDelete.Add(toolScript.midiInfo);
            CheckIfAllowAddingMore();
            toolAddBtn.gameObject.SetActive(false);
            RefreshPanel();
            mainMenu.SaveSettings();
        }

        void CheckIfShowDeleteButton()
        {
            if (GameFileManager.sessionData.IfAnyToolExists())
            {
                toolRemoveBtn.gameObject.SetActive(true);
            }
            else
            {
                toolRemoveBtn.gameObject.SetActive(false);
            }
        }

        //removes the tool from the list after accepting user confirm
        public void ConfirmDeletions()
        {
            // Must run before CancelDeleteMode, which rebuilds the buttons from session data when
            // anything was queued and then empties the queue. The button rebuild therefore
            // reflects the deletions.
            GameFileManager.sessionData.DeleteTools(markedForDelete);
            CancelDeleteMode();
            CheckIfShowDeleteButton();
        }

        /// <summary>
        /// Puts every tool button into remove mode and swaps the add and remove buttons for OK and
        /// Cancel.
        /// </summary>
        public void ShowDeleteMode()
        {
            foreach (Transform fxBtn in fxGroupParent)
            {
                fxBtn.GetComponent<WidgetToolEdit>().ShowRemoveOverlay(true);
            }
            foreach (Transform drumBtn in drumGroupParent)
            {
                drumBtn.GetComponent<WidgetToolEdit>().ShowRemoveOverlay(true);
            }
            foreach (Transform bffBtn in bffGroupParent)
            {
                bffBtn.GetComponent<WidgetToolEdit>().ShowRemoveOverlay(true);
            }
            foreach (Transform eqBtn in eqGroupParent)
            {
                eqBtn.GetComponent<WidgetToolEdit>().ShowRemoveOverlay(true);
            }

            removeOKBtn.gameObject.SetActive(true);
            removeCancelBtn.gameObject.SetActive(true);
            toolRemoveBtn.gameObject.SetActive(false);
            toolAddBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Leaves delete mode. When reached without confirming, the queued infos are still in
        /// session data, so the rebuild brings their buttons back and the removals are undone.
        /// </summary>
        public void CancelDeleteMode()
        {
            foreach (Transform fxBtn in fxGroupParent)
            {
                fxBtn.GetComponent<WidgetToolEdit>().ShowRemoveOverlay(false);
            }
            foreach (Transform drumBtn in drumGroupParent)
            {
                drumBtn.GetComponent<WidgetToolEdit>().ShowRemoveOverlay(false);
            }
            foreach (Transform bffBtn in bffGroupParent)
            {
                bffBtn.GetComponent<WidgetToolEdit>().ShowRemoveOverlay(false);
            }
            foreach (Transform eqBtn in eqGroupParent)
            {
                eqBtn.GetComponent<WidgetToolEdit>().ShowRemoveOverlay(false);
            }

            removeCancelBtn.gameObject.SetActive(false);
            removeOKBtn.gameObject.SetActive(false);

            // Both buttons are switched on first. CheckIfAllowAddingMore then hides the add button
            // again if every type is full, and ConfirmDeletions hides the remove button afterwards
            // if no tool is left.
            toolAddBtn.gameObject.SetActive(true);
            toolRemoveBtn.gameObject.SetActive(true);
            CheckIfAllowAddingMore();

            if (markedForDelete.Count > 0)
            {
                DisplayTooSets();
            }
            markedForDelete.Clear();
            RefreshPanel();
        }


        /// <summary>
        /// Re-runs Init on each existing tool button without recreating any.
        /// </summary>
        public void UpdateToolListNames()
        {
            foreach (Transform fxBtn in fxGroupParent)
            {
                fxBtn.GetComponent<WidgetToolEdit>().Init();
            }
            foreach (Transform drumBtn in drumGroupParent)
            {
                drumBtn.GetComponent<WidgetToolEdit>().Init();
            }
            foreach (Transform bffBtn in bffGroupParent)
            {
                bffBtn.GetComponent<WidgetToolEdit>().Init();
            }
            foreach (Transform eqBtn in eqGroupParent)
            {
                eqBtn.GetComponent<WidgetToolEdit>().Init();
            }

        }


        /// <summary>
        /// When there are unsaved changes, the warning window opens instead, with
        /// OpenNewSessionWindowByPassCheck as the action for its don't-save choice.
        /// </summary>
        public void OpenNewSessionWindow()
        {
            CloseAllPopUp();

            if (GameFileManager.AreThereUnSavedChanges())
            {
                //show modal saying that they have UnSavedChanges
                OpenUnSavedWarningWindow(OpenNewSessionWindowByPassCheck);
            }
            else
            {
                newSessionWindow.ShowWindow();
            }
        }

        /// <summary>
        /// Skips the unsaved-changes check; it is passed as the callback from the warning window.
        /// </summary>
        public void OpenNewSessionWindowByPassCheck()
        {
            CloseAllPopUp();
            newSessionWindow.ShowWindow();
        }

        /// <summary>
        /// Same flow as OpenNewSessionWindow, but it leads to the load window.
        /// </summary>
        public void OpenLoadSessionWindow()
        {
            CloseAllPopUp();

            if (GameFileManager.AreThereUnSavedChanges())
            {
                OpenUnSavedWarningWindow(OpenLoadSessionWindowByPassCheck);
            }
            else
            {
                loadSessionWindow.ShowWindow();
            }
        }

        public void OpenLoadSessionWindowByPassCheck()
        {
            CloseAllPopUp();
            loadSessionWindow.ShowWindow();
        }

        /// <summary>
        /// Closes the other session windows so only the warning is visible. The given action is
        /// what runs when the user chooses not to save.
        /// </summary>
        public void OpenUnSavedWarningWindow(Action callBackMethod)
        {
            CloseAllPopUp();
            unSavedWindow.ShowWindow();

            unSavedWindow.DisplayMessage("You have unsaved changes, loading a new session will discard any unsaved changes!", ErrorWarningColor);
            unSavedWindow.SetDontSaveClickResult(callBackMethod);
        }

        public void OpenSaveAsWindow()
        {
            CloseAllPopUp();
            saveAsWindow.ShowWindow();
        }

        void CloseAllPopUp()
        {
            foreach (var window in sessionWindows)
            {
                window.HideWindow();
            }
        }


        /// <summary>
        /// Stops any pending clear as well, so an old timer cannot act on the box later.
        /// </summary>
        public void HideGeneralMessage()
        {
            StopClearMessageCoroutine();
            SaveMessageBox.text = "";
        }

        /// <summary>
        /// Each new message restarts the timer, so the text clears three seconds after the latest
        /// message rather than the first one.
        /// </summary>
        public void DisplayMessageToGeneralMessageBox(string message, Color color)
        {
            SaveMessageBox.color = color;
            SaveMessageBox.text = message;
            StopClearMessageCoroutine();
            ClearGeneralMessageBoxCoroutine = StartCoroutine(ClearGeneralMessageBoxRoutine());
        }

        void StopClearMessageCoroutine()
        {
            if (ClearGeneralMessageBoxCoroutine != null)
            {
                StopCoroutine(ClearGeneralMessageBoxCoroutine);
            }
        }

        void ClearGeneralMessageBox()
        {
            SaveMessageBox.text = "";
        }


        IEnumerator ClearGeneralMessageBoxRoutine()
        {
            yield return waitForSeconds;
            ClearGeneralMessageBox();
        }

        /// <summary>
        /// An empty or null name keeps the window open with an error. On success the general box
        /// reports Application.persistentDataPath and the window closes; on failure the window
        /// stays open with a message.
        /// </summary>
        public void SaveAsSession()
        {
            string newSessionName = saveAsWindow.NewSessionName();
            if (string.IsNullOrEmpty(newSessionName))
            {
                saveAsWindow.DisplayMessage("Session name cant be empty.", ErrorWarningColor);
            }
            else
            {
                if (GameFileManager.SaveSessionData(newSessionName))
                {
                    DisplayMessageToGeneralMessageBox("Save successful. The file can be found at " + (Application.persistentDataPath), successColor);
                    saveAsWindow.HideWindow();
                }
                else
                {
                    saveAsWindow.DisplayMessage("Save Failed.", ErrorWarningColor);
                }
            }
        }
        /// <summary>
        /// On success it rebuilds the tool buttons and the spheres panel. It then raises the hub
        /// events that send the interactable list and the positions for the current VR scene. On
        /// failure the load window stays open with an error.
        /// </summary>
        public void LoadSessionFile(string sessionName)
        {
            if (GameFileManager.LoadSessionData(sessionName))
            {
                DisplayMessageToGeneralMessageBox("Load successful, the tools have been updated", successColor);
                DisplayTooSets();
                dolbyModelpanel.DisplaySpheres();
                HubInbound_S.Instance.InvokeGetInteractableListEvt();
                HubInbound_S.Instance.InvokeGetInteractablePositionsEvt(mainMenu.CurrentVRScene);
                loadSessionWindow.HideWindow();
            }
            else
            {
                loadSessionWindow.DisplayMessage("Load Failed", ErrorWarningColor);
            }
        }

        public void CreateNewSession()
        {
            if (string.IsNullOrEmpty(newSessionWindow.NewSessionName()))
            {
                newSessionWindow.DisplayMessage("Session name cant be empty", ErrorWarningColor);
                return;
            }
            // The tool buttons below are rebuilt whether or not this save succeeded, so they show
            // whatever session data GameFileManager holds afterwards.
            if (GameFileManager.SaveBrandNewSession(newSessionWindow.NewSessionName()))
            {
                DisplayMessageToGeneralMessageBox("New Session created.", successColor);
            }
            else
            {
                DisplayMessageToGeneralMessageBox("New Session Creation Failed.", ErrorWarningColor);
            }
            DisplayTooSets();
        }

        /// <summary>
        /// Empties all four groups and creates one button per stored tool. Destroy takes effect at
        /// the end of the frame, so the old children still exist while the new ones are added; the
        /// rebuild reads only session data. Types without a matching group get no buttons.
        /// </summary>
        public void DisplayTooSets()
        {
            foreach (Transform fxBtn in fxGroupParent)
            {
                Destroy(fxBtn.gameObject);
            }
            foreach (Transform drumBtn in drumGroupParent)
            {
                Destroy(drumBtn.gameObject);
            }
            foreach (Transform bffBtn in bffGroupParent)
            {
                Destroy(bffBtn.gameObject);
            }
            foreach (Transform eqBtn in eqGroupParent)
            {
                Destroy(eqBtn.gameObject);
            }
            foreach (var midiInteractableDictionary in GameFileManager.sessionData.GetInteractableInfo())
            {
                InteractableType interactableType = midiInteractableDictionary.Key;

                int toolIndex = -1;
                Transform parentTransform = null;
                switch (interactableType)
                {
                    case InteractableType.drum:
                        parentTransform = drumGroupParent;
                        break;
                    case InteractableType.fxCube:
                        parentTransform = fxGroupParent;
                        break;
                    case InteractableType.bff:
                        parentTransform = bffGroupParent;
                        break;
                    case InteractableType.eq:
                        parentTransform = eqGroupParent;
                        break;
                    default:
                        break;
                }

                foreach (var indexAndSettingInfoPair in midiInteractableDictionary.Value)
                {
                    toolIndex = indexAndSettingInfoPair.Key;
                    if (parentTransform != null)
                    {

                        GameObject g =  CreateNewToolOptionButton(parentTransform);
                        SetToolButtonReference(g, interactableType, toolIndex);
                    }
                }
            }
            CheckIfAllowAddingMore();
            CheckIfShowDeleteButton();
            ResizeScrollContent();
        }

        /// <summary>
        /// Height is 50 units per tool across all types, and the width is unchanged. For example, 3
        /// drums and 2 eq tools give a height of 250.
        /// </summary>
        void ResizeScrollContent()
        {
            float x = scrollContent.sizeDelta.x;
            float y = 50 * GameFileManager.sessionData.GetTotalToolCount();
            scrollContent.sizeDelta = new Vector2(x, y);
        }

        /// <summary>
        /// Infos removed in the UI but not yet removed from session data. The list is emptied on
        /// enable and whenever delete mode ends.
        /// </summary>
        List<SettingsInfo> markedForDelete = new List<SettingsInfo>();
    }
}
