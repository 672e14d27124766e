// Stand-in for UnityEngine.Resources and the asset types it hands out (TextAsset, Sprite, Texture,
// RenderTexture, Material, Shader, AudioClip, Graphics.Blit). Text comes from files under
// StandIn.ResourcesPath; there is no art here, so art is a blank placeholder named after the asset,
// and a prefab is a blank prefab built from the script of the same name (see BlankPrefab).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// TextAsset: the file under ResourcesPath named like path with any extension, or null.
        /// GameObject (or a component of one): a blank prefab, the same object for the same path.
        /// Any other asset type: a blank placeholder named after the path's last part.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset)) return LoadText(path);
            if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)Load(path, typeof(GameObject)))?.GetComponent(type);
            if (cache.TryGetValue((type, path), out var o) && o) return o;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) o = BlankPrefab.Build(last);
            else if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            else { o = (Object)Activator.CreateInstance(type, true); o.name = last; }
            return cache[(type, path)] = o;
        }

        static TextAsset LoadText(string path)
        {
            string full = Path.Combine(StandIn.ResourcesPath, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta"))
                    return new TextAsset(File.ReadAllBytes(f)) { name = stem };
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        /// <summary>The file read as UTF-8 (a byte-order mark is dropped).</summary>
        public string text => new StreamReader(new MemoryStream(data), System.Text.Encoding.UTF8, true).ReadToEnd();
        public override string ToString() => text;
    }

    public sealed class Sprite : Object { }
    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public sealed class AudioClip : Object { }

    public class Shader : Object
    {
        /// <summary>No shaders exist here: a blank shader of that name.</summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        /// <summary>Nothing is drawn here, so no shader reads a property.</summary>
        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn here.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
