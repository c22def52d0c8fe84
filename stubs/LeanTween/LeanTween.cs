// Stand-in for LeanTween (the old int-id API, global namespace) and its LeanTweenType enum: only the
// calls the game makes. Tweens run from the hidden "LeanTween" object and are dropped on Host.Resetting.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { easeOutQuad, easeInQuad, easeInOutSine }

public static class LeanTween
{
    enum Kind { Move, Rotate, Scale, Value }

    sealed class Tween
    {
        public int id; public GameObject go; public Kind kind; public float time;
        public Vector3 from, to; public float fromValue, toValue; public string onUpdate;
        public object ease; public string onComplete;
        public double elapsed; public int bornFrame; public bool started, killed;
    }

    static readonly List<Tween> tweens = new List<Tween>();
    static GameObject driver;
    static int lastId;

    static LeanTween() { Host.Resetting += () => { tweens.Clear(); driver = null; }; }

    /// <summary>Moves transform.position to `to`; optional keys: "ease" (LeanTweenType, default linear), "onComplete" (method name).</summary>
    public static int move(GameObject gameObject, Vector3 to, float time) => Add(gameObject, Kind.Move, to, time, null);
    public static int move(GameObject gameObject, Vector3 to, float time, Hashtable optional) => Add(gameObject, Kind.Move, to, time, optional);
    /// <summary>Turns transform.eulerAngles to `to`, component by component.</summary>
    public static int rotate(GameObject gameObject, Vector3 to, float time, Hashtable optional) => Add(gameObject, Kind.Rotate, to, time, optional);
    /// <summary>Scales transform.localScale to `to`.</summary>
    public static int scale(GameObject gameObject, Vector3 to, float time, Hashtable optional) => Add(gameObject, Kind.Scale, to, time, optional);
    /// <summary>Sends the method `callOnUpdate` the current float to the GameObject each frame, from `from` to `to`.</summary>
    public static int value(GameObject gameObject, string callOnUpdate, float from, float to, float time) => value(gameObject, callOnUpdate, from, to, time, null);
    public static int value(GameObject gameObject, string callOnUpdate, float from, float to, float time, Hashtable optional)
    {
        int id = Add(gameObject, Kind.Value, Vector3.zero, time, optional);
        var t = tweens[tweens.Count - 1];
        t.onUpdate = callOnUpdate; t.fromValue = from; t.toValue = to;
        return id;
    }

    /// <summary>Stops every tween of the GameObject, without onComplete.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (var t in tweens) if (t.go == gameObject) t.killed = true;
        tweens.RemoveAll(t => t.killed);
    }

    /// <summary>Stops the tween `id` if it belongs to the GameObject; otherwise nothing.</summary>
    public static void cancel(GameObject gameObject, int id)
    {
        foreach (var t in tweens) if (t.id == id && t.go == gameObject) t.killed = true;
        tweens.RemoveAll(t => t.killed);
    }

    static int Add(GameObject go, Kind kind, Vector3 to, float time, Hashtable optional)
    {
        if (driver == null)
        {
            driver = new GameObject("LeanTween");
            driver.AddComponent<LeanTweenDriver>();
            UnityEngine.Object.DontDestroyOnLoad(driver);
        }
        var t = new Tween { id = ++lastId, go = go, kind = kind, to = to, time = time, bornFrame = Time.frameCount };
        if (optional != null) { t.ease = optional["ease"]; t.onComplete = optional["onComplete"] as string; }
        tweens.Add(t);
        return t.id;
    }

    internal static void Tick(float dt)
    {
        foreach (var t in tweens.ToArray())
        {
            if (t.killed) continue;
            if (t.go == null) { t.killed = true; tweens.Remove(t); continue; }
            if (t.bornFrame == Time.frameCount) continue;
            t.elapsed += dt;
            bool done = t.elapsed >= t.time - 1e-4;
            float f = done ? 1f : (float)(t.elapsed / t.time);
            float k = t.ease is LeanTweenType e ? Ease(e, f) : f;
            var tr = t.go.transform;
            if (!t.started)
            {
                t.started = true;
                t.from = t.kind == Kind.Move ? tr.position : t.kind == Kind.Rotate ? tr.eulerAngles : tr.localScale;
            }
            var v = t.from + (t.to - t.from) * k;
            switch (t.kind)
            {
                case Kind.Move: tr.position = v; break;
                case Kind.Rotate: tr.eulerAngles = v; break;
                case Kind.Scale: tr.localScale = v; break;
                default: t.go.SendMessage(t.onUpdate, t.fromValue + (t.toValue - t.fromValue) * k); break;
            }
            if (done && !t.killed)
            {
                t.killed = true; tweens.Remove(t);
                if (t.onComplete != null) t.go.SendMessage(t.onComplete);
            }
        }
    }

    static float Ease(LeanTweenType e, float t)
    {
        switch (e)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2f;
            default: return t * (2f - t); // easeOutQuad
        }
    }
}

/// <summary>The hidden MonoBehaviour that advances LeanTween's tweens every frame (scaled time).</summary>
internal sealed class LeanTweenDriver : MonoBehaviour
{
    void Update() { LeanTween.Tick(Time.deltaTime); }
}
