// Stand-in for Unity's prefab assets, which do not exist here (not a Unity API). A blank prefab is a
// GameObject named after the asset; when a MonoBehaviour class of that name is loaded it carries it,
// and that script's serialized reference fields get blank children, filled the same way a few
// levels down. The prefab is an asset: it wakes only in its copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class BlankPrefab
    {
        /// <summary>How many blank entries a serialized array or List gets.</summary>
        internal const int ListCount = 3;
        /// <summary>How many levels of scripts below the prefab's own are filled.</summary>
        internal const int Depth = 4;

        static Dictionary<string, Type> scripts;
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();
        static Type[] types;
        static int nAssemblies;

        internal static GameObject Build(string name)
        {
            var go = new GameObject(name, true, null) { isAssetRoot = true };
            go.sceneData = null;
            AllTypes();
            if (scripts.TryGetValue(name, out var type)) Fill(go, type, new List<Type>(), 0);
            return go;
        }

        /// <summary>The types of the stand-in and of the loaded assemblies that use it, by full name; rescanned when assemblies load.</summary>
        static Type[] AllTypes()
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (types != null && asms.Length == nAssemblies) return types;
            nAssemblies = asms.Length;
            string stubs = typeof(Object).Assembly.GetName().Name;
            types = asms.Where(a => !a.IsDynamic && (a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == stubs)))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .OrderBy(t => t.FullName, StringComparer.Ordinal).ToArray();
            scripts = new Dictionary<string, Type>();
            foreach (var t in types)
                if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !scripts.ContainsKey(t.Name))
                    scripts[t.Name] = t;
            concrete.Clear();
            return types;
        }

        /// <summary>The type itself, or for an abstract one its first concrete subclass by name (null when none).</summary>
        static Type Concrete(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition) return t;
            if (!concrete.TryGetValue(t, out var c))
                concrete[t] = c = AllTypes().FirstOrDefault(x => t.IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
            return c;
        }

        /// <summary>Adds the component of the given type to go and gives its serialized reference fields blank children.</summary>
        static Component Fill(GameObject go, Type type, List<Type> path, int depth)
        {
            var comp = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
            if (!(comp is MonoBehaviour) || depth > Depth) return comp;
            path.Add(type);
            for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(comp) is Object) continue;
                    Type ft = f.FieldType, elem = ft.IsArray ? ft.GetElementType()
                        : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                    Type make = Target(elem ?? ft, path);
                    if (make == null) continue;
                    if (elem == null) { f.SetValue(comp, Child(go, f.Name, make, elem ?? ft, path, depth)); continue; }
                    if (f.GetValue(comp) is ICollection existing && existing.Count > 0) continue;
                    var items = Array.CreateInstance(elem, ListCount);
                    for (int i = 0; i < ListCount; i++) items.SetValue(Child(go, f.Name + i, make, elem, path, depth), i);
                    f.SetValue(comp, ft.IsArray ? items : Activator.CreateInstance(ft, items));
                }
            path.RemoveAt(path.Count - 1);
            return comp;
        }

        static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(HideInInspector)) && !f.IsDefined(typeof(NonSerializedAttribute));

        /// <summary>What to put in a field of type ft: GameObject, a transform, or a concrete component type not yet on this path.</summary>
        static Type Target(Type ft, List<Type> path)
        {
            if (ft == typeof(GameObject) || ft == typeof(Transform) || ft == typeof(RectTransform)) return ft;
            if (!typeof(Component).IsAssignableFrom(ft)) return null;
            var c = Concrete(ft);
            return c == null || path.Contains(c) ? null : c;
        }

        static object Child(GameObject parent, string name, Type make, Type fieldType, List<Type> path, int depth)
        {
            var child = new GameObject(name, true, parent.transform);
            if (make == typeof(GameObject)) return child;
            var c = Fill(child, make, path, depth + 1);
            return fieldType == typeof(GameObject) ? (object)child : c;
        }
    }
}
