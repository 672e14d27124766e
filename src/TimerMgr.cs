using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Named timers, one per eTimerName (a new one replaces the old), and unnamed ones from
/// CreateUnityTimer; all count down with the game's frames.
/// </summary>
public class TimerMgr : UnitySingleton<TimerMgr>
{
    private Dictionary<eTimerName, Timer> dicTimer = new Dictionary<eTimerName, Timer>();
    private List<Timer> listUnityTimer = new List<Timer>();

    public Timer CreateTimer(eTimerName name, float seconds, Action onComplete, bool bLoop = false)
    {
        var timer = new Timer { name = name, fTime = seconds, fRemainTime = seconds, bLoop = bLoop, onComplete = onComplete };
        dicTimer[name] = timer;
        return timer;
    }

    public void CreateUnityTimer(float seconds, Callback callback)
    {
        listUnityTimer.Add(new Timer { fTime = seconds, fRemainTime = seconds, onComplete = () => callback?.Invoke() });
    }

    public void DestroyTimer(eTimerName name)
    {
        dicTimer.Remove(name);
    }

    /// <summary>
    /// 0 when no timer of that name runs.
    /// </summary>
    public float GetTimerRemainTime(eTimerName name)
    {
        return dicTimer.TryGetValue(name, out Timer timer) ? timer.fRemainTime : 0;
    }

    private void Update()
    {
        foreach (var timer in dicTimer.Values.ToArray())
        {
            // A timer destroyed or replaced by an earlier callback of this frame is skipped.
            if (!dicTimer.TryGetValue(timer.name, out Timer cur) || cur != timer || !timer.Tick(Time.deltaTime))
                continue;
            if (!timer.bLoop)
                dicTimer.Remove(timer.name);
            timer.onComplete?.Invoke();
        }
        foreach (var timer in listUnityTimer.ToArray())
        {
            if (!timer.Tick(Time.deltaTime))
                continue;
            listUnityTimer.Remove(timer);
            timer.onComplete?.Invoke();
        }
    }
}
