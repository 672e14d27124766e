/*
 * Worker behaviour states for the worker state machine, which calls DoBeforeEntering on each
 * change and then OnUpdate followed by Reason every frame. A worker sent to a dirty or broken
 * device walks to its repair spot, runs a repair or clean progress bar, then looks for an idle
 * office seat and idles there. If no seat is free, it patrols the bath instead. The states share
 * the device through worker.deviceRepairOrCleaning, and the waiting icon through the device's
 * hudWait.
 */
using System;
using UnityEngine;
using UniRx;

#region 服务员

public class FSMState_WorkerBase : FSMState
{
    protected Worker worker = null;

    public FSMState_WorkerBase(FSMSystem fsm) : base(fsm)
    {
        // The as-cast leaves worker null when the system is not an FSMSystem_Worker; every state
        // below dereferences it.
        this.worker = (fsm as FSMSystem_Worker)?.worker;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        base.DoBeforeEntering();
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }

    public override void OnUpdate() { }

    public override void Reason() { }
}

// 找到需要修理或者清洁的设备
[FSMState(eFSMStateAttributeType.Worker)]
public class FSMState_Worker_FindBrokenDevice : FSMState_WorkerBase
{
    public FSMState_Worker_FindBrokenDevice(FSMSystem fsm) : base(fsm)
    {
        this.fsmStateID = eFSMStateID.Worker_FindBrokenDirtyDevice;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        // Expects the target device as objs[0]; a missing argument or one that is not a BaseDevice
        // throws here.
        BaseDevice target = (BaseDevice)objs[0];
        // Stored on the worker so RepairClean can reach the device, and the waiting icon kept on
        // it, once the worker arrives.
        this.worker.deviceRepairOrCleaning = target;
        target.hudWait = HUDCanvas.SetHUDWait(target.transform);

        worker.MoveToTarget(target.RepairPos);

        //消息中心，更新技师状态
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Update_WorkerStatus, (worker.config.ID, worker.bIsBusy));
    }

    public override void Reason()
    {
        if (worker.IsReachTarget())
        {
            // Switches first, so RepairClean's entry has already run when the status below is
            // published.
            fsm.ChangeState(eFSMStateID.Worker_RepairClean);
            //消息中心  更新技师状态
            Singleton<MsgMgr>.Ins.Publish(GameMsg.Update_WorkerStatus, (worker.config.ID, worker.bIsBusy));
            // Integer Random.Range gives a delay of 1 to 3 before WorkingMood is applied to the
            // worker.
            UnitySingleton<TimerMgr>.Ins.CreateUnityTimer(UnityEngine.Random.Range(1, 4), new Callback(() => { Singleton<GameDataMgr>.Ins.WorkingMood(worker); }));
        }
    }
}

// 找到行政办闲置的办公位置
[FSMState(eFSMStateAttributeType.Worker)]
public class FSMState_Worker_FindIdleOfficePt : FSMState_WorkerBase
{
    public FSMState_Worker_FindIdleOfficePt(FSMSystem fsm) : base(fsm)
    {
        this.fsmStateID = eFSMStateID.Worker_FindIdleOfficePt;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        // With no idle office point free, the worker patrols instead. That change runs inside this
        // entry, so Patrol becomes current before this state's Reason ever runs.
        if (!worker.EnterAreaIdlePt(eAreaType.Office))
            fsm.ChangeState(eFSMStateID.Worker_Patrol);
    }

    public override void OnUpdate()
    {
    }

    public override void Reason()
    {
        if (worker.IsReachTarget())
        {
            fsm.ChangeState(eFSMStateID.Worker_IdleInOffice);
        }
    }
}

// 在行政办公位置闲置
[FSMState(eFSMStateAttributeType.Worker)]
public class FSMState_Worker_IdleInOffice : FSMState_WorkerBase
{
    /// <summary>
    /// 闲置计时
    /// </summary>
    public float TimerInIdle { get; private set; }

    public FSMState_Worker_IdleInOffice(FSMSystem fsm) : base(fsm)
    {
        this.fsmStateID = eFSMStateID.Worker_IdleInOffice;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        // Puts the worker in its service pose at the reached point and restarts the idle clock.
        worker.SetServicePos();
        TimerInIdle = 0;
    }

    public override void OnUpdate()
    {
        // Every 20 seconds of idling gives a 50% chance of a speech bubble, so on average a line
        // appears about every 40 seconds.
        TimerInIdle = TimerInIdle + Time.deltaTime;
        if (TimerInIdle > 20)
        {
            TimerInIdle = 0;
            if (fsm.CurrentFsmStateID == eFSMStateID.Worker_IdleInOffice && UnityEngine.Random.value < 0.5f)
                HUDCanvas.SetHUDDialog(Singleton<GameDataMgr>.Ins.GetWorkerDialog(worker.config.ID, eDialogStateType.worker_idleInOffice), worker.transform);
        }
    }
}

// 巡逻漫游浴池
[FSMState(eFSMStateAttributeType.Worker)]
public class FSMState_Worker_Patrol : FSMState_WorkerBase
{
    /// <summary>
    /// Pending wander step that is scheduled after each arrival.
    /// </summary>
    private IDisposable dispPatrolTimer;

    public FSMState_Worker_Patrol(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Worker_Patrol;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        // The first wander passes Office; later wanders pass Dining.
        worker.MoveRandomPtInBath(eAreaType.Office);
    }

    public override void DoBeforeLeaving()
    {
        // Cancel the pending wander step so it cannot move the worker after patrol ends.
        dispPatrolTimer?.Dispose();
        dispPatrolTimer = null;
    }

    public override void OnUpdate()
    {
    }

    public override void Reason()
    {
        // Checked in Reason; each finished move idles the worker and schedules the next random
        // point 3 later.
        if (worker.IsMoving && worker.IsReachTarget())
        {
            worker.SetIdle();

            dispPatrolTimer = ToolsMgr.Timer(3f, () =>
            {
                worker.MoveRandomPtInBath(eAreaType.Dining);
            }).AddTo(worker);
        }
    }
}

// 正在修理或者清洁（有时候会因为离开位置和其他状态切换导致打断，此时需要指定设备重新修理或者清洁）
[FSMState(eFSMStateAttributeType.Worker)]
public class FSMState_Worker_RepairClean : FSMState_WorkerBase
{
    public FSMState_Worker_RepairClean(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Worker_RepairClean;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        // IsDirty chooses both the animation and the speed type passed below.
        worker.PlayAnim(worker.deviceRepairOrCleaning.IsDirty ? ConstHandler.Anim_Clean : ConstHandler.Anim_Repair, 0.2f);

        // The waiting icon created when the worker was dispatched is removed and cleared from the
        // device as work begins.
        HUDCanvas.Recycle(worker.deviceRepairOrCleaning.hudWait);
        worker.deviceRepairOrCleaning.hudWait = null;
        //服务时间
        float fTime = Singleton<GameDataMgr>.Ins.GetWorkerRepairCleanSpeed(worker.ID, worker.deviceRepairOrCleaning.IsDirty ? eWorkerMoveType.Clean : eWorkerMoveType.Repair);

        // On completion the worker reports success and goes to look for an idle office seat;
        // HUDCanvas recycles the bar after this callback.
        HUDCanvas.SetHUDProgress(worker.transform, fTime, () =>
        {
            worker.RepairCleanSuccess();

            fsm.ChangeState(eFSMStateID.Worker_FindIdleOfficePt);
        });
    }
}
#endregion
