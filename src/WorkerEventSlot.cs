/*
 * A scroll cell in the worker dispatch list. UpdateContent shows an add button for an empty slot.
 * For a worker, it shows name, icon, level, nature, mood, a property grid and, when the worker is
 * busy, a task icon. Awake subscribes to worker status messages for the component's lifetime, and
 * UpdateInfo redraws only the cell whose worker ID matches. While the worker repairs or cleans,
 * Update refreshes the countdown each frame until the stored finish time passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FancyScrollView;
using UniRx;
using Tool.Database;

public class WorkerEventSlot : UISlotFancy
{
    public UIItemGrid grid;

    public GameObject go_WorkerInfo;
    public Image      img_Icon;
    public Text       txt_Name;
    public Text       txt_Lvl;
    public Slider     sld_Mood;
    public Image      img_NatureIcon;
    public GameObject go_Busying;
    public Text       txt_CountDown;
    public Image      img_SkillIcon;
    public GameObject go_txtMove;

    public GameObject go_Add;

    WorkerEventSlotData data;

    /// <summary>
    /// Finish time of the current repair or clean. It is set only when one is shown, and Update
    /// writes the countdown only while it is in the future.
    /// </summary>
    private DateTime dtTime;
    private void Awake() {
        Singleton<MsgMgr>.Ins.Subscribe<ValueTuple<int, bool>>(GameMsg.Update_WorkerStatus, tuple => {
            UpdateInfo(tuple.Item1, tuple.Item2);
        }).AddTo(this);
    }

    private void Update() {
        if(dtTime > TimeHandler.Now)
            txt_CountDown.text = ToolsMgr.GetDeltaTimeStrFromNow(dtTime);
    }
    public override void UpdateContent(UIItemDataFancy itemData)
    {
        data = itemData as WorkerEventSlotData;

        if(data != null)
        {
            go_WorkerInfo.SetActive(data.workerData != null);
            go_Busying.SetActive(false);

            go_Add.SetActive(data.workerData == null);

            if(data.workerData != null)
            {
                go_Add.SetActive(false);

                bool bBusy = GameMgr.Ins.CurBath.IsWorkerBusy(data.workerConfig.ID);
                Worker worker = GameMgr.Ins.CurBath.GetWorkerByID(data.workerConfig.ID);
                // Moving means busy and in the repair-or-clean state. When moving, the countdown
                // replaces the move label.
                bool bMove = bBusy 
                    && worker.CurFsmState == eFSMStateID.Worker_RepairClean;

                go_Busying.SetActive(bBusy);
                go_txtMove.SetActive(!bMove);
                txt_CountDown.gameObject.SetActive(bMove);

                txt_Name.text = Localization.Get(data.workerConfig.name);
                img_Icon.sprite = ResMgr.Ins.GetSpriteResource(data.workerConfig.uiName, ResouceType.Icon);
                
                List<ValueTuple<WorkerPropertyConfigData, int>> prop 
                    = GameDataMgr.Ins.GetWorkerProperty(data.workerConfig.ID, data.workerData.nLvl);

                txt_Lvl.text = string.Format(ConstHandler.FmtLevel, data.workerData.nLvl);

                img_NatureIcon.sprite = ResMgr.Ins.GetSpriteResource(
                        "icon_characterNature" + data.workerConfig.natureType, 
                        ResouceType.Icon);

                // Each property becomes one skill row in the grid.
                List<UIItemData> items = new List<UIItemData>();
                foreach (var item in prop)
                {
                    var skillData = new WorkerEventSkillSlotData();
                    skillData.configData = item.Item1;
                    skillData.nPropLvl = item.Item2;
                    items.Add(skillData);
                }
                
                grid.DataProvider = items;

                sld_Mood.maxValue = 100f;
                sld_Mood.value = data.workerData.nMood;
                
                if(bMove)
                {
                    float fTime = GameDataMgr.Ins.GetWorkerRepairCleanSpeed(
                        worker.ID, 
                        worker.deviceRepairOrCleaning.IsDirty ? eWorkerMoveType.Clean : eWorkerMoveType.Repair
                        );
                    // One extra second is added to the speed-derived duration, so a 10-second job
                    // counts down from 11 seconds.
                    dtTime = TimeHandler.Now.AddSeconds(fTime + 1);
                }

                if(!bBusy) return;

                // A missing worker or device, or a dirty device, picks the clean icon. Any other
                // busy case picks repair.
                bool bDirty = worker == null || worker.deviceRepairOrCleaning == null 
                            || worker.deviceRepairOrCleaning.IsDirty;
                img_SkillIcon.sprite = ResMgr.Ins.GetSpriteResource(
                    bDirty ? "icon_office_clean" : "icon_office_repair", 
                    ResouceType.Icon
                );
            }
        }
    }

    public void OnClickDispatchWorker()
    {
        Context.OnCellClicked_Data?.Invoke(data);
    }

    /// <summary>
    /// Opens the job-finding form and closes the dispatch form.
    /// </summary>
    public void OnClickAdd()
    {
        FormMgr.Ins.pushPopForm<FormWorkerFindJob>(false, 0);
        FormMgr.Ins.PopForm(typeof(FormWorkerEvent));
    }

    /// <summary>
    /// Ignores updates for other workers. The busy flag is not used, since UpdateContent reads the
    /// busy state again itself.
    /// </summary>
    private void UpdateInfo(int id, bool bBusy)
    {
        if(data == null) return;

        if(data.workerConfig == null) return;

        if(data.workerConfig.ID != id) return;

        UpdateContent(data);
    }
}
