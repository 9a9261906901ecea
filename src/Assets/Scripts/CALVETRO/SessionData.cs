using System;
using System.Collections.Generic;
using UnityEngine;

namespace LanleVik.Profiles
{
    [Serializable]
    public class SessionData
    {
        //The map of all settings info for every interactable type and for every created tool. 
        private Dictionary<InteractableType, Dictionary<int, SettingsInfo>> interactablesInfos =
            new Dictionary<InteractableType, Dictionary<int, SettingsInfo>>();

        // the mapping from : Taht particular scene index -> Contain all interactable types for that scene -> and then for every interactable type what would be all the properties on this type including how many of them and at which position and rotation.
        private Dictionary<int, Dictionary<InteractableType, Dictionary<int, InteractablePositionRotation>>>
            SceneInteractableTransform = new Dictionary<int, Dictionary<InteractableType, Dictionary<int, InteractablePositionRotation>>>();

        //These data are jsut used locally (memory wise better than to create new objects every frame)
        private List<InteractablePositionRotation> temporaryList = new List<InteractablePositionRotation>();

        public SessionData()
        {
            foreach (InteractableType type in Enum.GetValues(typeof(InteractableType)))
            {
                if (DefaultSettings.MaxAllowedInteractablePerType.ContainsKey(type))
                {
                    var startingCount = DefaultSettings.MaxAllowedInteractablePerType[type].startingCount;
                    var dict = new Dictionary<int, SettingsInfo>();
                    for (int x = 0; x < startingCount; x++)
                    {
                        dict.Add(x, DefaultSettings.GetDefaultSettingInfo(type, x));
                    }

                    interactablesInfos.Add(type, dict);
                }
            }
        }


        public void UpdateInteractableTransform(int sceneIndex, int type, int toolIndex, float[] position, float[] euler)
        {
            //1- Create an interactable for that info
            var objInteractableType = (InteractableType)type;
            var newInteracInfo = new InteractablePositionRotation(objInteractableType, toolIndex, position, euler);

            //This section is only for the very first time
            if (!SceneInteractableTransform.ContainsKey(sceneIndex))
            {
                //1 - Add new scene index if it was not found
                SceneInteractableTransform.Add(sceneIndex,
                    new Dictionary<InteractableType, Dictionary<int, InteractablePositionRotation>>());
                //2- Add this interactavble type to all the lists
                SceneInteractableTransform[sceneIndex].Add(objInteractableType,
                    new Dictionary<int, InteractablePositionRotation>() { { toolIndex, newInteracInfo } });
            }
            else
            {
                //2- Add this interactavble type to all the lists
                if (!SceneInteractableTransform[sceneIndex].ContainsKey(objInteractableType))
                {
                    SceneInteractableTransform[sceneIndex].Add(objInteractableType,
                        new Dictionary<int, InteractablePositionRotation>() { { toolIndex, newInteracInfo } });
                }
            }

            //3- Add the data
            if (!SceneInteractableTransform[sceneIndex][objInteractableType].ContainsKey(toolIndex))
            {
                SceneInteractableTransform[sceneIndex][objInteractableType].Add(toolIndex, newInteracInfo);
            }
            else
            {
                SceneInteractableTransform[sceneIndex][objInteractableType][toolIndex] = newInteracInfo;
            }

            GameFileManager.SaveSessionData("CRTS");
        }

        public int GetNextAvaliableIndex(InteractableType type)
        {
            int index = 0;
            while (interactablesInfos[type].ContainsKey(index))
            {
                index++;
            }
            return index;
        }

        public void AddNewTool(SettingsInfo newSettingsInfo)
        {
            var type = newSettingsInfo.type;
            var toolIndex = newSettingsInfo.toolIndex;

            //Add to settings
            if (!interactablesInfos.ContainsKey(type))
            {
                interactablesInfos.Add(type, new Dictionary<int, SettingsInfo>());
            }
            if (!interactablesInfos[type].ContainsKey(toolIndex))
            {
                interactablesInfos[type].Add(toolIndex, newSettingsInfo);

            }
            else
            {
                interactablesInfos[type][toolIndex] = newSettingsInfo;
            }

            GameFileManager.SaveSessionData("CRTS");
        }

