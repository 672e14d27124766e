/*
 * Gives a Button press feedback. On pointer down it tweens to 1.1 times the uniform scale read
 * from localScale.x in Awake over 0.1 s, and on pointer up it springs back over 0.4 s. AddTo ties
 * both subscriptions to this component's lifetime.
 */
using System;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[DisallowMultipleComponent]
[RequireComponent(typeof(Button))]
public class BtnAnimation : MonoBehaviour
{
    private float fOriginalScale;

    private void Awake()
    {
        fOriginalScale = transform.localScale.x;
        GetComponent<Button>().OnPointerDownAsObservable().Subscribe(_ =>
        {
            transform.DOScale(fOriginalScale * 1.1f, 0.1f).SetEase(Ease.OutBack);
        }).AddTo(this);

        GetComponent<Button>().OnPointerUpAsObservable().Subscribe(_ =>
        {
            transform.DOScale(fOriginalScale, 0.4f).SetEase(Ease.OutElastic);
        }).AddTo(this);
    }
}
