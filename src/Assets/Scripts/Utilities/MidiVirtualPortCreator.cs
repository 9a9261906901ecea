/*
 * Creates the app's virtual MIDI input and output ports once the MIDI plugin is initialized, and
 * registers each port's device ID with HubDawProfileManager. Outside macOS it first reads the port
 * count from the native bmidilib2 library. If that count differs from virtualPortNeeded, it closes
 * and removes the existing ports before creating new ones. Creation runs are chained on
 * creationRun so they never overlap. Each run opens every port at once, then awaits the results in
 * order and counts successes, setting isVirtualPortCreated when the count reaches
 * virtualPortNeeded. RecreateVirtualPorts performs the same teardown and creation from a UI
 * button, with fixed delays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ForieroEngine.MIDIUnified;
using Plugins = ForieroEngine.MIDIUnified.Plugins;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.Utilities
{
    public class MidiVirtualPortCreator : MonoBehaviour
    {
        /// <summary>
        /// Must equal the total number of names from GetVirtualInPorts and GetVirtualOutPorts;
        /// otherwise isVirtualPortCreated never becomes true.
        /// </summary>
        int virtualPortNeeded = 6;
        [DllImport("bmidilib2.dll", EntryPoint = "BMIDI_GetPortCount")]
        public static extern int BMIDI_GetPortCount();


        [DllImport("bmidilib2.dll", EntryPoint = "BMIDI_RemovePort")]
        public static extern bool BIMID_RemovePort(String appID, int index);

        public static MidiVirtualPortCreator Instance;
        const string  BMIDILIB_FILENAME = "bmidilib2.dll";
        const string BMIDISTATIC_FILENAME = "bmidistatic2.dll";
        [SerializeField] Button recreatVirtualPortButton;
        [SerializeField] Text recreatVirtualPortButtonText;
        /// <summary>
        /// Becomes true only when every port has registered, and is set back to false at the start
        /// of each run.
        /// </summary>
        public bool isVirtualPortCreated;
        [SerializeField] int virtualPortCreatedCount =0;
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
            
        }

        List<Task<(string, int)>> FiredAsyncTaskIn = new List<Task<(string, int)>>();
        List<Task<(string, int)>> FiredAsyncTaskOut = new List<Task<(string, int)>>();


        IEnumerator Start()
        {

            // Checks MIDI.initialized each frame until it is true.
            yield return new WaitWhile(()=>!MIDI.initialized);
            if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                CreateVirtualPortAsync();
                // macOS skips the native port count and removal, and hides the recreate button.
                recreatVirtualPortButton.gameObject.SetActive(false);
            }
            
            else if (BMIDI_GetPortCount() != virtualPortNeeded)
            { 
                CloseVirtualPorts();
                // Runs after the plugin ports are closed, passing the app id from MIDISettings and
                // index -1.
                BIMID_RemovePort(MIDISettings.instance.appId, -1);
                CreateVirtualPortAsync();
            }
            else
            {
                CreateVirtualPortAsync();
            }
        }

        public void RecreateVirtualPorts()
        {
            recreatVirtualPortButton.interactable = false;
            recreatVirtualPortButtonText.text = "Destorying old port...";
            CloseVirtualPorts();
            BIMID_RemovePort(MIDISettings.instance.appId, -1);
            StartCoroutine(DelayRecreateVirtualPorts());
        }
        IEnumerator DelayRecreateVirtualPorts()
        {
            
            isVirtualPortCreated = false;
            // Waits 5 s between removal and creation, then another 5 s before re-enabling the
            // button. The button comes back on that timer whether or not creation has finished.
            yield return new WaitForSeconds(5);
            recreatVirtualPortButtonText.text = "Creating new port...";
            CreateVirtualPortAsync();
            yield return new WaitForSeconds(5);
            recreatVirtualPortButton.interactable = true;
            recreatVirtualPortButtonText.text = "Recreate virtual Ports";
        }

        void CloseVirtualPorts()
        {
            Plugins.MidiINPlugin.CloseVirtualPorts(false);
            Plugins.MidiOUTPlugin.CloseVirtualPorts(false);
        }

        /// <summary>
        /// Tail of the chain of creation runs. It starts completed, so the first call begins at
        /// once.
        /// </summary>
        Task creationRun = Task.CompletedTask;

        public void CreateVirtualPortAsync()
        {
            isVirtualPortCreated = false;
            // ContinueWith runs after the previous run whatever its outcome. Unwrap makes
            // creationRun finish only when the inner async run does, so a second call waits for
            // the first, and a failed run does not block later ones.
            creationRun = creationRun.ContinueWith(_ => CreateAllVirtualPortsAsync()).Unwrap();
            // Logs the AggregateException only when this run faults.
            creationRun.ContinueWith(t => Debug.LogError(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        private async Task CreateAllVirtualPortsAsync()
        {
            virtualPortCreatedCount = 0;
            // Cleared at the start of each run; the chaining keeps two runs from using these lists
            // at once.
            FiredAsyncTaskIn.Clear();
            FiredAsyncTaskOut.Clear();

            // Every port is started before any is awaited, so the opens proceed together. Results
            // are then handled in list order, inputs first.
            foreach (var name in DefaultVirtualPorts.GetVirtualInPorts())
                FiredAsyncTaskIn.Add(MakeVirtualPortAsync(name, VirtualInOut.VirtualIn));

            foreach (var name in DefaultVirtualPorts.GetVirtualOutPorts())
                FiredAsyncTaskOut.Add(MakeVirtualPortAsync(name, VirtualInOut.VirtualOut));

            foreach (var iTask in FiredAsyncTaskIn)
                await HandleAsyncResult(iTask, VirtualInOut.VirtualIn);

            foreach (var oTask in FiredAsyncTaskOut)
                await HandleAsyncResult(oTask, VirtualInOut.VirtualOut);
        }

        private async Task HandleAsyncResult(Task<(string, int)> task, VirtualInOut inOrOut)
        {
            // WhenAny waits for the task to end without rethrowing its exception, so its status
            // can be checked first.
            await Task.WhenAny(task);
            // A failed or cancelled port is only logged and not counted. If five of six succeed,
            // the count stops at 5 and isVirtualPortCreated stays false.
            if (task.IsFaulted || task.IsCanceled)
                 {
                Debug.LogWarning("asyn failed");
                     return;
                 }

            (string, int) result = await task;

            if (inOrOut == VirtualInOut.VirtualIn)
                HubDawProfileManager.Instance.SetVirtualInPortDeviceID(result.Item1, result.Item2);
            else
                HubDawProfileManager.Instance.SetVirtualOutPortDeviceID(result.Item1, result.Item2);
            virtualPortCreatedCount++; 
            CheckIfVirtualPortCreationIsComplete();
        }

        private void CheckIfVirtualPortCreationIsComplete()
        {
            if (virtualPortCreatedCount== virtualPortNeeded)
            {
                isVirtualPortCreated = true;
            }
        }

        async Task<(string, int)> MakeVirtualPortAsync(string portName, VirtualInOut inOrOut)
        {
            // Replaced by the ID the plugin returns; the tuple carries the port name with it to
            // HubDawProfileManager.
            int portDeviceId =-1;
            if(inOrOut==VirtualInOut.VirtualIn)
            
                portDeviceId = await Plugins.MidiINPlugin.OpenVirtualPortAsync(portName, false);
            
            else
            
                portDeviceId = await Plugins.MidiOUTPlugin.OpenVirtualPortAsync(portName, false);

            return (portName, portDeviceId);
        }






    }
}
