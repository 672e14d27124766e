// Stand-in for UnityEngine.Application, Time, Debug, Screen, Input (with Touch, Event, EventType) and
// RuntimePlatform: an Android player with a fixed 1080x1920 portrait screen, no touches and no mouse
// buttons, simulated time from StandIn's player loop, and a log on standard error.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>UNITY_PERSISTENT_DATA_PATH when set (read each time), else ./PersistentData; created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string streamingAssetsPath => Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");

        /// <summary>Sends OnApplicationQuit to every behaviour on an active object; the host then exits.</summary>
        public static void Quit() => StandIn.Broadcast("OnApplicationQuit");
    }

    public static class Time
    {
        public static float time => (float)StandIn.time;
        public static float deltaTime => StandIn.FrameSeconds;
        public static float smoothDeltaTime => StandIn.FrameSeconds;
        public static int frameCount => StandIn.frameCount;
        public static float timeSinceLevelLoad => (float)(StandIn.time - StandIn.levelLoadTime);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            StandIn.Errors.Add(message?.ToString() ?? "Null");
        }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => StandIn.LogException(exception);
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, Landscape = 3, LandscapeRight = 4 }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static ScreenOrientation orientation => ScreenOrientation.Portrait;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static Vector3 mousePosition => Vector3.zero;
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3 }

    /// <summary>An immediate-mode GUI event; none exist outside OnGUI, which nothing here calls.</summary>
    public sealed class Event
    {
        public static Event current => null;
        public EventType type;
    }
}
