// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and
// UnityEngine.AsyncOperation: build-indexed scenes that load blank (no scene files exist here).
// Objects created while a scene is active belong to it. Loads and unloads complete at the start of
// the next frame, as Unity's do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only isDone is kept here; the progress, allowSceneActivation and completed members of
    /// Unity's AsyncOperation are absent.
    /// </summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        public int buildIndex;
        public bool loaded;
    }

    public struct Scene
    {
        internal SceneData data;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;

        /// <summary>The scene's root objects, in creation order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            if (!isLoaded) throw new ArgumentException("The scene is not loaded.");
            var list = new List<GameObject>();
            foreach (var go in StandIn.objects)
                if (!go.destroyed && go.transform.parentT == null && go.sceneData == data && !go.isAssetRoot) list.Add(go);
            return list.ToArray();
        }
    }

    public static class SceneManager
    {
        static int buildCount;
        static readonly List<SceneData> loaded = new List<SceneData>();
        static SceneData active;
        static readonly List<(AsyncOperation op, int index, LoadSceneMode mode, bool unload)> pending = new List<(AsyncOperation, int, LoadSceneMode, bool)>();
        internal static readonly SceneData DontDestroyScene = new SceneData { buildIndex = -1, loaded = true };

        /// <summary>Fired when a scene has loaded (after its objects' Awake).</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static SceneData ActiveData => active;
        internal static void Register(int count) => buildCount = count;

        internal static void Clear()
        {
            loaded.Clear();
            pending.Clear();
            active = null;
            buildCount = 0;
            sceneLoaded = null;
        }

        public static int sceneCount => loaded.Count;

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= loaded.Count) throw new ArgumentException("Invalid scene index " + index);
            return new Scene { data = loaded[index] };
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (var s in loaded) if (s.buildIndex == buildIndex) return new Scene { data = s };
            return default;
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) throw new ArgumentException("SceneManager.SetActiveScene failed; scene is not loaded and therefore cannot be set active");
            active = scene.data;
            return true;
        }

        /// <summary>Single mode: at the start of the next frame the other scenes are unloaded and this one loads.</summary>
        public static void LoadScene(int sceneBuildIndex) => Queue(sceneBuildIndex, LoadSceneMode.Single, false);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode, false);

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            if (GetSceneByBuildIndex(sceneBuildIndex).data == null) throw new ArgumentException("Scene to unload is invalid");
            // Unlike Unity, which refuses to unload the only loaded scene, this stub queues the
            // unload anyway; once it completes, no scene is active.
            return Queue(sceneBuildIndex, LoadSceneMode.Single, true);
        }

        static AsyncOperation Queue(int index, LoadSceneMode mode, bool unload)
        {
            if (index < 0 || index >= buildCount)
            {
                Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add((op, index, mode, unload));
            return op;
        }

        /// <summary>Completes the loads and unloads queued before this frame.</summary>
        internal static void ProcessPending()
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var p in due)
            {
                if (p.unload)
                {
                    var s = GetSceneByBuildIndex(p.index).data;
                    if (s != null) Unload(s);
                }
                else LoadNow(p.index, p.mode);
                p.op.isDone = true;
            }
        }

        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) Unload(s);
            // The scene starts empty and no objects are created for it, unlike Unity, which builds
            // the scene's saved objects before sceneLoaded fires.
            var scene = new SceneData { buildIndex = index, loaded = true };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || active == null)
            {
                active = scene;
                StandIn.levelLoadTime = StandIn.time;
            }
            StandIn.Guard(() => sceneLoaded?.Invoke(new Scene { data = scene }, mode));
        }

        static void Unload(SceneData s)
        {
            foreach (var go in StandIn.objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && go.sceneData == s && !go.isAssetRoot) StandIn.DestroyNow(go);
            s.loaded = false;
            loaded.Remove(s);
            if (active == s) active = loaded.Count > 0 ? loaded[0] : null;
        }
    }
}
