// Stand-in for Unity's animation components (Animation, AnimationState, AnimationClip, AnimationEvent,
// Animator, AnimatorStateInfo, RuntimeAnimatorController). Nothing is animated here: they record what
// was played, and the Animator reports the last played state back.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> added = new List<AnimationEvent>();
        public float length { get; set; }
        public AnimationEvent[] events => added.ToArray();
        public void AddEvent(AnimationEvent evt) => added.Add(evt);
    }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
    }

    public sealed class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1;
        public float time;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>No clips exist here: a blank one of length 0 stands in.</summary>
        public AnimationClip clip = new AnimationClip { name = "clip" };
        public string playing { get; private set; }
        public bool isPlaying => playing != null;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s))
                    states[name] = s = new AnimationState { name = name, length = clip != null && clip.name == name ? clip.length : 0 };
                return s;
            }
        }

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            if (!isActiveAndEnabled) return false;
            playing = animation;
            return true;
        }
        public void Rewind() { foreach (var s in states.Values) s.time = 0; }
        public void Stop() => playing = null;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        int state;
        /// <summary>No controllers exist here: a blank one with no clips stands in.</summary>
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController { name = "controller" };
        public float speed = 1;

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }

        public void Play(string stateName) => Play(StringToHash(stateName));
        public void Play(int stateNameHash) => state = stateNameHash;
        public void Play(int stateNameHash, int layer, float normalizedTime) => state = stateNameHash;
        public void CrossFade(int stateHashName, float normalizedTransitionDuration) => state = stateHashName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { shortNameHash = state };
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetTrigger(string name) => parameters[name] = true;
        public void Rebind() => state = 0;
    }
}
