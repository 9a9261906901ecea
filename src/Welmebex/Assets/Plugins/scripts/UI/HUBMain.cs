/*
 * Main hub controller built on SettingsLoader. On Start it loads settings, shows the details area,
 * sets the locked objects from the player's purchase flag, and then raises startedHub. While
 * enabled it answers two HubInbound_S requests through HubOutbound_S, sending the session's
 * interactables as JsonUtility objects joined with no separator. The position request also records
 * its scene index, which CurrentVRScene exposes.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using ForieroEngine.MIDIUnified;
using LanleVik.Network;
using LanleVik.Utilities;
using LanleVik.Profiles;

namespace LanleVik.UI
{
    public class HUBMain : SettingsLoader
    {
        [SerializeField]
        private GameObject[] lockedObjects;

        public HubDawProfileManager hubDawProfileMananger;

        /// <summary>
        /// The last scene index received by GetInteractabelSpawnPosition; it is 0 until the first
        /// request.
        /// </summary>
        private int _currentVRScene;
        public int CurrentVRScene
        {
            get
            {
                return _currentVRScene;
            }
        }

        public UnityEvent startedHub;

        void Start()
        {
            LoadSettings();
            Init();
            startedHub.Invoke();
        }

        void Init()
        {
            detailsParent.gameObject.SetActive(true);
            ToggleLockedAreas();
        }

        void OnEnable()
        {
            // Handlers are added on enable and removed on disable, so they run only while this
            // object is active and are not doubled when it is enabled again.
            SubscribeToEvents();
        }

        private void OnDisable()
        {
            UnSubscribleFromEvent();
        }

        private void SubscribeToEvents()
        {
            HubInbound_S.Instance.GetInteractableListEvt += GetInteractableSpawnList;
            HubInbound_S.Instance.GetInteractablePositionsEvt += GetInteractabelSpawnPosition;
        }

        private void UnSubscribleFromEvent()
        {
            HubInbound_S.Instance.GetInteractableListEvt -= GetInteractableSpawnList;
            HubInbound_S.Instance.GetInteractablePositionsEvt -= GetInteractabelSpawnPosition;
        }

        void GetAccountAttempted(string callbackMessage)
        {
            // On error, the account info is cleared and the message logged. On success, the player
            // info is updated and the locks and details area are refreshed.
            if (WpApi.IsError(callbackMessage))
            {
                GameFileManager.ClearAccountInfo();
                Debug.LogError(callbackMessage);
            }
            else
            {
                GameFileManager.UpdatePlayerInfo(callbackMessage);
                ToggleLockedAreas();
                Init();
            }
        }

        public void ToggleLockedAreas()
        {
            for (int i = 0; i < lockedObjects.Length; i++)
            {
                // Each locked object is active exactly when purchasedControlRoom is true.
                if (GameFileManager.gameData.playerInfo.purchasedControlRoom)
                {
                    lockedObjects[i].SetActive(true);
                }
                else
                {
                    lockedObjects[i].SetActive(false);
                }
            }
        }

        public void HideAllPanels()
        {
            // Deactivates every direct child of detailsParent.
            foreach (Transform child in detailsParent)
            {
                child.gameObject.SetActive(false);
            }
        }

        public void SaveSettings()
        {
            GameFileManager.Save();
        }

        [SerializeField]
        private bool testGetInteractable;
        void Update()
        {
            // The test trigger below works only in the editor.
            if (!Application.isEditor)
            {
                return;
            }

            if (testGetInteractable)
            {
                // The flag is reset before the call, so ticking it in the Inspector sends one
                // reply.
                testGetInteractable = false;
                GetInteractableSpawnList();
            }
        }

        /// <summary>
        /// Reused between position requests and cleared each time; the spawn-list method builds its
        /// own instead.
        /// </summary>
        StringBuilder myStringBuilder = new StringBuilder();
        private void GetInteractableSpawnList()
        {
            StringBuilder returnString = new StringBuilder();
            foreach (KeyValuePair<InteractableType, Dictionary<int, SettingsInfo>> keyInfo in GameFileManager.sessionData.GetInteractableInfo())
            {
                foreach (KeyValuePair<int, SettingsInfo> info in keyInfo.Value)
                {
                    // Each SettingsInfo becomes one JSON object, so two entries produce
                    // "{...}{...}" with nothing between them.
                    returnString.Append(JsonUtility.ToJson(info.Value));
                }
            }
            HubOutbound_S.Instance.InvokeOnDawSendInteractableSpawnListEvt(returnString.ToString());
        }

        private void GetInteractabelSpawnPosition(int sceneIndex)
        {
            _currentVRScene = sceneIndex;
            myStringBuilder.Clear();
            List<InteractablePositionRotation> interactables = GameFileManager.sessionData.GetInteractablePositionRotations(sceneIndex);
            // A null list sends an empty string.
            if (interactables != null)
                foreach (var interactable in interactables)
                {
                    myStringBuilder.Append(JsonUtility.ToJson(interactable));
                }

            HubOutbound_S.Instance.InvokeOnDawSendInteractableTransformEvt(myStringBuilder.ToString());
        }
    }
}
