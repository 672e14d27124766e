/*
 * Lists the player's workers in a fixed grid of three entries, leaving an empty entry for each
 * slot without a worker, e.g. two workers leave the third entry empty. While open,
 * GameMgr.returnForm points back to this form; closing clears it.
 */
using FancyScrollView;
using System.Collections.Generic;
using Tool.Database;
using UniRx;

public class FormOwnWorker : Form
{
    public UIGridFancy grid;
    void Awake()
    {
        // An Update_FormOwnWorker message calls Dirty(true) on this form.
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Update_FormOwnWorker, () => { Dirty(true); });
    }

    protected override void OnReset()
    {
        List<UIItemDataFancy> listGridData = new();

        for (int i = 0; i < 3; i++)
        {
            var allWorker = Singleton<GameDataMgr>.Ins.GetAllWorkerData();
            OwnWorkerSlotData slotData = new();
            // Index i has a worker only while i is below the worker count.
            if(i <= allWorker.Count - 1) 
            {
                var work = allWorker.GetAtIndex(i).Value;
                var workerConfig = ConfigDataMgr.Ins.getWorkerConfigData(work.nID);
                slotData.workerData = work;
                slotData.workerConfig = workerConfig;
            }
            listGridData.Add(slotData);
        }

        grid.UpdateData(listGridData);

        UnitySingleton<GameMgr>.Ins.returnForm = eFormReturn.FormOwnWorker;
    }

    protected override void OnClose()
    {
        UnitySingleton<GameMgr>.Ins.returnForm = eFormReturn.Null;
    }
}
