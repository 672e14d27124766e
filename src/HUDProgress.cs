using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overhead bar that fills over a given time, then calls back.
/// </summary>
public class HUDProgress : BaseHUDItem
{
    public Image imgProgressFill;

    private Tween tween;

    public void Init(float fTime, Action onComplete)
    {
        tween?.Kill();
        imgProgressFill.fillAmount = 0;
        tween = DOTween.To(a => imgProgressFill.fillAmount = a, 0, 1, fTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            tween = null;
            onComplete?.Invoke();
        });
    }

    /// <summary>
    /// Stops the bar without calling back.
    /// </summary>
    public void Stop()
    {
        tween?.Kill();
        tween = null;
    }
}
