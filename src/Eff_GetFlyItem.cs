/*
 * Plays a reward animation when gold, diamond or star messages arrive. DoFly picks the pooled
 * prefab name and the target, launches 30 items 0.01 s apart, and, for a nonzero amount, shows
 * "+count" and replays the animation. Each item spawns near the root with a random offset and
 * scale, drifts to a random point, then flies to the target and goes back to the pool.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Eff_GetFlyItem : MonoBehaviour
{
    static readonly string strFlyItem_Gold = "FlyItem_Gold";
    static readonly string strFlyItem_Diamond = "FlyItem_Diamond";
    static readonly string strFlyItem_Star = "FlyItem_Star";

    public Transform transFlyTarget_Gold;
    public Transform transFlyTarget_Diamond;
    public Transform transFlyTarget_Star;
    public Transform transItemRoot;
    public Text txtCount;
    public Animation anim;

    private Vector3 posTarget;

    private void Awake()
    {
        // The count text stays hidden until a nonzero amount is shown.
        txtCount.gameObject.SetActive(false);

        // AddTo ends each subscription when this object is destroyed.
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_ShowGetGoldFlyEff, (double addCount) =>
        {
            DoFly(eFlyItemType.Gold, addCount);
        }).AddTo(this);

        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_ShowGetDiamondFlyEff, (double addCount) =>
        {
            DoFly(eFlyItemType.Diamond, addCount);
        }).AddTo(this);

        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_ShowGetStarFlyEff, (double addCount) =>
        {
            DoFly(eFlyItemType.Star, addCount);
        }).AddTo(this);
    }

    public void DoFly(eFlyItemType flyItemType, double dbCount = 0)
    {
        string strResItem = null;
        Transform transTarget = null;
        switch (flyItemType)
        {
            case eFlyItemType.Gold:
                strResItem = strFlyItem_Gold;
                transTarget = transFlyTarget_Gold;
                break;
            case eFlyItemType.Diamond:
                strResItem = strFlyItem_Diamond;
                transTarget = transFlyTarget_Diamond;
                break;
            case eFlyItemType.Star:
                strResItem = strFlyItem_Star;
                // The star target is the child at index OwnStar - 1, so OwnStar 3 picks the third
                // child; if no child matches, transTarget stays null.
                int n = 0;
                foreach (Transform trans in transFlyTarget_Star)
                {
                    if (n == Singleton<GameDataMgr>.Ins.OwnStar - 1)
                    {
                        transTarget = trans;
                        break;
                    }
                    n++;
                }
                break;
        }

        // Item i starts after 0.01 * i seconds, so the 30 launches span 0.29 s.
        for (int i = 0; i < 30; i++)
        {
            Observable.Timer(TimeSpan.FromSeconds(0.01f * i)).Subscribe(_ =>
              {
                  // The closure captures this call's strResItem and transTarget, so a later DoFly
                  // does not redirect items already scheduled.
                  Observable.FromMicroCoroutine(ob => FlyItem(strResItem, transTarget)).Subscribe();
              }).AddTo(this);
        }

        if (dbCount != 0)
        {
            txtCount.gameObject.SetActive(true);
            string strCount = ToolsMgr.CountToKorM(dbCount);
            txtCount.text = string.Format(ConstHandler.FmtPlus, strCount);
            // Rewind before Play restarts the animation from the beginning even while it is still
            // running.
            anim.Rewind();
            anim.Play();
        }
    }

    IEnumerator FlyItem(string strResName, Transform transTarget)
    {
        // Waits one frame before spawning the item.
        yield return null;
        var goFlyItem = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(strResName, transItemRoot, ResouceType.PrefabItem);
        // Random.Range with int arguments excludes the maximum, so offsets run from -20 to 19, and
        // the drift point at 495 from -400 to 399.
        goFlyItem.transform.localPosition = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), 0);
        var scaleValue = UnityEngine.Random.Range(0.8f, 1.3f);
        goFlyItem.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
        Sequence seq = DOTween.Sequence();
        Vector2 posRandom = new Vector2(UnityEngine.Random.Range(-400, 400), UnityEngine.Random.Range(-400, 400));
        // Both legs use the same random duration, so a whole flight takes 0.6 to 1 s.
        var flyTime = UnityEngine.Random.Range(0.3f, 0.5f);
        seq.Append(goFlyItem.transform.DOLocalMove(posRandom, flyTime).SetEase(Ease.OutQuad));
        // The target's world position is read when the sequence is built, so later movement of the
        // target is not followed.
        seq.Append(goFlyItem.transform.DOMove(transTarget.position, flyTime).SetEase(Ease.InQuad));
        seq.OnComplete(() =>
        {
            // The item goes back to the pool only after both legs finish.
            UnitySingleton<ResMgr>.Ins.RecycleObj(goFlyItem);
        });
    }
}
