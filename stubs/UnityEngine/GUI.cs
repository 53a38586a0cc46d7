// Stand-in for UnityEngine.GUI: the immediate-mode buttons and text fields OnGUI draws, fed by the host (a click by caption, text by control name) on the next GUI pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly HashSet<string> s_Drawn = new HashSet<string>();
        static int s_DrawnFrame = -1;
        static string s_NextControlName;
        static string s_Click;
        static int s_ClickFrame = -1;
        static readonly Dictionary<string, string> s_Text = new Dictionary<string, string>();
        static int s_TextFrame = -1;

        public static void SetNextControlName(string name)
        {
            s_NextControlName = name;
        }

        /// <summary>True once, on the pass after the host clicked a button with this caption.</summary>
        public static bool Button(Rect position, string text)
        {
            Drawn(text);
            if (s_Click != text || s_ClickFrame != Time.frameCount) return false;
            s_Click = null;
            return true;
        }

        /// <summary>The field's text: what the host typed into the field of this control name, else the text given.</summary>
        public static string TextField(Rect position, string text)
        {
            string name = s_NextControlName;
            s_NextControlName = null;
            if (name == null) return text;
            Drawn(name);
            string typed;
            if (s_TextFrame != Time.frameCount || !s_Text.TryGetValue(name, out typed)) return text;
            s_Text.Remove(name);
            return typed;
        }

        static void Drawn(string name)
        {
            if (s_DrawnFrame != Time.frameCount)
            {
                s_Drawn.Clear();
                s_DrawnFrame = Time.frameCount;
            }
            s_Drawn.Add(name);
        }

        static bool Shown(string name)
        {
            return s_DrawnFrame == Time.frameCount && s_Drawn.Contains(name);
        }

        // ---- host entry points ----

        /// <summary>Clicks the button with this caption on the next frame's GUI pass; false when the last pass drew none.</summary>
        public static bool Click(string caption)
        {
            if (!Shown(caption)) return false;
            s_Click = caption;
            s_ClickFrame = Time.frameCount + 1;
            return true;
        }

        /// <summary>Types the text into the field of this control name on the next frame's GUI pass; false when the last pass drew none.</summary>
        public static bool Type(string controlName, string text)
        {
            if (!Shown(controlName)) return false;
            if (s_TextFrame != Time.frameCount + 1) s_Text.Clear();
            s_Text[controlName] = text;
            s_TextFrame = Time.frameCount + 1;
            return true;
        }
    }
}
