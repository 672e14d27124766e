using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Calls back once the clip an animator plays on layer 0 has played through.
/// </summary>
public class AnimatorPlayCall
{
    public static AnimatorPlayCall I { get; } = new AnimatorPlayCall();

    /// <param name="isCurrent">true: the clip was started with Play and is the current state;
    /// false: a trigger or bool starts it, so the watch begins once the state has changed</param>
    public void OnIsPlayOver(Animator animator, bool isCurrent, Action action)
    {
        int nStartHash = animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
        IDisposable watch = null;
        watch = Observable.EveryUpdate().Subscribe(_ =>
        {
            var info = animator.GetCurrentAnimatorStateInfo(0);
            if ((!isCurrent && info.shortNameHash == nStartHash) || info.normalizedTime < 1)
                return;
            watch.Dispose();
            action?.Invoke();
        }).AddTo(animator);
    }
}
