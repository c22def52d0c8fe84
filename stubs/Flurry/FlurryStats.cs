// Stand-in for the game's Flurry analytics wrapper: MDFlurry.IFlurry and the global FlurryStats. Every call
// is recorded in FlurryStats.Events and logged with Debug.Log; nothing is sent. Cleared on Host.Resetting.
using System.Collections.Generic;
using UnityEngine;

namespace MDFlurry
{
    public interface IFlurry
    {
        void LogPrefixedEvent(string eventName, bool timed);
        void LogPrefixedEventWithParams(string eventName, Dictionary<string, string> parameters, bool timed = false);
        void EndTimedEvent(string eventName);
        void StartSession(string apiKey);
        void SetLogEnabled(bool enabled);
    }
}

public class FlurryStats : MDFlurry.IFlurry
{
    public class Entry
    {
        public string call, name;
        public Dictionary<string, string> parameters;
        public bool timed;
        public override string ToString()
        {
            var s = call + " " + name + (timed ? " (timed)" : "");
            if (parameters != null) foreach (var kv in parameters) s += " " + kv.Key + "=" + kv.Value;
            return s;
        }
    }

    /// <summary>Host: every call made, in order.</summary>
    public static readonly List<Entry> Events = new List<Entry>();

    static FlurryStats instance;
    static FlurryStats() { Host.Resetting += () => { instance = null; Events.Clear(); }; }

    public static MDFlurry.IFlurry GetInstance() => instance ??= new FlurryStats();

    static void Record(string call, string name, Dictionary<string, string> parameters = null, bool timed = false)
    {
        var e = new Entry { call = call, name = name, timed = timed,
            parameters = parameters == null ? null : new Dictionary<string, string>(parameters) };
        Events.Add(e);
        Debug.Log("Flurry: " + e);
    }

    public void LogPrefixedEvent(string eventName, bool timed) => Record("LogPrefixedEvent", eventName, null, timed);
    public void LogPrefixedEventWithParams(string eventName, Dictionary<string, string> parameters, bool timed = false)
        => Record("LogPrefixedEventWithParams", eventName, parameters, timed);
    public void EndTimedEvent(string eventName) => Record("EndTimedEvent", eventName);
    /// <summary>
    /// This stub ignores apiKey, records an empty name and starts no session, while Flurry's own
    /// session start uses that key to begin sending analytics.
    /// </summary>
    public void StartSession(string apiKey) => Record("StartSession", "");
    public void SetLogEnabled(bool enabled) => Record("SetLogEnabled", enabled.ToString());
}
