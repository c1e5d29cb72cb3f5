// Stand-in for Unity's immediate-mode GUI: GUILayout's buttons and labels, which the host can
// read and press by their labels.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUILayoutOption { }

    public static class GUILayout
    {
        internal static string s_press;
        internal static List<string> s_shown = new List<string>();
        private static List<string> s_frame;

        internal static void BeginFrame() { s_frame = new List<string>(); }

        internal static void EndFrame()
        {
            s_shown = s_frame;
            s_frame = null;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            s_frame?.Add("[" + text + "]");
            if (s_frame != null && s_press == text)
            {
                s_press = null;
                return true;
            }
            return false;
        }

        public static void Label(string text, params GUILayoutOption[] options) { s_frame?.Add(text); }
    }
}
