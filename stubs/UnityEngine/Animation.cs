// Stand-in for Unity's animation components (Animation, AnimationState, AnimationClip, AnimationEvent,
// Animator, AnimatorStateInfo, RuntimeAnimatorController). Nothing is animated here: clips are blank,
// and the Animator reports the last state played back.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> listEvents = new List<AnimationEvent>();
        /// <summary>No clips exist here: a clip is blank, of length 0, and its events are kept but never fire.</summary>
        public float length => 0;
        public AnimationEvent[] events => listEvents.ToArray();
        public void AddEvent(AnimationEvent evt) => listEvents.Add(evt);
    }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
    }

    public sealed class AnimationState
    {
        public float length;
        public float speed = 1;
        public float time;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>No clips exist here: a blank one of length 0 stands in.</summary>
        public AnimationClip clip = new AnimationClip { name = "clip" };

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s))
                    states[name] = s = new AnimationState();
                return s;
            }
        }

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation) => isActiveAndEnabled;
        public void Rewind() { foreach (var s in states.Values) s.time = 0; }
        public void Stop() { }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public class Animator : Behaviour
    {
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
        /// <summary>No controller reads parameters here.</summary>
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
        public void Rebind() => state = 0;
    }
}
