// Stand-in for Unity's engine API: Input (values the host sets), Screen, Application, PlayerPrefs (in memory).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist, and their numbers differ from Unity's KeyCode values, so an int cast
    /// to KeyCode does not match Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Escape, C, L, M, O, P, UpArrow, DownArrow, RightArrow, LeftArrow,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(string name) => held.Contains(ToKey(name));
        public static bool GetKeyDown(string name) => down.Contains(ToKey(name));

        /// <summary>
        /// An axis that was never set gives 0 here, with no smoothing; Unity throws an
        /// ArgumentException for an axis that is not set up. Unset buttons likewise give false
        /// rather than throwing.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetButton(string name) => buttons.Contains(name);
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
        public static bool GetMouseButton(int b) => b >= 0 && b < 3 && mouse[b];
        public static bool GetMouseButtonDown(int b) => b >= 0 && b < 3 && mouseDown[b];
        public static bool GetMouseButtonUp(int b) => b >= 0 && b < 3 && mouseUp[b];

        static KeyCode ToKey(string name)
        {
            switch (name)
            {
                case "right": return KeyCode.RightArrow;
                case "left": return KeyCode.LeftArrow;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "escape": return KeyCode.Escape;
            }
            // Only these five names are known; other names Unity accepts, such as letters, throw
            // here.
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void KeyDown(KeyCode k) { if (held.Add(k)) down.Add(k); }
        internal static void KeyUp(KeyCode k) => held.Remove(k);
        internal static void ButtonDown(string n) { if (buttons.Add(n)) buttonsDown.Add(n); }
        internal static void ButtonUp(string n) { buttons.Remove(n); }
        internal static void MouseDown(int b) { if (!mouse[b]) { mouse[b] = true; mouseDown[b] = true; } }
        internal static void MouseUp(int b) { if (mouse[b]) { mouse[b] = false; mouseUp[b] = true; } }

        internal static void EndFrame()
        {
            down.Clear(); buttonsDown.Clear();
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
            var release = new List<KeyCode>(releaseAfterFrame);
            releaseAfterFrame.Clear();
            foreach (var k in release) KeyUp(k);
        }
        internal static void Reset()
        {
            held.Clear(); down.Clear(); buttons.Clear(); buttonsDown.Clear();
            for (int i = 0; i < 3; i++) mouse[i] = mouseDown[i] = mouseUp[i] = false;
            releaseAfterFrame.Clear(); axes.Clear();
            mousePosition = Vector3.zero; touches = new Touch[0];
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>
    /// Size is settable and 1024 by 768 by default here, unlike Unity's read-only Screen.width and
    /// height, which report the real display.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1024, height = 768 };
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsEditor, Android,
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static bool isEditor { get; set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        static string pendingLevel;
        static int pendingIndex;

        public static void LoadLevel(string name)
        {
            // An unknown name still loads an empty scene under that name here, where Unity logs an
            // error and loads nothing.
            pendingLevel = name ?? "";
            pendingIndex = Host.Levels == null ? -1 : Array.IndexOf(Host.Levels, name);
        }
        public static void LoadLevel(int index)
        {
            pendingLevel = Host.Levels != null && index >= 0 && index < Host.Levels.Length ? Host.Levels[index] : "";
            pendingIndex = index;
        }
        /// <summary>
        /// Does nothing here, unlike a Unity player, which quits.
        /// </summary>
        public static void Quit() { }

        internal static void RunPendingLoad()
        {
            if (pendingLevel == null) return;
            string name = pendingLevel;
            int index = pendingIndex;
            pendingLevel = null;
            foreach (var go in Scene.objects.ToArray())
                if (!go.destroyed && go.transform.parentField == null && !go.keep) Scene.DestroyNow(go);
            loadedLevelName = name;
            if (index >= 0) loadedLevel = index;
            Host.LoadedLevel(name);
            foreach (var mb in Scene.behaviours.ToArray())
                if (!mb.destroyed && mb.go.activeInHierarchy) Scene.Call(mb, "OnLevelWasLoaded", loadedLevel, true);
        }
        internal static void Reset()
        {
            loadedLevelName = ""; loadedLevel = 0; pendingLevel = null;
            isEditor = false; platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }
}
