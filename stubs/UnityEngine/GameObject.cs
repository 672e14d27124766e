// Stand-in for UnityEngine.GameObject: components, active flags (SetActive runs OnEnable/OnDisable
// down the hierarchy and wakes components on first activation), layer, Find by name.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;   // meaningful for root objects
        internal bool isAssetRoot;      // a loaded prefab: never wakes, not in any scene
        public bool activeSelf { get; internal set; } = true;
        /// <summary>
        /// A plain field here, so any int is stored; Unity's layer setter accepts only layers 0 to
        /// 31.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, false, null) { }
        public GameObject(string name, params Type[] components) : this(name, Array.Exists(components, NeedsRect), null)
        {
            foreach (var t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        internal GameObject(string name, bool rect, Transform parent)
        {
            objName = name;
            var t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            sceneData = SceneManager.ActiveData;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            StandIn.objects.Add(this);
        }

        static bool NeedsRect(Type t) => typeof(RectTransform).IsAssignableFrom(t) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(t)
            || t == typeof(Canvas) || t == typeof(CanvasGroup);

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        internal GameObject Root { get { var t = transform; while (t.parentT != null) t = t.parentT; return t.gameObject; } }
        internal bool IsAsset => Root.isAssetRoot;
        internal SceneData SceneOf => Root.sceneData;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (IsAsset || was == activeInHierarchy) return;
            if (value) StandIn.Activate(this); else StandIn.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component (and the ones its [RequireComponent] names); it wakes at once when the object is active.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(RectTransform).IsAssignableFrom(type) || NeedsRect(type)) MakeRect();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            // Only the first type of each attribute is read here, while Unity's RequireComponent
            // can name up to three types and adds every one that is missing.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = AddRaw(type);
            if (c is MonoBehaviour mb && activeInHierarchy && !IsAsset) StandIn.Wake(mb);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) StandIn.behaviours.Add(mb);
            return c;
        }

        /// <summary>Replaces the plain Transform with a RectTransform, as adding a UI component does.</summary>
        void MakeRect()
        {
            var old = transform;
            if (old is RectTransform) return;
            var r = new RectTransform { gameObject = this, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT };
            r.children.AddRange(old.children);
            foreach (var ch in r.children) ch.parentT = r;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            components[0] = r;
            old.destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive, true);
            return list.Count > 0 ? list[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive, false);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); Collect(transform, results, false, false); }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentT)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is T found) return found;
            return default;
        }

        static bool Collect<T>(Transform t, List<T> list, bool includeInactive, bool first)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return false;
            foreach (var c in t.gameObject.components)
                if (!c.destroyed && c is T x) { list.Add(x); if (first) return true; }
            foreach (var ch in t.children.ToArray())
                if (Collect(ch, list, includeInactive, first) && first) return true;
            return false;
        }

        /// <summary>An active object by name, searched in creation order.</summary>
        public static GameObject Find(string name)
        {
            // The name is compared whole here, so a name containing a slash never matches a
            // hierarchy path as Unity's Find would, and the first match in creation order wins
            // where Unity leaves the order unspecified.
            foreach (var go in StandIn.objects)
                if (!go.destroyed && go.activeInHierarchy && !go.IsAsset && go.objName == name) return go;
            return null;
        }
    }
}
