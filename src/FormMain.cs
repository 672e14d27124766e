/*
 * Drives the main screen: gold and diamond counters, an experience bar with a star row, worker
 * status badges, the current task panel, a sweep-up meter that gates a mini-game form, event
 * buttons, and left and right panels that slide out and back. Awake links the gold and diamond
 * streams and several MsgMgr messages to the Update methods, so each part refreshes when its
 * message arrives. OnReset reloads the bath config for the current scene and then refreshes the
 * counters and panels together. curBathConfigData is shared state read by UpdateExp, so it has to
 * be loaded before UpdateExp runs. Button handlers open other forms through FormMgr or show a tip.
 */
using DG.Tweening;
using FancyScrollView;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Tool.Database;
using UniRx;

public class FormMain : Form
{
    [HideInInspector]
    public TMP_Text txtGold;//默认金币数值
    [HideInInspector]
    public TMP_Text txtDiamond;//默认钻石数值
    public GameObject[] go_Stars;
    public Slider sld_Exp;
    public Text txt_SldExp;
    public WorkerStatusSlot[] workerStatusSlots;
    public Text txt_taskDesc;
    public Text txt_taskProgress;
    public Slider sld_task;
    public GameObject go_taskFinish;
    public GameObject go_BtnTask;
    public GameObject go_BtnSweepup;
    public Slider sld_Sweepup;
    public Text txt_Sweepup;
    public EventBtn eventBtnPrefab;
    public Transform transLeft;
    public Transform transRight;

