// Stand-in for Unity's engine API: Animator and legacy Animation (they hold values; nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{

    // Nothing is animated, so the animator is in no named state.
    public struct AnimatorStateInfo
    {
        /// <summary>
        /// IsName always answers false in this stub, so no state check ever matches, unlike Unity,
        /// where it is true when the current state's name matches.
        /// </summary>
        public bool IsName(string name) => false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public int layerCount { get; set; } = 1;
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out var w) ? w : (layer == 0 ? 1f : 0f);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => default;
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => default;
    }

    public class AnimationClip : Object
    {
        public AnimationClip(float length) { this.length = length; }
        public float length { get; set; }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float time { get; set; }
        public bool enabled { get; set; }
        public static implicit operator bool(AnimationState s) => s != null;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { name = newName, clip = clip };
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) return false;
            foreach (var o in states.Values) if (o != s) o.enabled = false;
            s.enabled = true;
            return true;
        }
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;
    }
}
