/*
 * Shows a worker's resignation letter with two choices. Stay plays a reward video; on success it
 * adds the configured mood value, clears the resignation flag, and optionally sends the worker to
 * the device passed in param[1]. Leave clears the same flag, removes the worker from game data and
 * the scene, and closes the panel.
 */
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class FormDimission : Form
{
    public Image         img_Icon;
    public Text          txt_LetterInfo;
    public Text          txt_StayValue;
    private int          nWorkerID;
    protected override void OnReset()
    {
        // param[0] is the worker ID. param[1] is a device that may be null; both handlers read it
        // later.
        nWorkerID = (int)param[0];
        var config = ConfigDataMgr.Ins.getWorkerConfigData(nWorkerID);
        img_Icon.sprite     = ResMgr.Ins.GetSpriteResource(config.uiName, ResouceType.Icon);
        txt_LetterInfo.text = Localization.Get(config.letterOfResignation);
        txt_StayValue.text = string.Format(Localization.Get("str_stayValue"), ConfigDataMgr.GlobalData.stayValue);
    }

    public void OnClickStay()
    {
        // Everything in this callback runs only after the reward video reports success.
        ToolsMgr.ShowRewardVideo(() =>
        {
            // If the worker's entry is null, nothing changes and the panel stays open.
            if (GameDataMgr.Ins.GetAllWorkerData()[nWorkerID] == null)
            {
                return;
            }
            // 增加心情值
            GameDataMgr.Ins.Worker_GetMood(nWorkerID, ConfigDataMgr.GlobalData.stayValue);
            GameDataMgr.Ins.bDimissioning = false;
            // 直接执行服务
            if ((BaseDevice)param[1] != null)
            {
                // Passing true with the device makes the worker go straight to serving it.
                GameMgr.Ins.CurBath.listWorkers.FirstOrDefault(w => w.ID == nWorkerID).FindDirtyBrokenDevice((BaseDevice)param[1], true);
            }
            CloseSelf();
        }, SubEventId_AD.stayWorker);
    }

    public void OnClickLeave()
    {
        // The resignation flag is cleared before the worker is removed from the data and the
        // scene.
        GameDataMgr.Ins.bDimissioning = false;
        GameDataMgr.Ins.LeaveAWorker(nWorkerID);
        GameMgr.Ins.CurBath.LeaveAWorkerFromScene(nWorkerID);
        // After the worker leaves, the triggering device, if any, is marked broken on the HUD.
        if ((BaseDevice)param[1] != null)
            HUDCanvas.SetHUDBroken((BaseDevice)param[1], ((BaseDevice)param[1]).transform);
        CloseSelf();
    }

}
