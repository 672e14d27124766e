/*
 * Runs a step-by-step tutorial overlay above other forms, with each step read from a guide config
 * record. OnShow loads the first record, and OnReset lays out the tip text, masks and fingers for
 * the current record. It also places a proxy button over a control found by walking a path through
 * another form. A click on the proxy, the background or close goes through a short Invoke chain to
 * doGuideRefresh, which either loads nextGuideID and calls OnReset again or closes the overlay
 * when nextGuideID is 0.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DG.Tweening;
using Newtonsoft.Json;
using Tool;
using Tool.Database;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FormGuide : Form
{
    public GameObject goMask;
    public GameObject goTargetMask;
    public GameObject goLeftMask;
    public GameObject goRightMask;
    public GameObject goAnyClickContinue;

    public Transform mTranTipsPanel;
    public Text mTxtContent;
    public DOTweenAnimation tweenNextTxtColor;
    public Transform transFinger;
    public Transform transMoveFinger;
    public GuideTargetBtn targetBtn;
    public Button btnBg;

    /// <summary>
    /// Static flag that is set while a guide step is showing and cleared when the chain ends or a
    /// step fails to find its target.
    /// </summary>
    public static bool mIsInGuide = false;

    GuideConfigData mGuideConfig;
    int doGuideRefreshID;
    Material matTargetMask;
    RectTransform srcTran;
    Camera uiCamera;
    IDisposable dispFingerFollow;

    protected void Awake()
    {
        uiCamera = GameMgr.Ins.uiCamera;
        matTargetMask = goTargetMask.GetComponent<Image>().material;

        targetBtn.btnSelf.OnPointerClickAsObservable().Subscribe(ea =>
        {
            // A step with cantClickToNext set to 1 ignores clicks on the proxy, so it cannot be
            // advanced this way.
            if (mGuideConfig.cantClickToNext == 1)
                return;
            transFinger.gameObject.SetActive(false);
            DoNextStep();
        });
    }

    public void DoNextStep()
    {
        goPanelBg.SetActive(false);
        // Stores the current step ID so the delayed refresh can tell whether this step is still
        // current. With timerToNext 1 the wait is 1.01 seconds.
        doGuideRefreshID = mGuideConfig.ID;
        Invoke("OnClickBtnClickGuide", 0.01f + mGuideConfig.timerToNext);
    }

    protected override void OnShow()
    {
        // param[0] must hold the starting guide ID as an int.
        mGuideConfig = ConfigDataMgr.Ins.getGuideConfigData((int) param[0]);
        mIsInGuide = true;
        tweenNextTxtColor.DORestart();
    }

    protected override void OnReset()
    {
        srcTran = null;
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        goPanelBg.SetActive(true);
        targetBtn.SetEnable(true);
        transFinger.gameObject.SetActive(false);
        btnBg.enabled = true;
        if (mGuideConfig==null)
        {
            return;
        }
        GameDataMgr.Ins.SetGuideDataShowed(mGuideConfig.ID);
        
        SDKMgr.Event(EventId_New.task, SubEventId.task_guide_step, $"guideID_{mGuideConfig.ID}");
        SDKMgr.Event_OnUserGuideStep(mGuideConfig.eventName);
        
        mTranTipsPanel.gameObject.SetActive(mGuideConfig.needTxt == 1);
        
        goAnyClickContinue.SetActive(mGuideConfig.anyClick2Continue == 1);

        if (mTranTipsPanel.gameObject.activeInHierarchy)
        {
            // Positions are authored for a 1920-pixel-high screen. With two values, x is used as
            // is and y is scaled; with one value, it is the y offset. For example, txtPos {100,
            // 400} on a 960-high screen gives (100, 200).
            if (mGuideConfig.txtPos.Length > 1)
            {
                mTranTipsPanel.localPosition = new Vector3(mGuideConfig.txtPos[0],
                    mGuideConfig.txtPos[1] * Screen.height / 1920, 0);
            }
            else
            {
                mTranTipsPanel.localPosition = new Vector2(0, mGuideConfig.txtPos[0]) * Screen.height / 1920;
            }

            mTxtContent.text = Localization.Get(mGuideConfig.strIndex);
        }

        // A first path entry longer than two characters names a form to search; a shorter one
        // means the step has no target control.
        var bNeedCreateTarget = mGuideConfig.guideObjPath[0].Length > 2;
        // The plain mask is used only for steps without a target, and the cut-out mask only for
        // steps with one.
        var bNeedMask = mGuideConfig.needMask == 1 && !bNeedCreateTarget;
        var bLeftMask = mGuideConfig.leftRightMask == 1;
        var bRightMask = mGuideConfig.leftRightMask == 2;
        var bTargetMask = mGuideConfig.needMask == 1 && bNeedCreateTarget;
        // guideObjPos[0] of -1 means no finger, and 0 means the finger follows the target;
        // otherwise two values give a fixed position.
        var bShowFinger = mGuideConfig.guideObjPos[0] != -1;
        // moveFingerPos holds start x, start y, end x and end y, so exactly four values turn on
        // the looping finger.
        var bShowMoveFinger = mGuideConfig.moveFingerPos.Length == 4;

        if (bNeedCreateTarget)
        {
            Form src = FormMgr.Ins.GetFormFromStackByName(mGuideConfig.guideObjPath[0]);
            if (src == null)
            {
                var strTips = "没找到Form:" + mGuideConfig.guideObjPath[0];
                Debuger.Log(strTips);
                FormMgr.Ins.ShowTipsMsg(strTips);
                Debug.Log(strTips);
                gameObject.SetActive(false);
                mIsInGuide = false;
                return;
            }

            srcTran = src.GetComponent<RectTransform>();
            // Each later entry is searched below the transform found by the previous one, so the
            // entries form a path from the form down to the control.
            for (var i = 1; i < mGuideConfig.guideObjPath.Length; i++)
            {
                Transform t = srcTran.transform.Find(mGuideConfig.guideObjPath[i]);
                if (t == null)
                {
                    var strTips = "没有找到guideObjPath：" + mGuideConfig.guideObjPath[i];
                    ToolsMgr.ShowTips(strTips);
                    Debug.Log(strTips);
                    FormMgr.Ins.PopForm(typeof(FormGuide));
                    mIsInGuide = false;
                    return;
                }

                srcTran = t.GetComponent<RectTransform>();
            }

            // Stops here if the last object has no RectTransform, skipping the visibility settings
            // at the end.
            if (srcTran == null)
                return;
            var src_Btn = srcTran.GetComponent<Button>();
             targetBtn.SetAsTarget(src_Btn);

            if (bTargetMask)
            {
                // The radius is half the larger side plus 50, scaled from a 1080-wide layout. A
                // 200 by 100 control on a 2160-wide screen gives (100 + 50) × 2 = 300 pixels.
                var fDrawRadius = (Math.Max(srcTran.sizeDelta.x, srcTran.sizeDelta.y) / 2 + 50) *
                                  (Screen.width / 1080f);
                var v = uiCamera.WorldToScreenPoint(srcTran.position);
                // Moves from the pivot to the rect's centre. With pivot (0, 0), a 200 by 100 rect
                // on a 1080-wide screen gets an offset of (100, 50).
                var offset = new Vector2(srcTran.rect.width * (0.5f - srcTran.pivot.x), srcTran.rect.height * (0.5f - srcTran.pivot.y)) * (Screen.width / 1080f);
                var pos = v + new Vector3(offset.x, offset.y, 0);
                float x = pos.x, y = pos.y;
                
                // Input on the proxy and the background stays off while the hole shrinks from
                // radius 1500 to the target radius over 0.8 seconds.
                targetBtn.SetEnable(false);
                btnBg.enabled = false;
                matTargetMask.SetVector("_Center", new Vector4(x, y, 0, 0));
                DOTween.To(a => { matTargetMask.SetFloat("_Radius", a); }, 1500, fDrawRadius, 0.8f).OnComplete(() =>
                {
                    targetBtn.SetEnable(true);
                    btnBg.enabled = true;
                });
                matTargetMask.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            }
        }

        if (bShowFinger)
        {
            if (mGuideConfig.guideObjPos[0] == 0 && srcTran != null)
            {
                ResetFingerPos();
                transFinger.gameObject.SetActive(true);
                // The old subscription is disposed first so only one runs. After that,
                // ResetFingerPos runs every frame while the target is set and the finger is
                // active.
                dispFingerFollow?.Dispose();
                dispFingerFollow = Observable.EveryUpdate().Subscribe(_ =>
                {
                    if (srcTran == null || !transFinger.gameObject.activeSelf)
                        return;
                    ResetFingerPos();
                });
            }
            else if (mGuideConfig.guideObjPos.Length == 2)
            {
                transFinger.localPosition = new Vector2(mGuideConfig.guideObjPos[0], mGuideConfig.guideObjPos[1]);
                transFinger.gameObject.SetActive(true);
            }
            else
            {
                transFinger.gameObject.SetActive(false);
            }
        }

        if (bShowMoveFinger)
        {
            // DOKill stops the previous step's tween before this one starts; SetLoops(-1) repeats
            // the 1.5 second move without end.
            transMoveFinger.DOKill();
            transMoveFinger.localPosition =
                new Vector3(mGuideConfig.moveFingerPos[0], mGuideConfig.moveFingerPos[1], 0);
            transMoveFinger.DOLocalMove(new Vector3(mGuideConfig.moveFingerPos[2], mGuideConfig.moveFingerPos[3], 0),
                    1.5f)
                .SetLoops(-1);
        }

        // Finger visibility ends up following bShowFinger alone, whatever the branches above set.
        transFinger.gameObject.SetActive(bShowFinger);
        transMoveFinger.gameObject.SetActive(bShowMoveFinger);
        // A left or right mask replaces both the plain and the cut-out mask.
        goMask.SetActive(bNeedMask && !bLeftMask && !bRightMask);
        goTargetMask.SetActive(bTargetMask && !bLeftMask && !bRightMask);
        goLeftMask.SetActive(bLeftMask);
        goRightMask.SetActive(bRightMask);
    }

    void doGuideRefresh()
    {
        if (mGuideConfig==null)
        {
            return;
        }
        // With two refreshes queued after clicks at one step, the first moves on and the second
        // finds the IDs differ and does nothing. On the last step (nextGuideID 0), the overlay
        // closes and the finger subscription is released.
        if (doGuideRefreshID == mGuideConfig.ID && mGuideConfig.nextGuideID == 0)
        {
            gameObject.SetActive(false);
            OnClose();
            mIsInGuide = false;
            dispFingerFollow?.Dispose();
            dispFingerFollow = null;
            return;
        }

        if (doGuideRefreshID == mGuideConfig.ID)
        {
            mGuideConfig = ConfigDataMgr.Ins.getGuideConfigData(mGuideConfig.nextGuideID);
            OnReset();
        }
    }

    public void OnClickBtnClickGuide()
    {
        if (mGuideConfig==null)
        {
            return;
        }
        Invoke("doGuideRefresh", 0.001f);
    }

    public void OnClickBg()
    {
        if (mGuideConfig==null)
        {
            return;
        }
        // Background clicks count only on steps with anyClick2Continue set to 1, and they skip the
        // timerToNext wait.
        if (mGuideConfig.anyClick2Continue != 1)
            return;
        doGuideRefreshID = mGuideConfig.ID;
        OnClickBtnClickGuide();
    }

    public void OnClickBtnClose()
    {
        if (mGuideConfig==null)
        {
            return;
        }
        // Unlike OnClickBg, this does not store the step ID, so it advances only if
        // doGuideRefreshID already equals the current step's ID.
        if (mGuideConfig.anyClick2Continue != 1)
            return;
        Invoke("doGuideRefresh", 0.001f);
    }

    public void ResetFingerPos()
    {
        transFinger.localPosition = Vector3.zero;
    }
}
