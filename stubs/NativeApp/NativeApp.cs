// Stands in for the iOS/Android app shell that hosts Unity: dialogs, toasts, activation, analytics, share, community page and speech recognition.
using System.Collections.Generic;
using UnityEngine;

namespace NativeApp
{
    public class Dialog
    {
        public string Title, Message, ObjectName, Method;
    }

    public static class Shell
    {
        // Dialogs shown and not yet answered, the last one on top.
        public static readonly List<Dialog> OpenDialogs = new List<Dialog>();

        private static bool activated;
        private static string activatedPages = string.Empty;
        private static string speechObject, speechMethod;

        // The callbacks the program handed the shell (dialog buttons, speech results): besides UnityshowBox, the only
        // messages it sends to Unity by name.
        private static readonly HashSet<string> callbacks = new HashSet<string>();

        public static string DatabaseFolder()
        {
            return Application.persistentDataPath;
        }

        public static void ShowBox(string title, string message, string objectName, string method)
        {
            if (!string.IsNullOrEmpty(method)) callbacks.Add(method);
            OpenDialogs.Add(new Dialog { Title = title, Message = message, ObjectName = objectName, Method = method });
            Host.Record("dialog: " + title + " | " + message + (string.IsNullOrEmpty(objectName) ? string.Empty : " [" + objectName + "." + method + "]"));
        }

        public static void ShowToast(string text)
        {
            Host.Record("toast: " + text);
        }

        // Host side: the user presses the button of the last open dialog; its message goes to the named object, as UnitySendMessage does.
        public static bool PressDialogButton()
        {
            if (OpenDialogs.Count == 0) return false;
            Dialog dialog = OpenDialogs[OpenDialogs.Count - 1];
            OpenDialogs.RemoveAt(OpenDialogs.Count - 1);
            Host.Record("dialog button: " + dialog.Title + " | " + dialog.Message);
            if (!string.IsNullOrEmpty(dialog.ObjectName) && !string.IsNullOrEmpty(dialog.Method))
                Send(dialog.ObjectName, dialog.Method, null);
            return true;
        }

        // The shell's activation page: it opens, but nothing here activates.
        public static void OpenActivationPage()
        {
            Host.Record("activation page opened");
        }

        public static bool IsActivated()
        {
            return activated;
        }

        // Activated pages, comma separated.
        public static string ActivatedPages()
        {
            return activatedPages;
        }

        // For tests only: what the shell would answer after a real activation.
        public static void SetActivationForTests(bool isActivated, string pages)
        {
            activated = isActivated;
            activatedPages = pages ?? string.Empty;
        }

        public static void InitAnalytics()
        {
            Host.Record("analytics started");
        }

        public static void InitShare()
        {
            Host.Record("share started");
        }

        public static void OpenCommunity()
        {
            Host.Record("community page opened");
        }

        // Speech recognition: the result goes back as a message to the object that asked.
        public static void StartListening(string objectName, string callbackMethod)
        {
            speechObject = objectName;
            speechMethod = callbackMethod;
            callbacks.Add(callbackMethod);
            Host.Record("speech: listening for " + objectName + "." + callbackMethod);
        }

        // Recording ends; the result still comes back unless cancelled.
        public static void StopListening()
        {
            Host.Record("speech: recording stopped");
        }

        public static void CancelListening()
        {
            speechObject = null;
            Host.Record("speech: cancelled");
        }

        // Host side: words heard by the microphone; they are the result of the open recognition, if any.
        public static bool Speak(string words)
        {
            if (speechObject == null)
            {
                Host.Record("speech: not listening, \"" + words + "\" ignored");
                return false;
            }
            string objectName = speechObject;
            speechObject = null;
            Host.Record("speech: \"" + words + "\"");
            Send(objectName, speechMethod, words);
            return true;
        }

        // Host side: the shell's UnitySendMessage; it sends only the messages it knows by name, and says so for any other.
        public static bool UnitySendMessage(string objectName, string method, string value)
        {
            if (method != "UnityshowBox" && !callbacks.Contains(method))
            {
                Host.Record("message " + method + ": not one the shell sends");
                return false;
            }
            Send(objectName, method, value);
            return true;
        }

        // Host side: back to the state of a freshly started shell.
        public static void Reset()
        {
            OpenDialogs.Clear();
            activated = false;
            activatedPages = string.Empty;
            speechObject = speechMethod = null;
            callbacks.Clear();
        }

        private static void Send(string objectName, string method, string value)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
                Host.Record("message " + method + ": object " + objectName + " not found");
            else if (value == null)
                target.SendMessage(method);
            else
                target.SendMessage(method, value);
        }
    }
}
