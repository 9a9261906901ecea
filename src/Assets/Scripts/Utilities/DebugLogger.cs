/*
 * Keeps three rolling on-screen logs of at most ten messages each: inbound traffic, outbound
 * traffic, and other messages. Each is written to its own UI Text with the newest line first.
 * Every log has its own queue, copy buffer and StringBuilder, and all three follow the same steps.
 * Nothing is logged unless InDebugMode is on; it starts from Debug.isDebugBuild and can be
 * switched at runtime.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
namespace LanleVik.Utilities
{
    public class DebugLogger : MonoBehaviour
    {

        /// <summary>
        /// The first instance stays; any later copy destroys its GameObject.
        /// </summary>
        public static DebugLogger Instance;
        public bool InDebugMode;
        public Text InBoundConsole;
        public Text OutBoundConsole;
        public Text OtherLogConsole;
        const int MessageBufferCapacity = 10;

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
            // Development builds start with logging on and release builds with it off, until a
            // toggle method changes it.
            InDebugMode = Debug.isDebugBuild;
        }
        StringBuilder receiverStringBuilder = new StringBuilder();
        /// <summary>
        /// Sized to the queue capacity, so CopyTo always fits the up to ten queued messages.
        /// </summary>
        string[] receiverMessageBuffer =new string[MessageBufferCapacity];
        Queue<string> receiverMessageStringQueue = new Queue<string>(MessageBufferCapacity);

        StringBuilder senderStringBuilder = new StringBuilder();
        string[] senderMessageBuffer = new string[MessageBufferCapacity];
        Queue<string> senderMessageStringQueue = new Queue<string>(MessageBufferCapacity);

        StringBuilder generalStringBuilder = new StringBuilder();
        string[] generalMessageBuffer = new string[MessageBufferCapacity];
        Queue<string> generalMessageStringQueue = new Queue<string>(MessageBufferCapacity);
        /// <summary>
        /// Used if debug mode is turned on
        /// </summary>
        /// <param name="message"></param>
        public void Log(string message)
        {
            // Both checks come before any queue change, so messages sent while logging is off or
            // the console is missing are dropped, not kept for later.
            if (!InDebugMode)
                return;

            if (OtherLogConsole == null)
                return;

            // Removes the oldest message first, so the queue never holds more than ten.
            if (generalMessageStringQueue.Count >= MessageBufferCapacity)
                generalMessageStringQueue.Dequeue();

            generalMessageStringQueue.Enqueue(message);

            generalStringBuilder.Clear();
            // CopyTo writes oldest first from index 0, and the loop walks the buffer backwards.
            // With a, b, c queued, the buffer holds a, b, c and seven nulls, so the text is seven
            // blank lines, then c, b, a.
            generalMessageStringQueue.CopyTo(generalMessageBuffer, 0);
            for (int i = generalMessageBuffer.Length - 1; i >= 0; --i)
            {
                generalStringBuilder.AppendLine(generalMessageBuffer[i]);
            }
            OtherLogConsole.text = generalStringBuilder.ToString();
        }

        public void LogInBound(string message)
        {
            if (!InDebugMode)
                return;

            if (InBoundConsole == null)
                return;

            // The same rolling steps as Log, writing to the inbound console.
            if (receiverMessageStringQueue.Count >= MessageBufferCapacity)
                receiverMessageStringQueue.Dequeue();

            receiverMessageStringQueue.Enqueue(message);

            receiverStringBuilder.Clear();
            receiverMessageStringQueue.CopyTo(receiverMessageBuffer, 0);
            for (int i = receiverMessageBuffer.Length - 1; i >= 0; --i)
            {
                receiverStringBuilder.AppendLine(receiverMessageBuffer[i]);
            }
            InBoundConsole.text = receiverStringBuilder.ToString();
        }

        public void LogOutBound(string message)
        {
            if (!InDebugMode)
                return;

            if (OutBoundConsole == null)
                return;

            // The same rolling steps as Log, writing to the outbound console.
            if (senderMessageStringQueue.Count >= MessageBufferCapacity)
                senderMessageStringQueue.Dequeue();

            senderMessageStringQueue.Enqueue(message);

            senderStringBuilder.Clear();
            senderMessageStringQueue.CopyTo(senderMessageBuffer, 0);
            for (int i = senderMessageBuffer.Length - 1; i >= 0; --i)
            {
                senderStringBuilder.AppendLine(senderMessageBuffer[i]);
            }

            OutBoundConsole.text = senderStringBuilder.ToString();
        }

        public void ToggleDebugMode(bool onOff)
        {
            InDebugMode = onOff;
        }

        /// <summary>
        /// Takes the Toggle itself and copies its isOn value.
        /// </summary>
        public void ToggleDebugeMode(Toggle toggle)
        {
            InDebugMode = toggle.isOn;
        }
    }

}
