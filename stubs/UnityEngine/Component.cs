// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Invoke, coroutines) and the yield
// instructions coroutines wait on (WaitForSeconds, WaitForEndOfFrame, Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => go.GetComponentsInChildren(results);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;

        /// <summary>Turning a MonoBehaviour off or on runs its OnDisable or OnEnable.</summary>
        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (this is MonoBehaviour mb && mb.awoken && !go.IsAsset && go.activeInHierarchy)
                {
                    if (value) StandIn.Wake(mb); else StandIn.Disable(mb);
                }
            }
        }
        public bool isActiveAndEnabled => enabledSelf && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        /// <summary>Calls the method of that name (any visibility) after the given seconds of game time.</summary>
        public void Invoke(string methodName, float time) =>
            StandIn.invokes.Add(new StandIn.PendingInvoke { owner = this, method = methodName, due = StandIn.time + time });

        public void CancelInvoke() => StandIn.invokes.RemoveAll(i => i.owner == this);

        /// <summary>Runs the routine to its first yield now, then on the player loop (see StandIn).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy || go.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            StandIn.coroutines.Add(c);
            StandIn.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) StandIn.Stop(routine); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in StandIn.coroutines.ToArray())
                if (c.owner == this && c.stack.Count > 0 && c.stack.ToArray()[c.stack.Count - 1] == routine) StandIn.Stop(c);
        }
        public void StopAllCoroutines()
        {
            foreach (var c in StandIn.coroutines.ToArray())
                if (c.owner == this) StandIn.Stop(c);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int resumeFrame;       // not before this frame
        internal double resumeTime;     // not before this game time
        internal bool endOfFrame;       // waits for the end of frame resumeFrame
        internal Coroutine waitCoroutine;
        internal AsyncOperation waitOperation;
    }
}
