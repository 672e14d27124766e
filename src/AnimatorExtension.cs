using UnityEngine;
using System;

/// <summary>
/// 用于控制animator播放结束后执行的方法
/// Easy to Control The Animator Play Enter A Method
/// </summary>
public static class AnimatorExtension
{
    /// <summary>
    /// Trigger and bool changes pass false for isCurrent, and Play passes true, as the OnOver
    /// parameter note describes.
    /// </summary>
    public static void SetTrigger(this Animator animater, string name, Action action)
    {
        animater.SetTrigger(name);
        // animator播放完退出时执行相关操作
        AnimatorPlayCall.I.OnIsPlayOver(animater, false, action);
    }

    public static void SetBool(this Animator animater, string name, bool value, Action action)
    {
        animater.SetBool(name, value);
        // animator播放完退出时执行相关操作
        AnimatorPlayCall.I.OnIsPlayOver(animater, false, action);
    }

    public static void Play(this Animator animater, string name, Action action)
    {
        // Play enters the named state directly, so the wait uses the current state (isCurrent
        // true).
        animater.Play(name);
        // animator播放完退出时执行相关操作
        AnimatorPlayCall.I.OnIsPlayOver(animater, true, action);
    }
    
    /// <param name="isCurrent">true:用 animator.Play 播放动画, false:用Button Trigger 控制动画</param>
    public static void OnOver(this Animator animater,
        bool isCurrent, Action action)
    {
        AnimatorPlayCall.I.OnIsPlayOver(animater, isCurrent, action);
    }
}
