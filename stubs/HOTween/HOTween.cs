// Stand-in for HOTween (Holoville.HOTween.HOTween): To, Kill, Pause and Play as the game calls them.
// Tweens change the named field or property of their target frame by frame; they are driven by the
// hidden "HOTween" object (Holoville.HOTween.Core.HOTweenDriver) and dropped on Host.Resetting.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject driver;

        static HOTween() { Host.Resetting += () => { tweens.Clear(); driver = null; }; }

        /// <summary>Tweens the target's members named in parms from their values when the tween starts
        /// (after the delay) to the given end values over `duration` seconds.</summary>
        public static void To(object target, float duration, TweenParms parms)
        {
            if (driver == null)
            {
                driver = new GameObject("HOTween");
                driver.AddComponent<Core.HOTweenDriver>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            // HOTween.To returns the Tweener it creates, but this stub returns nothing, so a tween
            // can be reached again only through its target.
            tweens.Add(new Tween(target, duration, parms));
        }

        /// <summary>Stops the target's tweens where they are, without their OnComplete.</summary>
        public static void Kill(object target)
        {
            foreach (var t in tweens) if (t.target == target) t.killed = true;
            tweens.RemoveAll(t => t.killed);
        }

        public static void Pause(object target) { foreach (var t in tweens) if (t.target == target) t.paused = true; }
        public static void Play(object target) { foreach (var t in tweens) if (t.target == target) t.paused = false; }

        internal static void Tick(float dt, float unscaledDt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.killed = true; tweens.Remove(t); continue; }
                if (t.paused || t.bornFrame == Time.frameCount) continue;
                t.elapsed += t.p.unscaled ? unscaledDt : dt;
                if (t.Advance()) { t.killed = true; tweens.Remove(t); t.Complete(); }
            }
        }

        internal sealed class Tween
        {
            internal readonly object target;
            internal readonly TweenParms p;
            readonly float duration;
            readonly List<(MemberInfo member, object from, object to)> props = new List<(MemberInfo, object, object)>();
            internal readonly int bornFrame = Time.frameCount;
            internal double elapsed;
            internal bool paused, killed;
            bool started;

            internal Tween(object target, float duration, TweenParms parms)
            {
                this.target = target; this.duration = duration; p = parms.Copy();
                foreach (var kv in p.props)
                {
                    var m = Find(target.GetType(), kv.Key);
                    if (m == null) { Debug.LogWarning("HOTween: " + target.GetType().Name + " has no member " + kv.Key); continue; }
                    var type = m is PropertyInfo pi ? pi.PropertyType : ((FieldInfo)m).FieldType;
                    var end = type == typeof(float) || type == typeof(int) ? Convert.ChangeType(kv.Value, type) : kv.Value;
                    props.Add((m, null, end));
                }
            }

            /// <summary>Sets the members for the current time; true when the tween has ended.</summary>
            internal bool Advance()
            {
                double e = elapsed - p.delay;
                if (e < 0) return false;
                if (!started)
                {
                    started = true;
                    for (int i = 0; i < props.Count; i++) props[i] = (props[i].member, Get(props[i].member), props[i].to);
                }
                bool done = p.loops > 0 && e >= duration * p.loops - 1e-4;
                int loop; float f;
                if (done || duration <= 0) { loop = Math.Max(p.loops, 1) - 1; f = 1f; }
                else { loop = (int)(e / duration); f = (float)(e / duration - loop); }
                float k = p.yoyo && loop % 2 == 1 ? Ease(p.ease, 1f - f) : Ease(p.ease, f);
                foreach (var (m, from, to) in props) Set(m, Lerp(from, to, k, p.pixelPerfect));
                return done;
            }

            internal void Complete()
            {
                p.onComplete?.Invoke();
                p.onCompleteWParms?.Invoke(new TweenEvent(p.onCompleteParms));
            }

            object Get(MemberInfo m) => m is PropertyInfo pi ? pi.GetValue(target) : ((FieldInfo)m).GetValue(target);
            void Set(MemberInfo m, object v) { if (m is PropertyInfo pi) pi.SetValue(target, v); else ((FieldInfo)m).SetValue(target, v); }

            static MemberInfo Find(Type t, string name)
            {
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (; t != null; t = t.BaseType)
                {
                    var pi = t.GetProperty(name, f);
                    if (pi != null && pi.CanRead && pi.CanWrite) return pi;
                    var fi = t.GetField(name, f);
                    if (fi != null) return fi;
                }
                return null;
            }

            static object Lerp(object a, object b, float k, bool round)
            {
                switch (a)
                {
                    case float x: { float v = x + ((float)b - x) * k; return round ? Mathf.Round(v) : v; }
                    case int x: return (int)Math.Round(x + ((int)b - x) * k);
                    case Vector2 x: { var v = x + ((Vector2)b - x) * k; return round ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v; }
                    case Vector3 x: { var v = x + ((Vector3)b - x) * k; return round ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }
                    case Color x: { var c = (Color)b; return new Color(x.r + (c.r - x.r) * k, x.g + (c.g - x.g) * k, x.b + (c.b - x.b) * k, x.a + (c.a - x.a) * k); }
                    // A value of any other type, such as a Quaternion or a Rect, jumps straight to
                    // its end value in this stub, while HOTween tweens those types through its
                    // plugins.
                    default: return b;
                }
            }

            static float Ease(EaseType e, float t)
            {
                switch (e)
                {
                    case EaseType.EaseOutCubic: t = 1f - t; return 1f - t * t * t;
                    case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
                    case EaseType.EaseInBack: return t * t * (2.70158f * t - 1.70158f);
                    case EaseType.EaseOutBounce:
                        if (t < 1f / 2.75f) return 7.5625f * t * t;
                        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                        t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                    // Any ease type not listed above, Linear included, falls back to this curve in
                    // this stub, while HOTween computes each ease type by its own curve.
                    default: return t * (2f - t); // EaseOutQuad, HOTween's default
                }
            }
        }
    }
}
