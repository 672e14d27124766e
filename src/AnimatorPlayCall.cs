using System;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// Calls back once the clip an animator plays on layer 0 has played through: the clip named after
/// the current state, for its length; a state with no such clip counts as over at once.
/// </summary>
public class AnimatorPlayCall
{
    public static AnimatorPlayCall I { get; } = new AnimatorPlayCall();

    /// <param name="isCurrent">true: the clip was started with Play and is the current state;
    /// false: a trigger or bool starts it, so the count begins once the state has changed</param>
    public void OnIsPlayOver(Animator animator, bool isCurrent, Action action)
    {
        int nStartHash = animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
        float fPlayed = 0;
        IDisposable watch = null;
        watch = Observable.EveryUpdate().Subscribe(_ =>
        {
            int nHash = animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
            if (!isCurrent && nHash == nStartHash)
                return;
            fPlayed += Time.deltaTime;
            var clip = animator.runtimeAnimatorController.animationClips.FirstOrDefault(c => Animator.StringToHash(c.name) == nHash);
            if (clip != null && fPlayed < clip.length)
                return;
            watch.Dispose();
            action?.Invoke();
        }).AddTo(animator);
    }
}
