using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading bar: fills its slider from empty to full over a given time, then calls back.
/// </summary>
public class SimpleProgress : MonoBehaviour
{
    public Slider sldProgress;

    public void InitProgress(float fTime, Action onComplete)
    {
        sldProgress.value = 0;
        DOTween.To(a => sldProgress.value = a, 0, sldProgress.maxValue, fTime).SetEase(Ease.Linear).OnComplete(() => onComplete?.Invoke());
    }
}
