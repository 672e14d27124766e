using System;

/// <summary>
/// One countdown of TimerMgr: onComplete runs when fRemainTime reaches 0, and a loop starts over.
/// </summary>
public class Timer
{
    public eTimerName name;
    public float fTime;
    public float fRemainTime;
    public bool bLoop;
    public Action onComplete;

    /// <summary>
    /// Takes fDelta off the remaining time; true when the time is up.
    /// </summary>
    public bool Tick(float fDelta)
    {
        fRemainTime -= fDelta;
        if (fRemainTime > 0)
            return false;
        if (bLoop)
            fRemainTime += fTime;
        return true;
    }
}
