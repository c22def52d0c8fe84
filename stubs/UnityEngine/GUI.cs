// Stand-in for Unity's engine API: immediate-mode GUI (buttons answer queued clicks), Debug (console), Gizmos (no-ops).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; fontStyle = other.fontStyle; wordWrap = other.wordWrap; } }
        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public static GUIStyle none => new GUIStyle();
        public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
    }

    public class GUISkin : Object
    {
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
    }

    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
    }

    public static class GUI
    {
        internal static readonly List<Vector2> pendingClicks = new List<Vector2>();
        internal static bool inOnGUI;
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;
        // Host: the labels drawn during the last OnGUI pass (text of each GUI.Label/Box call).
        public static readonly List<string> Labels = new List<string>();

        static bool Clicked(Rect r)
        {
            if (!inOnGUI || !enabled) return false;
            for (int i = 0; i < pendingClicks.Count; i++)
                if (r.Contains(pendingClicks[i])) { pendingClicks.RemoveAt(i); return true; }
            return false;
        }

        public static bool Button(Rect position, string text) => Clicked(position);
        public static bool Button(Rect position, Texture image) => Clicked(position);
        public static bool Button(Rect position, GUIContent content) => Clicked(position);
        public static bool Button(Rect position, string text, GUIStyle style) => Clicked(position);
        public static bool Button(Rect position, Texture image, GUIStyle style) => Clicked(position);
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => Clicked(position);
        public static bool RepeatButton(Rect position, string text) => Clicked(position);
        public static void Label(Rect position, string text) => Labels.Add(text);
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, GUIContent content) => Labels.Add(content?.text);
        public static void Label(Rect position, string text, GUIStyle style) => Labels.Add(text);
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Labels.Add(content?.text);
        public static void Box(Rect position, string text) => Labels.Add(text);
        public static void Box(Rect position, Texture image) { }
        public static void Box(Rect position, GUIContent content) => Labels.Add(content?.text);
        public static void Box(Rect position, string text, GUIStyle style) => Labels.Add(text);
        public static void DrawTexture(Rect position, Texture image) { }

        internal static void BeginPass() => Labels.Clear();
        internal static void Reset()
        {
            pendingClicks.Clear(); Labels.Clear(); inOnGUI = false;
            skin = new GUISkin(); color = backgroundColor = contentColor = Color.white; depth = 0; enabled = true;
            GUIUtility.hotControl = 0; GUIUtility.keyboardControl = 0;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
