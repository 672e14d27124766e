/*
 * Presents a newly gained worker. OnReset reads WorkerData and WorkerFindJobSlot from params 0 and
 * 1, looks up the worker's config, and fills the portrait, name, nature icon, a random interview
 * line and a grid of properties for the worker's level. Closing notifies the slot, publishes
 * Update_FormOwnWorker, reopens the form recorded in GameMgr.returnForm and closes itself.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine.UI;

public class FormGetWorker : Form
{
    public Image img_Icon;
    public Text txt_Talk, txt_Name;

    //特性
    public Image img_NatureIcon;
    public Text txt_Dialog;
    public UIItemGrid grid;

    private WorkerData workerData;
    private WorkerConfigData workerConfigData;
    private WorkerFindJobSlot workerFindJobSlot;

    protected override void OnReset()
    {
        workerData = (WorkerData)param[0];
        workerFindJobSlot = (WorkerFindJobSlot)param[1];
        // A null worker leaves the UI as it was. The slot is still stored first, so OnCloseBtn can
        // use it.
        if (null == workerData)
        {
            return;
        }

        workerConfigData = Singleton<ConfigDataMgr>.Ins.getWorkerConfigData(workerData.nID);
        img_Icon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(workerConfigData.uiName, ResouceType.Icon);
        txt_Name.text = Localization.Get(workerConfigData.name);

        img_NatureIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource("icon_characterNature" + workerConfigData.natureType, ResouceType.Icon);
        // Picks a random dialog id from the interview list on each reset.
        txt_Dialog.text = Localization.Get(Singleton<ConfigDataMgr>.Ins.getDialogConfigData(workerConfigData.dialogIDs_interview.GetRandomChild()).dialog);

        // Each pair holds a property config and its level, and each is wrapped as grid item data
        // in the same order.
        List<(WorkerPropertyConfigData, int)> listProp = Singleton<GameDataMgr>.Ins.GetWorkerProperty(workerData.nID, workerData.nLvl);
        List<UIItemData> listPropData = new List<UIItemData>();
        foreach ((WorkerPropertyConfigData, int) prop in listProp)
        {
            WorkerPropertyItemData workerPropertyItemData = new WorkerPropertyItemData();
            workerPropertyItemData.configData = prop.Item1;
            workerPropertyItemData.nPropLvl = prop.Item2;
            listPropData.Add(workerPropertyItemData);
        }

        grid.DataProvider = listPropData;
    }

    public void OnCloseBtn()
    {
        workerFindJobSlot.AfterGetWorker();
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Update_FormOwnWorker);

        // Only FormOwnWorker and FormWorkerEvent are reopened; any other returnForm value opens
        // nothing.
        if (UnitySingleton<GameMgr>.Ins.returnForm == eFormReturn.FormOwnWorker)
        {
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormOwnWorker>();
        }
        else if (UnitySingleton<GameMgr>.Ins.returnForm == eFormReturn.FormWorkerEvent)
        {
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormWorkerEvent>();
        }

        CloseSelf();
    }
}
