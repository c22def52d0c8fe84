// Stand-in for iTween (global static class): Hash, ValueTo and Stop as the game calls them. Value tweens run
// from the hidden "iTween" object, side by side (a new one cancels none), and are dropped on Host.Resetting.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
    sealed class Tween
    {
        public GameObject go; public float from, to, time;
        public string onUpdate, onComplete;
        public double elapsed; public int bornFrame;
    }

    static readonly List<Tween> tweens = new List<Tween>();
    static GameObject driver;

    static iTween() { Host.Resetting += () => { tweens.Clear(); driver = null; }; }

    /// <summary>A Hashtable from key, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>Tweens a float from "from" to "to" over "time" seconds (ease out expo). The GameObject
    /// gets the messages "onstart" (now), "onupdate" (with the value, each frame) and "oncomplete".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (driver == null)
        {
            driver = new GameObject("iTween");
            driver.AddComponent<iTweenDriver>();
            UnityEngine.Object.DontDestroyOnLoad(driver);
        }
        tweens.Add(new Tween
        {
            go = target, bornFrame = Time.frameCount,
            from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]), time = Convert.ToSingle(args["time"]),
            onUpdate = args["onupdate"] as string, onComplete = args["oncomplete"] as string,
        });
        if (args["onstart"] is string onStart) target.SendMessage(onStart);
    }

    /// <summary>Drops every tween of that GameObject; its callbacks are not called.</summary>
    public static void Stop(GameObject target) { tweens.RemoveAll(t => t.go == target); }

    internal static void Tick(float dt)
    {
        foreach (var t in tweens.ToArray())
        {
            if (t.go == null) { tweens.Remove(t); continue; }
            if (t.bornFrame == Time.frameCount || !t.go.activeInHierarchy) continue;
            t.elapsed += dt;
            bool done = t.elapsed >= t.time - 1e-4;
            float f = done ? 1f : (float)(t.elapsed / t.time);
            float k = done ? 1f : 1f - (float)Math.Pow(2, -10 * f); // easeOutExpo, iTween's default
            if (done) tweens.Remove(t);
            if (t.onUpdate != null) t.go.SendMessage(t.onUpdate, t.from + (t.to - t.from) * k);
            if (done && t.onComplete != null) t.go.SendMessage(t.onComplete);
        }
    }
}

/// <summary>The hidden MonoBehaviour that advances iTween's value tweens every frame (scaled time).</summary>
internal sealed class iTweenDriver : MonoBehaviour
{
    void Update() { iTween.Tick(Time.deltaTime); }
}
