// Stand-in for Unity's prefab assets, which do not exist here (not a Unity API). A blank prefab is a
// GameObject named after the asset; when a MonoBehaviour class of that name is loaded it carries it
// (or, for a name the code builds from a literal head and a value, $"item_{id}", the script that code
// takes from what it loads), and that script's serialized reference fields get blank children,
// filled the same way a few levels down. A blank object holds what its script's own code takes from
// it, read from that code: the engine components it fetches (GetComponent<T> and the like, also from
// the components in its fields), blank children under the transforms whose children it reads, also
// those in an array (carrying the component it takes from them), and in a field whose class has
// subclasses the subclass paired with the data the code feeds it (XxxData -> Xxx, or the subclass
// that keeps an XxxData). Whole-number fields, counts and sizes the editor would set, hold 1; an
// array holds seven entries (a UI row as wide as the widest the scripts index), a List three, and
// either none where no code of its assembly reads the field; an object the script's code copies
// (Instantiate: a grid's row template) is inactive, as the code shows what it feeds; an enum field
// holds the member the object's name names; an agent stops short of its destination.
// Fields the script's own assembly assigns, and collections a script makes itself, are left as the
// script has them: the game fills those at run time, the editor the others. The prefab is an asset:
// it wakes only in its copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Loader;

namespace UnityEngine
{
    internal static class BlankPrefab
    {
        /// <summary>How many blank entries a serialized List gets, and blank children a read transform.</summary>
        internal const int ListCount = 3;
        /// <summary>How many blank entries a serialized array gets: a row of a UI, as wide as the widest the scripts
        /// index (a week's seven days).</summary>
        internal const int ArrayCount = 7;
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
            if (scripts.TryGetValue(name, out var type) || (type = NamedBy(name)) != null) Fill(go, type, new List<Type>(), 0, new List<Type>());
            return go;
        }

