// Stand-in for Unity's engine API: immediate-mode GUI (buttons answer queued clicks), Debug (console), Gizmos (no-ops).
using System;
using System.Collections.Generic;

namespace UnityEngine
{

    public class GUISkin : Object
    {
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
    }

    public static class GUI
    {
        internal static readonly List<Vector2> pendingClicks = new List<Vector2>();
        internal static bool inOnGUI;
        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool enabled { get; set; } = true;
        // Host: the labels drawn during the last OnGUI pass (text of each GUI.Label/Box call).
        public static readonly List<string> Labels = new List<string>();

        /// <summary>
        /// Unlike Unity's GUI.Button, which answers real mouse input, a button here answers only a
        /// queued click point inside its rect. It takes that click from the queue, so only one
        /// button can answer each click.
        /// </summary>
        static bool Clicked(Rect r)
        {
            if (!inOnGUI || !enabled) return false;
            for (int i = 0; i < pendingClicks.Count; i++)
                if (r.Contains(pendingClicks[i])) { pendingClicks.RemoveAt(i); return true; }
            return false;
        }

        public static bool Button(Rect position, string text) => Clicked(position);
        public static bool Button(Rect position, Texture image) => Clicked(position);
        public static void Label(Rect position, string text) => Labels.Add(text);

        internal static void BeginPass() => Labels.Clear();
        internal static void Reset()
        {
            pendingClicks.Clear(); Labels.Clear(); inOnGUI = false;
            skin = new GUISkin(); enabled = true;
            GUIUtility.hotControl = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// This draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
