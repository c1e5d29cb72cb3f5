// Stand-in for the ShareREC screen recorder plugin (cn.sharerec) and the device's recorder. It
// records from StartRecorder to StopRecorder, calls the starting and started, or the stopping and
// stopped, handlers in that order, and writes out the video share and the profile visit.
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharerec
{
    public delegate void RecorderEvent();

    public static class ShareREC
    {
        public static RecorderEvent OnRecorderStartingHandler;
        public static RecorderEvent OnRecorderStartedHandler;
        public static RecorderEvent OnRecorderStoppingHandler;
        public static RecorderEvent OnRecorderStoppedHandler;
        public static RecorderEvent OnReturnFromProfileHandler;
        public static RecorderEvent OnReturnFromShareHandler;
        private static bool s_recording;
        private static float s_startTime;
        private static string s_text = string.Empty;
        private static readonly List<string> s_attrs = new List<string>();

        /// <summary>
        /// Always true here, while the plugin reports whether the device can record.
        /// </summary>
        public static bool IsAvailable() { return true; }

        public static void StartRecorder()
        {
            if (s_recording)
            {
                return;
            }
            OnRecorderStartingHandler?.Invoke();
            s_recording = true;
            s_startTime = Time.time;
            Debug.Log("ShareREC recording");
            OnRecorderStartedHandler?.Invoke();
        }

        public static void StopRecorder()
        {
            if (!s_recording)
            {
                return;
            }
            OnRecorderStoppingHandler?.Invoke();
            s_recording = false;
            Debug.Log("ShareREC recorded " + (Time.time - s_startTime).ToString("0.00") + " s");
            OnRecorderStoppedHandler?.Invoke();
        }

        public static void SetText(string text) { s_text = text; }

        public static void AddCustomAttr(string key, string value) { s_attrs.Add(key + "=" + value); }

        public static void ShowShare()
        {
            Debug.Log("ShareREC share " + s_text + " [" + string.Join(", ", s_attrs) + "]");
            s_attrs.Clear();
            OnReturnFromShareHandler?.Invoke();
        }

        public static void ShowProfile()
        {
            Debug.Log("ShareREC profile");
            OnReturnFromProfileHandler?.Invoke();
        }
    }
}