        /// <summary>For a prefab no script is named after, the script that the code naming it from a literal head and a
        /// value ($"item_{id}") takes from what it loads: the first script fetched in that method after the head.</summary>
        static Type NamedBy(string name)
        {
            foreach (var m in AllTypes().Where(t => t.Assembly != typeof(Object).Assembly && !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
            {
                var code = Instructions(m).ToList();
                int at = code.FindIndex(a => a.op == OpCodes.Ldstr && Resolve(m, a.token, (mod, t) => mod.ResolveString(t)) is string s
                    && s.Split('{')[0] is var head && head.Length > 2 && name.Length > head.Length && name.StartsWith(head));
                var fetch = at < 0 ? null : code.Skip(at).Where(a => a.op == OpCodes.Call || a.op == OpCodes.Callvirt)
                    .Select(a => Resolve(m, a.token, (mod, t) => mod.ResolveMethod(t)))
                    .FirstOrDefault(c => c != null && c.IsGenericMethod && fetchNames.Contains(c.Name) && typeof(MonoBehaviour).IsAssignableFrom(c.GetGenericArguments()[0]));
                if (fetch != null) return fetch.GetGenericArguments()[0];
            }
            return null;
        }

        /// <summary>The types of the stand-in and of the loaded assemblies that use it (in its load context), by full name; rescanned when assemblies load.</summary>
        static Type[] AllTypes()
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (types != null && asms.Length == nAssemblies) return types;
            nAssemblies = asms.Length;
            string stubs = typeof(Object).Assembly.GetName().Name;
            var context = AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly);
            types = asms.Where(a => !a.IsDynamic && AssemblyLoadContext.GetLoadContext(a) == context && (a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == stubs)))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .OrderBy(t => t.FullName, StringComparer.Ordinal).ToArray();
            scripts = new Dictionary<string, Type>();
            foreach (var t in types)
                if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !scripts.ContainsKey(t.Name))
                    scripts[t.Name] = t;
            concrete.Clear();
            assigned = null;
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
        static Component Fill(GameObject go, Type type, List<Type> path, int depth, List<Type> fed)
        {
            var comp = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
            if (!(comp is MonoBehaviour) || depth > Depth) return comp;
            path.Add(type);
            foreach (var e in Fetched(type))
                if (go.GetComponent(e) == null) Add(go, e);
            if (ChildrenRead(type, null, out var ownKind)) Kids(go, "child", ownKind, type, path, depth);
            for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(comp) is Object) continue;
                    if (f.FieldType == typeof(int) && (int)f.GetValue(comp) == 0) { f.SetValue(comp, 1); continue; }
                    if (f.FieldType.IsEnum && Convert.ToInt64(f.GetValue(comp)) == 0 && !Assigned().Contains(f)) { f.SetValue(comp, Named(f.FieldType, go.name) ?? f.GetValue(comp)); continue; }
                    Type ft = f.FieldType, elem = ft.IsArray ? ft.GetElementType()
                        : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                    var data = Fed(type, f).Concat(fed).ToList();
                    Type make = Target(elem ?? ft, path, data);
                    if (make == null || Assigned().Contains(f)) continue;
                    if (elem == null)
                    {
                        var child = Child(go, f.Name, make, elem ?? ft, path, depth, data);
                        if (child is GameObject || child is Transform)
                        {
                            var childGo = child is Transform trans ? trans.gameObject : (GameObject)child;
                            foreach (var e in Fetched(type, f))
                                if (childGo.GetComponent(e) == null) Add(childGo, e);
                            if (ChildrenRead(type, f, out var kind)) Kids(childGo, f.Name, kind, type, path, depth);
                        }
                        else if (child is Component held)
                            foreach (var e in Fetched(type, f))
                                if (held.GetComponent(e) == null) Add(held.gameObject, e);
                        if (Copied(type, f)) (child as GameObject ?? ((Component)child).gameObject).SetActive(false);
                        f.SetValue(comp, child);
                        continue;
                    }
                    if (f.GetValue(comp) != null) continue;
                    int nCount = !Read().Contains(f) ? 0 : ft.IsArray ? ArrayCount : ListCount;
                    var items = Array.CreateInstance(elem, nCount);
                    for (int i = 0; i < nCount; i++) items.SetValue(Child(go, f.Name + i, make, elem, path, depth, data), i);
                    if (ft.IsArray && ChildrenRead(type, f, out var itemKind))
                        foreach (var item in items) Kids(item as GameObject ?? ((Component)item).gameObject, f.Name, itemKind, type, path, depth);
                    f.SetValue(comp, ft.IsArray ? items : Activator.CreateInstance(ft, items));
                }
            path.RemoveAt(path.Count - 1);
            return comp;
        }

        static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));

        /// <summary>What to put in a field of type ft: GameObject, a transform, or a concrete component type not yet on
        /// this path, the subclass paired with data fed to the field or its owner where there is one.</summary>
        static Type Target(Type ft, List<Type> path, List<Type> data)
        {
            if (ft == typeof(GameObject) || ft == typeof(Transform) || ft == typeof(RectTransform)) return ft;
            if (!typeof(Component).IsAssignableFrom(ft)) return null;
            var c = data.Select(a => PairedWith(ft, a)).FirstOrDefault(a => a != null) ?? Concrete(ft);
            return c == null || path.Contains(c) ? null : c;
        }

        /// <summary>The subclass of ft paired with a data type (XxxData -> Xxx, or the subclass that keeps an XxxData).</summary>
        internal static Type PairedWith(Type ft, Type data) =>
            AllTypes().Where(t => ft.IsAssignableFrom(t) && t != ft && !t.IsAbstract && !t.IsGenericTypeDefinition)
                .FirstOrDefault(t => data.Name == t.Name + "Data" || t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(x => x.FieldType == data));

        /// <summary>The data types owner's code feeds field f: where a method loads f and then, before loading another
        /// field, calls a setter of the field's type, what the owner's method it calls in between makes, else what the
        /// loading method makes.</summary>
        static IEnumerable<Type> Fed(Type owner, FieldInfo f)
        {
            foreach (var m in owner.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var code = Instructions(m).ToList();
                for (int i = 0; i < code.Count; i++)
                {
                    if (code[i].op != OpCodes.Ldfld || Resolve(m, code[i].token, (mod, t) => mod.ResolveField(t)) != f) continue;
                    MethodBase source = m;
                    for (int j = i + 1; j < code.Count && code[j].op != OpCodes.Ldfld; j++)
                    {
                        if (code[j].op != OpCodes.Call && code[j].op != OpCodes.Callvirt) continue;
                        var callee = Resolve(m, code[j].token, (mod, t) => mod.ResolveMethod(t));
                        if (callee?.DeclaringType == owner) source = callee;
                        if (callee == null || !callee.DeclaringType.IsAssignableFrom(f.FieldType)) continue;
                        if (callee.Name.StartsWith("set_"))
                            foreach (var made in Instructions(source).Where(a => a.op == OpCodes.Newobj))
                                if (Resolve(source, made.token, (mod, t) => mod.ResolveMethod(t)) is MethodBase ctor)
                                    yield return ctor.DeclaringType;
                        break;
                    }
                }
            }
        }

        /// <summary>ListCount blank children under parent, each carrying kind (the subclass of it that the name of the object
        /// holding them names, as area_offce: Room_Office), or without one the engine components owner fetches.</summary>
        static void Kids(GameObject parent, string name, Type kind, Type owner, List<Type> path, int depth)
        {
            var holder = name == "child" ? parent : parent.transform.parent.gameObject;
            kind = kind == null ? null : NamedSubclass(kind, holder.name) ?? Concrete(kind);
            for (int i = 0; i < ListCount; i++)
            {
                var kid = new GameObject(name + i, true, parent.transform);
                if (kind != null && !path.Contains(kind)) Fill(kid, kind, path, depth + 1, new List<Type>());
                else foreach (var e in Fetched(owner)) Add(kid, e);
            }
        }

        /// <summary>Adds an engine component as a prefab holds it: an agent stops short of its destination.</summary>
        static void Add(GameObject go, Type e)
        {
            if (go.AddComponent(e) is AI.NavMeshAgent agent) agent.stoppingDistance = 0.1f;
        }

        /// <summary>The member of an enum that an object's name names by its first three letters (area_wash: Wash).</summary>
        static object Named(Type e, string name) =>
            Enum.GetValues(e).Cast<object>().FirstOrDefault(a => Convert.ToInt64(a) != 0 && a.ToString().Length >= 3 && name.ToLowerInvariant().Contains(a.ToString().Substring(0, 3).ToLowerInvariant()));

        /// <summary>The subclass of t whose name's last part an object's name names by its first three letters.</summary>
        static Type NamedSubclass(Type t, string name) =>
            AllTypes().Where(a => t.IsAssignableFrom(a) && a != t && !a.IsAbstract).Select(a => (a, part: a.Name.Substring(a.Name.LastIndexOf('_') + 1)))
                .FirstOrDefault(x => x.part.Length >= 3 && x.part != x.a.Name && name.ToLowerInvariant().Contains(x.part.Substring(0, 3).ToLowerInvariant())).a;

        static readonly string[] fetchNames = { "GetComponent", "GetComponentInChildren", "GetComponentsInChildren", "GetComponentInParent", "GetOrAddComponent" };

        /// <summary>The engine components that script s's code takes from objects (GetComponent&lt;T&gt; and the like), or
        /// with f only those it takes right from the object in field f.</summary>
        static IEnumerable<Type> Fetched(Type s, FieldInfo f = null) =>
            Methods(s).SelectMany(m =>
                {
                    var code = Instructions(m).ToList();
                    return code.Select((a, i) => (a, i)).Where(x => (x.a.op == OpCodes.Call || x.a.op == OpCodes.Callvirt)
                            && (f == null || x.i > 0 && code[x.i - 1].op == OpCodes.Ldfld && Resolve(m, code[x.i - 1].token, (mod, t) => mod.ResolveField(t)) == f))
                        .Select(x => Resolve(m, x.a.token, (mod, t) => mod.ResolveMethod(t)));
                })
                .Where(c => c != null && c.IsGenericMethod && fetchNames.Contains(c.Name))
                .Select(c => c.GetGenericArguments()[0])
                .Where(t => typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly && !t.IsAbstract)
                .Distinct();

        /// <summary>Whether script s's code copies the object in field f (Instantiate), as a grid its row template.</summary>
        static bool Copied(Type s, FieldInfo f) =>
            Methods(s).Any(m =>
            {
                var code = Instructions(m).ToList();
                for (int i = 0; i < code.Count; i++)
                {
                    if (code[i].op != OpCodes.Ldfld || Resolve(m, code[i].token, (mod, t) => mod.ResolveField(t)) != f) continue;
                    // the first call after the load that is no getter, before the value is stored
                    for (int j = i + 1; j < code.Count && code[j].op != OpCodes.Pop && !code[j].op.Name.StartsWith("st"); j++)
                    {
                        if (code[j].op != OpCodes.Call && code[j].op != OpCodes.Callvirt) continue;
                        var callee = Resolve(m, code[j].token, (mod, t) => mod.ResolveMethod(t));
                        if (callee != null && callee.Name.StartsWith("get_")) continue;
                        if (callee?.Name == "Instantiate") return true;
                        break;
                    }
                }
                return false;
            });

        static readonly string[] childNames = { "GetChild", "get_childCount", "GetComponentsInChildren", "GetComponentInChildren", "GetChildrenTransformWithOutSelf", "GetEnumerator" };

        /// <summary>Whether script s's code reads the children of transform field f (null: of its own transform), and
        /// the component it takes from them when it names one; the script's own members read on the way are passed.</summary>
        static bool ChildrenRead(Type s, FieldInfo f, out Type kind)
        {
            kind = null;
            bool read = false;
            foreach (var m in Methods(s))
            {
                var code = Instructions(m).ToList();
                for (int i = 0; i < code.Count; i++)
                {
                    bool start = f == null
                        ? (code[i].op == OpCodes.Call || code[i].op == OpCodes.Callvirt) && i > 0 && code[i - 1].op == OpCodes.Ldarg_0 && Resolve(m, code[i].token, (mod, t) => mod.ResolveMethod(t))?.Name == "get_transform"
                        : code[i].op == OpCodes.Ldfld && Resolve(m, code[i].token, (mod, t) => mod.ResolveField(t)) == f;
                    if (!start) continue;
                    // An array field's children are those of the element read from it, after its index.
                    int at = f != null && f.FieldType.IsArray ? code.FindIndex(i, a => a.op == OpCodes.Ldelem_Ref) : i;
                    if (at < i || at > i + 8) continue;
                    bool bChild = false;
                    for (int j = at + 1; j < code.Count && j < at + 6 && code[j].op != OpCodes.Stfld; j++)
                    {
                        // a list of the script's own passed to be filled (GetComponentsInChildren(list)) is read on the way
                        if (code[j].op == OpCodes.Ldfld && !(Resolve(m, code[j].token, (mod, t) => mod.ResolveField(t)) is FieldInfo arg
                            && arg.DeclaringType.IsAssignableFrom(s) && arg.FieldType.IsGenericType && arg.FieldType.GetGenericTypeDefinition() == typeof(List<>))) break;
                        if (code[j].op != OpCodes.Call && code[j].op != OpCodes.Callvirt) continue;
                        var callee = Resolve(m, code[j].token, (mod, t) => mod.ResolveMethod(t));
                        if (callee == null) break;
                        if (bChild && callee.IsGenericMethod && fetchNames.Contains(callee.Name)) { kind = callee.GetGenericArguments()[0]; break; }
                        if (callee.DeclaringType.IsAssignableFrom(s) && callee.DeclaringType.Assembly != typeof(Object).Assembly && !bChild) continue;
                        if (!childNames.Contains(callee.Name)) break;
                        read = bChild = true;
                        if (callee.IsGenericMethod) { kind = callee.GetGenericArguments()[0]; break; }
                    }
                }
            }
            return read;
        }

        /// <summary>The methods declared by s and its bases up to MonoBehaviour.</summary>
        static IEnumerable<MethodInfo> Methods(Type s)
        {
            for (var t = s; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return m;
        }

        static HashSet<FieldInfo> assigned, read;

        /// <summary>The fields that the methods of their own assembly read (found with Assigned's).</summary>
        static HashSet<FieldInfo> Read()
        {
            Assigned();
            return read;
        }

        /// <summary>The fields that the methods (not the constructors) of their own assembly assign.</summary>
        static HashSet<FieldInfo> Assigned()
        {
            var all = AllTypes();
            if (assigned != null) return assigned;
            assigned = new HashSet<FieldInfo>();
            read = new HashSet<FieldInfo>();
            foreach (var t in all.Where(a => a.Assembly != typeof(Object).Assembly && !a.IsGenericTypeDefinition))
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    foreach (var (op, token) in Instructions(m))
                        if ((op == OpCodes.Stfld || op == OpCodes.Ldfld || op == OpCodes.Ldflda) && Resolve(m, token, (mod, a) => mod.ResolveField(a)) is FieldInfo f && f.Module == m.Module)
                            (op == OpCodes.Stfld ? assigned : read).Add(f);
            return assigned;
        }

        static readonly Dictionary<short, OpCode> opCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(a => (OpCode)a.GetValue(null)).ToDictionary(a => a.Value);

        /// <summary>The method's IL, one (opcode, operand of 4 bytes or 1) pair an instruction.</summary>
        static IEnumerable<(OpCode op, int token)> Instructions(MethodBase m)
        {
            byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? Array.Empty<byte>();
            for (int i = 0; i < il.Length;)
            {
                var op = opCodes[il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i]];
                i += op.Size;
                int size = op.OperandType switch
                {
                    OperandType.InlineNone => 0,
                    OperandType.ShortInlineBrTarget or OperandType.ShortInlineI or OperandType.ShortInlineVar => 1,
                    OperandType.InlineVar => 2,
                    OperandType.InlineI8 or OperandType.InlineR => 8,
                    OperandType.InlineSwitch => 4 + 4 * BitConverter.ToInt32(il, i),
                    _ => 4,
                };
                yield return (op, size == 4 ? BitConverter.ToInt32(il, i) : size == 1 ? (sbyte)il[i] : 0);
                i += size;
            }
        }

        static T Resolve<T>(MethodBase m, int token, Func<Module, int, T> resolve) where T : class
        {
            try { return resolve(m.Module, token); }
            catch (ArgumentException) { return null; }
        }

        static object Child(GameObject parent, string name, Type make, Type fieldType, List<Type> path, int depth, List<Type> fed)
        {
            var child = new GameObject(name, true, parent.transform);
            if (make == typeof(GameObject)) return child;
            var c = Fill(child, make, path, depth + 1, fed);
            return fieldType == typeof(GameObject) ? (object)child : c;
        }
    }
}
