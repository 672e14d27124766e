/*
 * Icon over a broken or dirty device. Clicking it lets the player pick a worker and dispatches
 * that worker to the device.
 */
using System.Linq;
using UnityEngine;

// UI跟踪头顶的
public class HUDBroken : BaseHUDItem
{
    public GameObject goRepair;
    public GameObject goClean;

    private BaseDevice device;

    public void Init(BaseDevice device)
    {
        this.device = device;

        // A device that is not broken shows the clean icon instead.
        bool bIsRepair = device.IsBroken;
        goRepair.SetActive(bIsRepair);
        goClean.SetActive(!bIsRepair);
    }
    public void OnClick()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormWorkerEvent>(new System.Action<WorkerData>((workerData) =>
        {
            // If no worker in the current bath has the chosen ID, nothing is sent and the icon
            // stays.
            var worker = UnitySingleton<GameMgr>.Ins.CurBath.listWorkers.FirstOrDefault(w => w.ID == workerData.nID);
            if (worker != null)
            {
                HUDCanvas.Recycle(this);
                Singleton<MsgMgr>.Ins.Publish<(BaseDevice, int)>(GameMsg.Worker_FindDirtyBrokenDevice, (device, worker.ID));
            }
        }));
    }
}