        public void DeleteTools(List<SettingsInfo> toolsTodelete)
        {
            foreach (var tooltoDelete in toolsTodelete)
            {
                if (DoesToolExist(tooltoDelete.type, tooltoDelete.toolIndex))
                {
                    interactablesInfos[tooltoDelete.type].Remove(tooltoDelete.toolIndex);
                }
            }

            GameFileManager.SaveSessionData("CRTS");
        }

        public bool IfAnyToolExists()
        {
            int totalToolsCount = 0;
            foreach (var item in interactablesInfos)
            {
                totalToolsCount += item.Value.Count;
            }

            if (totalToolsCount > 0)
            {
                return true;
            }

            return false;

        }

        public SettingsInfo GetSettingInfo(InteractableType type, int toolIndex)
        {
            if (!DoesToolExist(type, toolIndex))
            {
                return null;
            }

            return interactablesInfos[type][toolIndex];
        }

        public NoteOctavesEnum GetNoteOctavesEnum(InteractableType type, int toolIndex, int noteIndex)
        {
            if (!DoesToolExist(type, toolIndex))
            {
                return NoteOctavesEnum.undefined;
            }

            return interactablesInfos[type][toolIndex].notes[noteIndex];
        }

        /// <summary>
        /// Update all the colour, name, midi channel and cc of a particular interactable.
        /// </summary>
        /// <param name="settingsInfo"></param>
        public void UpdateInteractableInfo(SettingsInfo settingsInfo)
        {
            if (!DoesToolExist(settingsInfo.type, settingsInfo.toolIndex))
            {
                return;
            }

            interactablesInfos[settingsInfo.type][settingsInfo.toolIndex] = settingsInfo;

            GameFileManager.SaveSessionData("CRTS");
        }

        public List<InteractablePositionRotation> GetInteractablePositionRotations(int sceneIndex)
        {
            if (!SceneInteractableTransform.ContainsKey(sceneIndex))
            {
                return null;
            }
            else
            {
                temporaryList.Clear();

                foreach (var interactable in SceneInteractableTransform[sceneIndex])
                {
                    foreach (var pairValue in interactable.Value)
                    {
                        temporaryList.Add(pairValue.Value);
                    }

                }

                return temporaryList;
            }

        }

        public int GetTotalToolCount()
        {
            int toolCount = 0;

            foreach (var item in interactablesInfos)
            {
                foreach (var pair in item.Value)
                {
                    toolCount++;
                }
            }

            return toolCount;
        }

        public int GetMidiChannel(InteractableType type, int toolIndex)
        {
            return GetSettingInfo(type, toolIndex).midiChannel;
        }

        public void UpdateMidiChannelPerTool(InteractableType type, int toolIndex, int newMidiChannel)
        {
            interactablesInfos[type][toolIndex].midiChannel = newMidiChannel;
            GameFileManager.SaveSessionData("CRTS");
        }

        public Dictionary<InteractableType, Dictionary<int, SettingsInfo>> GetInteractableInfo()
        {
            return interactablesInfos;
        }

        #region Utils

        public void DeleteDolbySphere(DolbyATMOSphereInfo sphereToDelete)
        {
            GetDolbySettingInfo().DeleteSphere(sphereToDelete);

            GameFileManager.SaveSessionData("CRTS");
        }

        public void UpdateDolbySphereDetail(DolbyATMOSphereInfo sphereInfo)
        {
            var dolbyInfo = (DolbyATMOSInfo)interactablesInfos[InteractableType.dolbyBox][0];
            dolbyInfo.UpdateSphere(sphereInfo);

            GameFileManager.SaveSessionData("CRTS");
        }

        public DolbyATMOSInfo GetDolbySettingInfo()
        {
            return (DolbyATMOSInfo)GetSettingInfo(InteractableType.dolbyBox, 0);
        }

        public DolbyATMOSphereInfo AddNewDolbySphere()
        {
            var dolbyInfo = GetDolbySettingInfo();
            DolbyATMOSphereInfo newSphere = new DolbyATMOSphereInfo();
            dolbyInfo.AddASphere(newSphere);
            GameFileManager.SaveSessionData("CRTS");
            return newSphere;
        }

        #endregion

        private bool DoesToolExist(InteractableType type, int toolIndex)
        {
            if (!interactablesInfos.ContainsKey(type))
            {
                return false;
            }
            else if (!interactablesInfos[type].ContainsKey(toolIndex))
            {
                return false;
            }

            return true;
        }
    }
}
