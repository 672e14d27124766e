using System;
using UnityEngine;

/// <summary>
/// The game's clock. There is no network time: Init takes the machine clock once, and from then on
/// Now moves with the game's own time (Time.time), so countdowns compared with Now
/// advance frame by frame. Before Init, Now is the machine clock.
/// </summary>
public static class TimeHandler
{
    private static bool bInit;
    private static DateTime dtInit;
    private static float fInitTime;

    public static DateTime Now
    {
        get
        {
            return bInit ? dtInit.AddSeconds(Time.time - fInitTime) : DateTime.Now;
        }
    }

    public static void Init(Action onComplete)
    {
        dtInit = DateTime.Now;
        fInitTime = Time.time;
        bInit = true;
        onComplete?.Invoke();
    }
}
