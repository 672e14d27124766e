/*
 * Shows a countdown: the fill is the elapsed fraction clamped to 0..1, and the text is the
 * remaining time as hh:mm:ss.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CdProgress : MonoBehaviour
{
    public Image imgProgressFill;
    public Text txtProgress;

    //设置进度
    public void SetProgress(float remainSeconds,float totalTime)
    {
        var percent = Mathf.Clamp((totalTime - remainSeconds) / totalTime, 0, 1);
        imgProgressFill.fillAmount = percent;
        // Fractions of a second are truncated, so 3725.9 remaining seconds shows 01:02:05.
        TimeSpan ts = new TimeSpan(0, 0, (int)remainSeconds);
        txtProgress.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
    }

    public float GetProgress()
    {
        return imgProgressFill.fillAmount;
    }
}