    /// <summary>
    /// Bath config for the current scene, set in OnReset; until then UpdateExp treats the
    /// experience cap as 0.
    /// </summary>
    BathConfigData curBathConfigData;
    void Awake()
    {
        // AddTo(this) ties these two subscriptions to this component, so they end when it is
        // destroyed.
        Singleton<GameDataMgr>.Ins.OnGetGold.Subscribe((_) => UpdateGold()).AddTo(this);
        Singleton<GameDataMgr>.Ins.OnGetDiamond.Subscribe((_) => UpdateDiamond()).AddTo(this);

        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Update_Main_Exp, UpdateExp);
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Update_Main_Star, UpdateStar);
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Update_FormOwnWorker, () => { UpdateWorkerInfo(); });
        Singleton<MsgMgr>.Ins.Subscribe<(int, bool)>(GameMsg.Update_WorkerStatus, (a) =>
        {
            UpdateWorkerStatus(a.Item1, a.Item2);
        }).AddTo(this);

        // Badges start hidden; a badge is shown only when UpdateWorkerStatus reports its worker as
        // busy.
        for (int i = 0; i < workerStatusSlots.Length; i++)
        {
            workerStatusSlots[i].gameObject.SetActive(false);
        }

        // The prefab button itself serves event type 0, and every other type gets a clone placed
        // under the same parent.
        foreach (var e in ConstHandler.ArrEventType)
        {
            if(e == 0)
            {
                eventBtnPrefab.Init(e);
                continue;
            }
            var eventBtn = GameObject.Instantiate(eventBtnPrefab, eventBtnPrefab.transform.parent);
            eventBtn.Init(e);
        }

        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_in, LeftRightIn);
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_out, LeftRightOut);
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_task, UpdateTask);
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_Customer, UpdateSweepup);
    }

    protected override void OnReset()
    {
        // Loaded first because UpdateExp, called just below, sizes the bar from this config.
        curBathConfigData = ConfigDataMgr.Ins.getBathConfigData(Singleton<GameDataMgr>.Ins.SceneID);
        UpdateGold();
        UpdateDiamond();
        UpdateExp();
        UpdateStar();
        UpdateWorkerInfo();
        UpdateTask();
        UpdateSweepup();

        // Hidden again after UpdateWorkerInfo has assigned IDs, so reopening the form shows no
        // stale busy badges.
        for (int i = 0; i < workerStatusSlots.Length; i++)
        {
            workerStatusSlots[i].gameObject.SetActive(false);
        }
    }

    void UpdateGold()
    {
        txtGold.text = ToolsMgr.CountToKorM(Singleton<GameDataMgr>.Ins.Gold);
    }

    void UpdateDiamond()
    {
        txtDiamond.text = ToolsMgr.CountToKorM(Singleton<GameDataMgr>.Ins.Diamond);
    }

    void UpdateExp()
    {
        // With no config the cap is 0, so the bar and its text show 0/0 whatever the experience
        // is.
        double maxExp = curBathConfigData == null ? 0d : curBathConfigData.exp.GetOrLast(Singleton<GameDataMgr>.Ins.OwnStar);
        double ownExp = Singleton<GameDataMgr>.Ins.Exp;
        // Clamps the shown experience to the cap, e.g. cap 1000 and 1200 exp shows 1000/1000.
        if (ownExp >= maxExp)
            ownExp = maxExp;
        sld_Exp.maxValue = (float)maxExp;
        sld_Exp.value = (float)ownExp;
        txt_SldExp.text = string.Format(ConstHandler.FmtFraction, ToolsMgr.CountToKorM(ownExp), ToolsMgr.CountToKorM(maxExp));
        // Experience and stars are refreshed together, since the cap above depends on OwnStar.
        UpdateStar();
    }

    void UpdateStar()
    {
        int ownStar = Singleton<GameDataMgr>.Ins.OwnStar;
        for (int i = 0; i < go_Stars.Length; i++)
        {
            // Shows the first ownStar objects, e.g. five stars with ownStar 2 leaves indices 0 and
            // 1 active.
            go_Stars[i].SetActive(i < ownStar);
        }
    }

    void UpdateWorkerInfo()
    {
        var allWorker = Singleton<GameDataMgr>.Ins.GetAllWorkerData();
        int index = 0;
        // Slots are filled in the order the worker collection enumerates, one slot per worker,
        // starting at slot 0.
        foreach (var item in allWorker)
        {
            workerStatusSlots[index].SetInfo(item.Value.nID);
            index++;
        }
    }

    void UpdateWorkerStatus(int nID, bool bBusy)
    {
        for (int i = 0; i < workerStatusSlots.Length; i++)
        {
            // Matches by worker ID rather than by position, so the badge order set in
            // UpdateWorkerInfo does not matter here.
            if (workerStatusSlots[i].nID == nID)
            {
                workerStatusSlots[i].gameObject.SetActive(bBusy);
            }
        }
    }

    void UpdateTask()
    {
        var task = Singleton<GameDataMgr>.Ins.CurTaskProgress();
        var taskConfig = ConfigDataMgr.Ins.getTaskConfigData(task.nID);
        // UnlockArea formats an area name from the target number, BuildRoom_Foot to GetIncome
        // insert the raw target, and any other type uses the config's count and target.
        if (taskConfig.taskType == (int)eTaskType.UnlockArea)
        {
            txt_taskDesc.text = string.Format(Localization.Get(taskConfig.taskDesc), Localization.Get("str_area_" + task.dbTarget));
        }
        else if (taskConfig.taskType == (int)eTaskType.BuildRoom_Foot)
        {
            txt_taskDesc.text = string.Format(Localization.Get(taskConfig.taskDesc), task.dbTarget);
        }
        else if (taskConfig.taskType == (int)eTaskType.ServeCustomer || taskConfig.taskType == (int)eTaskType.GetIncome)
        {
            txt_taskDesc.text = string.Format(Localization.Get(taskConfig.taskDesc), task.dbTarget);
        }
        else
        {
            txt_taskDesc.text = string.Format(Localization.Get(taskConfig.taskDesc), taskConfig.targetCount, taskConfig.target);
        }


        txt_taskProgress.text = task.dbProgress + "/" + task.dbTarget;
        // maxValue is set before value so that the new progress is not clamped against the old
        // maximum.
        sld_task.maxValue = (float)task.dbTarget;
        sld_task.value = (float)task.dbProgress;

        // Unity clamps a slider value to its maximum, so progress at or past the target marks the
        // task finished; a target of 0 also counts as finished.
        go_taskFinish.SetActive(sld_task.value >= sld_task.maxValue);
    }

    void UpdateSweepup()
    {
        // The cap grows with stars, e.g. a base of 10 and 2 stars gives 10 × 3 = 30.
        sld_Sweepup.maxValue = ConfigDataMgr.GlobalData.sweepupBase * (Singleton<GameDataMgr>.Ins.OwnStar + 1);
        // The slider clamps the count to the cap, so any count above it still reads as full and
        // meets the equality test below.
        sld_Sweepup.value = Singleton<GameDataMgr>.Ins.ServiceCustomerCount;

        // When the count reaches the cap, the meter shrinks to zero width and then hides; it comes
        // back, growing to full width, only once the count is reset to 0.
        if (sld_Sweepup.value == sld_Sweepup.maxValue && sld_Sweepup.gameObject.activeSelf)
        {
            sld_Sweepup.transform.DOScaleX(0, 0.2f).OnComplete(delegate
            {
                sld_Sweepup.gameObject.SetActive(false);
                sld_Sweepup.transform.DOKill();
            });
        }
        else if (sld_Sweepup.value == 0 && !sld_Sweepup.gameObject.activeSelf)
        {
            sld_Sweepup.gameObject.SetActive(true);
            sld_Sweepup.transform.DOScaleX(1, 0.2f);
        }

        txt_Sweepup.text = sld_Sweepup.value + "/" + sld_Sweepup.maxValue;
    }

    public void OnClickTurnTable()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormTurnTable>();
    }
    public void OnClickTask()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormTask>();
    }
    public void OnClickSweepup()
    {
        // The sweep-up form opens only when the meter is full; otherwise only a tip is shown.
        if(sld_Sweepup.value < sld_Sweepup.maxValue)
        {
            ToolsMgr.ShowTipsByKey("str_sweepupTip");
            return;
        }
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormSweepup>();
    }
    public void OnClickWorkerEvent()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormWorkerEvent>();
    }

    public void OnClickLostAndFound()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormLostAndFound>();
    }

    public void OnClickSet()
    {
        ToolsMgr.ShowTipsByKey("str_Exploiting");
    }

    public void OnClickStatistics()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormStatistics>();
    }

    public void OnClickAds()
    {
        ToolsMgr.ShowTipsByKey("str_Exploiting");
    }

    public void OnClickMap()
    {
        ToolsMgr.ShowTipsByKey("str_Exploiting");
    }

    void LeftRightOut()
    {
        // Stops when the left panel is already at or near its outer position of -690, so a second
        // call does not restart the tween.
        if (transLeft.localPosition.x <= -680)
            return;
        transLeft.DOLocalMoveX(-690, 0.2f).OnComplete(delegate() 
        {
            // The task and sweep-up buttons are hidden only after the left panel has finished
            // sliding out.
            go_BtnTask.SetActive(false);
            go_BtnSweepup.SetActive(false);
        });
        transRight.DOLocalMoveX(690, 0.2f);
    }

    void LeftRightIn()
    {
        // Stops when the left panel is already at or near its inner position of -490.
        if (transLeft.localPosition.x >= -500)
            return;
        // The buttons are shown before the panels slide in, so they are visible while moving.
        go_BtnTask.SetActive(true);
        go_BtnSweepup.SetActive(true);
        transLeft.DOLocalMoveX(-490, 0.2f);
        transRight.DOLocalMoveX(490, 0.2f);
    }
}
