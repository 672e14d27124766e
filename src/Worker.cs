/*
 * Staff member that switches between a walking and a standing model, picks move speeds by job, and
 * is sent to dirty or broken devices. Init loads its config, sets the normal speed and starts its
 * own state machine in Worker_FindIdleOfficePt. Two message subscriptions made in Awake, both
 * filtered by config.ID, update the speed or hand a device to FindDirtyBrokenDevice.
 * deviceRepairOrCleaning holds the current job and makes bIsBusy true; RepairCleanSuccess or
 * leaving the scene clears it.
 */
using System;
using Tool.Database;
using UniRx;
using UnityEngine;

public class Worker : BaseMan
{
    public BaseDevice deviceRepairOrCleaning;
    public WorkerConfigData config;

    public GameObject goNormal;
    public GameObject goWalk;

    Animator animNormal;
    Animator animWalk;

    /// <summary>
    /// 当前是否繁忙
    /// </summary>
    public bool bIsBusy => deviceRepairOrCleaning != null;

    public override void Awake()
    {
        base.Awake();

        // Each model has its own Animator, and the move and idle overrides swap the matching one
        // into animator.
        animNormal = goNormal.GetComponent<Animator>();
        animWalk = goWalk.GetComponent<Animator>();

        Singleton<MsgMgr>.Ins.Subscribe<int>(GameMsg.Worker_SpeedChanged, (int a) =>
        {
            // Ignores messages for other worker IDs. With a job, a broken device gives the Repair
            // speed and a dirty one the Clean speed; when both hold, Clean wins because it is set
            // last. When neither holds, the speed stays as it was, and without a job the Normal
            // speed applies.
            if (a != config.ID) return;
            if (deviceRepairOrCleaning != null)
            {
                if (deviceRepairOrCleaning.IsBroken)
                {
                    MoveSpeed = Singleton<GameDataMgr>.Ins.GetWorkerMoveSpeed(config.ID, eWorkerMoveType.Repair);
                }

                if (deviceRepairOrCleaning.IsDirty)
                {
                    MoveSpeed = Singleton<GameDataMgr>.Ins.GetWorkerMoveSpeed(config.ID, eWorkerMoveType.Clean);
                }
            }
            else
            {
                MoveSpeed = Singleton<GameDataMgr>.Ins.GetWorkerMoveSpeed(config.ID, eWorkerMoveType.Normal);
            }
        }).AddTo(this);

        //找到一个脏恐机器
        Singleton<MsgMgr>.Ins.Subscribe<(BaseDevice, int)>(GameMsg.Worker_FindDirtyBrokenDevice, (a) =>
        {
            // Only a message carrying this worker's config ID hands it the device.
            if (a.Item2 != config.ID) return;
            FindDirtyBrokenDevice(a.Item1);
        }).AddTo(this);
    }

    public override void Init(Bath bath, int nConfigID)
    {
        base.Init(bath, nConfigID);

        config = Singleton<ConfigDataMgr>.Ins.getWorkerConfigData(nConfigID);
        MoveSpeed = Singleton<GameDataMgr>.Ins.GetWorkerMoveSpeed(config.ID, eWorkerMoveType.Normal);

        fsmSys = new FSMSystem_Worker(this);
        // Each Init replaces the state machine and starts it in the office idle-point search.
        fsmSys.ChangeState(eFSMStateID.Worker_FindIdleOfficePt);
    }

    public override void OnLeaveScene()
    {
        base.OnLeaveScene();

        // Dropping the job here makes bIsBusy false.
        deviceRepairOrCleaning = null;
    }

    public override void MoveToTarget(Vector3 vecTarget, bool bChangeAnim = true)
    {
        goNormal.SetActive(false);
        goWalk.SetActive(true);
        animator = animWalk;
        // The bChangeAnim argument is ignored, and the base call always gets true.
        base.MoveToTarget(vecTarget, true);
    }
    public override void SetIdle()
    {
        goNormal.SetActive(true);
        goWalk.SetActive(false);
        animator = animNormal;
        base.SetIdle();
    }
    public override void SetServicePos()
    {
        goNormal.SetActive(true);
        goWalk.SetActive(false);
        animator = animNormal;
        base.SetServicePos();
    }

    public void RepairCleanSuccess()
    {
        // Clears the device with the Dirty type whatever the job was. It then publishes this
        // worker's ID with bIsBusy, which is false by now.
        deviceRepairOrCleaning.SetBrokenOrDirty(false, eDeviceBrokenType.Dirty);
        deviceRepairOrCleaning = null;

        Singleton<MsgMgr>.Ins.Publish<(int, bool)>(GameMsg.Update_WorkerStatus, (config.ID, bIsBusy));
    }

    //找到一个脏恐机器
    public void FindDirtyBrokenDevice(BaseDevice device, bool bStay = false)
    {
        // Mood and dialog apply only when not staying and the worker's nature is Cleaner or ServiceMan.
        // A dirty device counts as Cleaner, anything else as ServiceMan.
        if (!bStay)
        {
            if (config.natureType == (int)eWorkerNatureType.Cleaner || config.natureType == (int)eWorkerNatureType.ServiceMan)
            {
                var isSuccess = Singleton<GameDataMgr>.Ins.SetWorkerMood(this, device.IsDirty ? eWorkerNatureType.Cleaner : eWorkerNatureType.ServiceMan, device);
                HUDCanvas.SetHUDDialog(Singleton<GameDataMgr>.Ins.GetWorkerDialog(config.ID, isSuccess ? eDialogStateType.worker_Happy : eDialogStateType.worker_Angry), transform);
            }
        }

        // While bDimissioning is set this worker is not dispatched, though the mood and dialog
        // above still apply. Otherwise he must leave his room through LeaveAMan before the state
        // changes with the device.
        if (!Singleton<GameDataMgr>.Ins.bDimissioning)
        {
            if (device != null && ownRoom)
            {
                if (ownRoom.LeaveAMan(this))
                {
                    fsmSys.ChangeState(eFSMStateID.Worker_FindBrokenDirtyDevice, device);
                }
            }
        }
    }
}
