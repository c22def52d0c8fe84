// Stand-in for Unity's engine API: Animator and legacy Animation (they hold values; nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; set; }
        public float length { get; set; }
        public bool loop { get; set; }
        public bool IsName(string name) => stateName != null && (stateName == name || stateName.EndsWith("." + name));
        public bool IsTag(string tag) => false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        readonly Dictionary<int, AnimatorStateInfo> current = new Dictionary<int, AnimatorStateInfo>(), next = new Dictionary<int, AnimatorStateInfo>();
        public int layerCount { get; set; } = 1;
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out var w) ? w : (layer == 0 ? 1f : 0f);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => current.TryGetValue(layer, out var s) ? s : default;
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => next.TryGetValue(layer, out var s) ? s : default;
        public void Play(string stateName, int layer = -1) => SetCurrentState(layer < 0 ? 0 : layer, stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => Play(stateName, layer);

        // Host: the state GetCurrent/NextAnimatorStateInfo(layer) report.
        public void SetCurrentState(int layer, string name, float normalizedTime = 0f, float length = 1f) =>
            current[layer] = new AnimatorStateInfo { stateName = name, normalizedTime = normalizedTime, length = length };
        public void SetNextState(int layer, string name, float normalizedTime = 0f, float length = 1f) =>
            next[layer] = new AnimatorStateInfo { stateName = name, normalizedTime = normalizedTime, length = length };
    }

    public class AnimationClip : Object
    {
        public AnimationClip() { }
        public AnimationClip(float length) { this.length = length; }
        public float length { get; set; }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public float length => clip != null ? clip.length : 0f;
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public static implicit operator bool(AnimationState s) => s != null;
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { name = newName, clip = clip };
        public void RemoveClip(string name) => states.Remove(name);
        public int GetClipCount() => states.Count;
        public bool Play() => clip != null ? Play(clip.name) : false;
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) return false;
            foreach (var o in states.Values) if (o != s) o.enabled = false;
            s.enabled = true;
            return true;
        }
        public void CrossFade(string name) => Play(name);
        public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public bool isPlaying { get { foreach (var s in states.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;
        public System.Collections.IEnumerator GetEnumerator() => new List<AnimationState>(states.Values).GetEnumerator();
    }
}
