// Stand-in for Unity's immediate-mode GUI: GUI.DrawTexture, GUI.Label and GUILayout.Label record
// what each OnGUI pass drew, for the host to read; GUILayout's layout calls do nothing else.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public Texture image;

        public GUIContent(Texture image) { this.image = image; }
    }

    /// <summary>One thing drawn in the last OnGUI pass: a texture or a text, with its rect where
    /// one was given.</summary>
    public class Drawn
    {
        public Texture texture;
        public string text;
        public Rect? rect;
    }

    public static class GUI
    {
        public static GUISkin skin;

        /// <summary>What the last OnGUI pass drew, in order.</summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();

        public static void DrawTexture(Rect position, Texture image) { drawn.Add(new Drawn { texture = image, rect = position }); }

        public static void Label(Rect position, string text, string style) { drawn.Add(new Drawn { text = text, rect = position }); }

        internal static void Reset()
        {
            skin = null;
            drawn.Clear();
        }
    }

    public static class GUILayout
    {
        public static void Label(Texture image) { GUI.drawn.Add(new Drawn { texture = image }); }
        public static void Label(GUIContent content) { GUI.drawn.Add(new Drawn { texture = content.image }); }
        public static void Label(string text, GUIStyle style) { GUI.drawn.Add(new Drawn { text = text }); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
    }
}
