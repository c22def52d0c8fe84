// Stand-in for HOTween's TweenParms, TweenEvent and its EaseType, LoopType and UpdateType enums
// (Holoville.HOTween): only the members the game calls.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public enum EaseType { EaseOutQuad, EaseOutCubic, EaseOutSine, EaseInBack, EaseOutBounce }
    public enum LoopType { Yoyo }
    public enum UpdateType { Update, TimeScaleIndependentUpdate }

    /// <summary>What an OnComplete callback with a TweenEvent receives.</summary>
    public class TweenEvent
    {
        internal TweenEvent(object[] parms) { this.parms = parms; }
        /// <summary>The objects passed to OnComplete (null when none).</summary>
        public object[] parms { get; }
    }

    /// <summary>The settings of one HOTween.To; may be reused for several calls.</summary>
    public class TweenParms
    {
        internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float delay;
        internal int loops = 1;
        internal bool yoyo, unscaled, pixelPerfect;
        internal Action onComplete;
        internal Action<TweenEvent> onCompleteWParms;
        internal object[] onCompleteParms;

        internal TweenParms Copy()
        {
            var c = (TweenParms)MemberwiseClone();
            c.props = new List<KeyValuePair<string, object>>(props);
            return c;
        }

        /// <summary>Tweens the field or property `name` to `endValue`; a second call for the same name replaces the first.</summary>
        public TweenParms Prop(string name, object endValue)
        {
            props.RemoveAll(p => p.Key == name);
            props.Add(new KeyValuePair<string, object>(name, endValue));
            return this;
        }
        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms Delay(float seconds) { delay = seconds; return this; }
        /// <summary>`count` runs of the duration (-1: for ever); Yoyo runs every second one backwards.</summary>
        public TweenParms Loops(int count, LoopType loopType) { loops = count; yoyo = loopType == LoopType.Yoyo; return this; }
        public TweenParms UpdateType(UpdateType updateType) { unscaled = updateType == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate; return this; }
        /// <summary>Rounds the tweened values to whole numbers.</summary>
        public TweenParms PixelPerfect() { pixelPerfect = true; return this; }
        public TweenParms OnComplete(Action callback) { onComplete = callback; onCompleteWParms = null; return this; }
        public TweenParms OnComplete(Action<TweenEvent> callback, params object[] parms)
        {
            onCompleteWParms = callback; onComplete = null;
            onCompleteParms = parms != null && parms.Length > 0 ? parms : null;
            return this;
        }
    }
}
