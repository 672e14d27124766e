/*
 * Hides the object on enable, then after fTimer seconds shows it again with a 0.2-second scale-up
 * from zero.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class TimerShow : MonoBehaviour
{
    public float fTimer = 2f;
    bool bIsInTimer = false;

    void OnEnable()
    {
        if (bIsInTimer)
        {
            return;
        }
        bIsInTimer = true;
        //先隐藏 计时结束后显示
        gameObject.SetActive(false);
        ToolsMgr.Timer(fTimer, () =>
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 0.2f);
            // Cleared after SetActive(true), so the OnEnable it triggers sees the flag still set
            // and returns instead of hiding again.
            bIsInTimer = false;
        }).AddTo(this);
    }
}
