using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and the save folder are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a test as the game is played: each step as a new process would run it, in a fresh load
/// context (fresh engine and game statics) on one save folder that starts empty.
/// </summary>
static class Fresh
{
    class Context : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name == "Game" || name.Name == "Stubs" || name.Name == "Game.Tests" ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>
    /// Runs the static methods named steps of type, each in a fresh context; a step gets what the
    /// step before it returned.
    /// </summary>
    public static void Play(Type type, params string[] steps)
    {
        object result = null;
        var dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        try
        {
            foreach (var step in steps)
            {
                var assembly = new Context().LoadFromAssemblyPath(type.Assembly.Location);
                try { result = assembly.GetType(type.FullName).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { result }); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// Starts the game as the host does (scene 0, the RuntimeInitializeOnLoadMethods, frames) and
    /// runs it past the logo and the loading bar to the bath.
    /// </summary>
    public static void Boot()
    {
        StandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        StandIn.Boot(3, typeof(GameMgr).Assembly);
        StandIn.Run(10);
    }

    /// <summary>
    /// A tap on the control bound to method of the newest active T, as the host's call; a frame
    /// follows it.
    /// </summary>
    public static T Tap<T>(string method, params object[] args) where T : Component
    {
        var target = Newest<T>();
        typeof(T).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        StandIn.Step();
        return target;
    }

    /// <summary>The newest active T in the loaded scenes: the last in hierarchy order.</summary>
    public static T Newest<T>() where T : Component
    {
        return Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects())
            .SelectMany(go => go.GetComponentsInChildren<T>()).LastOrDefault();
    }
}
