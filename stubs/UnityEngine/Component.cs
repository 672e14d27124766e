// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (with Invoke).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;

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
    }
}
