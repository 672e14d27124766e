using UnityEngine;

/// <summary>
/// The game's log calls, passed on to Unity's console.
/// </summary>
public static class Debuger
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
