// Stand-in for UnityEngine.Object: Unity's null semantics (a destroyed object compares equal to null
// and is false as a bool), Destroy (deferred to the end of the frame), DestroyImmediate,
// DontDestroyOnLoad, FindObjectOfType and Instantiate (a deep copy of a hierarchy whose references
// into the original are pointed at the copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objName = "";

        public string name
        {
            get => this is Component c ? c.gameObject.objName : objName;
            set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
        }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>Destroyed at the end of the current frame (or of the next frame when called between frames).</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (!StandIn.pendingDestroy.Contains(obj)) StandIn.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            StandIn.DestroyNow(obj);
        }

        /// <summary>Moves a root object (or the object of a component on one) to the scene that is never unloaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.sceneData = SceneManager.DontDestroyScene;
        }

        /// <summary>The first live object of the type on an active GameObject, in creation order.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in StandIn.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.IsAsset) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        /// <summary>
        /// Copies the whole hierarchy of original (a GameObject or a component of one) with every component and its fields (of a game script the
        /// serialized ones, public or [SerializeField], as Unity does; of an engine component all of them). References that lead inside the original hierarchy (fields, arrays,
        /// List&lt;&gt;) are pointed at the matching objects of the copy; other objects stay shared. Arrays and
        /// lists are copied; other containers and delegates keep what the copy's own constructor made
        /// when it made one. Under a parent the copy keeps the original's local pose (the game never asks
        /// to keep the world pose), without one its world pose. The copy then wakes (Awake, OnEnable) if it is active.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, parent, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component a && !(a is Transform)) CopyFields(a, (Component)pair.Value, map);
            root.objName = src.objName + "(Clone)";
            if (parent == null)
            {
                root.transform.position = src.transform.position;
                root.transform.rotation = src.transform.rotation;
            }
            if (root.activeInHierarchy && !root.IsAsset) StandIn.Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var st = src.transform;
            var go = new GameObject(src.objName, st is RectTransform, parent);
            map[src] = go;
            map[st] = go.transform;
            go.activeSelf = src.activeSelf;
            go.layer = src.layer;
            var t = go.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (st is RectTransform sr) { var dr = (RectTransform)t; dr.sizeDelta = sr.sizeDelta; dr.pivot = sr.pivot; }
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddRaw(c.GetType());
            foreach (var child in st.children.ToArray())
                if (!child.gameObject.destroyed) CloneTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (t.Assembly == typeof(Object).Assembly || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))))
                        f.SetValue(dst, Remap(f.GetValue(src), f.GetValue(dst), map));
            if (src is Behaviour b) ((Behaviour)dst).enabledSelf = b.enabledSelf;
        }

        static object Remap(object v, object fresh, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate _: return fresh;
                case Events.UnityEventBase _: return fresh;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), null, map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(Remap(e, null, map));
                    return nl;
            }
            return v.GetType().IsValueType || fresh == null ? v : fresh;
        }
    }
}
