/*
 * Customer behaviour states for the customer state machine, which calls DoBeforeEntering on each
 * change and then OnUpdate followed by Reason every frame. A customer waits in a queue and may
 * give up, leaving the scene if the queue is in the Hall or looking for another area otherwise.
 * When served, a progress bar pays income on completion; the customer then patrols before heading
 * to its next area or the dress exit. States reach the customer through the base class's customer
 * field and hand off with fsm.ChangeState. Delayed actions use timers tied to the customer's
 * lifetime with AddTo.
 */
using DG.Tweening;
using System;
using Tool.Database;
using UnityEngine;
using UniRx;

#region Customer
// 客户空闲
[FSMState(eFSMStateAttributeType.Customer)]
public class FSMState_Idle : FSMState_CustomerBase
{
    public FSMState_Idle(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_Idle;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        customer.SetIdle();
    }
}

// 在队列中排队
[FSMState(eFSMStateAttributeType.Customer)]
public class FSMState_InQueue : FSMState_CustomerBase
{
    /// <summary>
    /// 每隔几秒判断是否去改换排其他队
    /// </summary>
    public float TimerInQueue { get; private set; }

    public FSMState_InQueue(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_InQueue;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        customer.SetIdle();
        // Faces the direction the queue gives for this customer's current slot index.
        this.customer.transform.rotation = customer.OwnQueue.GetRotationByIndex(customer.OwnQueue.IndexOfMan(customer));

        TimerInQueue = 0;

        // The delay is a whole number from 20 to 29, because integer Random.Range excludes 30. The
        // callback rechecks the state, since the customer may have left the queue by the time it
        // fires.
        ToolsMgr.Timer(UnityEngine.Random.Range(20, 30), () =>
        {
            if (this.fsm.CurrentFsmStateID == eFSMStateID.Customer_InQueue && UnityEngine.Random.value < 0.4f)
                HUDCanvas.SetHUDDialog(Singleton<GameDataMgr>.Ins.GetCustomerDialog(customer.ID, eDialogStateType.customer_inqueue), customer.transform);
        }).AddTo(customer);
    }

    /// <summary>
    /// Re-faces the customer's slot whenever a move ends while it is queued, using the slot index
    /// at that moment.
    /// </summary>
    public override void OnUpdate()
    {
        // 到达排队目标位置 改变朝向
        if(customer.IsMoving && customer.IsReachTarget()) this.customer.transform.rotation = customer.OwnQueue.GetRotationByIndex(customer.OwnQueue.IndexOfMan(customer));

    }

    public override void Reason()
    {
        // Accumulates seconds spent queued. Every 15 seconds a 60% roll decides whether to give
        // up, so on average a customer leaves after about 25 seconds (15 / 0.6).
        TimerInQueue = TimerInQueue + Time.deltaTime;
        if (TimerInQueue > 15)
        {
            TimerInQueue = 0;
            if (UnityEngine.Random.value < 0.6f)
            {
                // Read before DequeueOwnQueue so the choice below uses the queue the customer was
                // just in.
                eAreaType lineAreaType = customer.OwnQueue.areaType;
                customer.DequeueOwnQueue();
                // Giving up a Hall queue sends the customer out of the scene. Any other queue
                // sends it to find a next area, based on the area type it abandoned.
                if(lineAreaType == eAreaType.Hall)
                    fsm.ChangeState(eFSMStateID.Customer_LeaveScene);
                else
                    customer.FindNextTargetArea(lineAreaType);
            }
        }


    }
}

// 接受服务
[FSMState(eFSMStateAttributeType.Customer)]
public class FSMState_InService : FSMState_CustomerBase
{
    public FSMState_InService(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_InService;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        customer.SetServicePos();

        // Records this area type as one the customer has already been served in.
        customer.hashServicedArea.Add(customer.ownArea.areaType);

        // Service duration comes from config for this area and room. It sets both the progress bar
        // length and the range of the mid-service dialog delay.
        var serviceTime = Singleton<GameDataMgr>.Ins.ServiceTime(customer.ownArea.ID, customer.ownRoom.ID);

        // Marks the room's technician as serving; the progress completion below releases it with
        // false.
        customer.ownRoom.TechnicianService(true);

        //当服务中途随机生成Hud度女
        ToolsMgr.Timer(UnityEngine.Random.Range(0, serviceTime), () =>
        {
            //有概率生成度女
            if (UnityEngine.Random.value < 0.5f)
            {
                // Wash is the fallback dialog for area types the switch does not list, such as
                // Hall.
                var dialog = eDialogStateType.customer_wash;
                switch (customer.ownArea.areaType)
                {
                    case eAreaType.Wash: dialog = eDialogStateType.customer_wash; break;
                    case eAreaType.SPA: dialog = eDialogStateType.customer_spa; break;
                    case eAreaType.Game: dialog = eDialogStateType.customer_game; break;
                    case eAreaType.Dining: dialog = eDialogStateType.customer_dining; break;
                }

                HUDCanvas.SetHUDDialog(Singleton<GameDataMgr>.Ins.GetCustomerDialog(customer.ID, dialog), customer.transform);
            }

        }).AddTo(customer);

        //创建进度条
        HUDCanvas.SetHUDProgress(customer.transform, serviceTime, () =>
        {
            customer.ownRoom.TechnicianService(false);

            double getGold = 0;
            int nDeviceID = 0;
            // 计算服务完成奖励
            if (customer.ownArea.areaType == eAreaType.Game || customer.ownArea.areaType == eAreaType.Dining)
            {
                // Only Game and Dining pass a device to the income lookup; other areas, or a
                // customer without a device, use 0.
                nDeviceID = customer.ownDevice != null ? customer.ownDevice.ID : 0;
            }

            //有概率生成服务完成度女
            if ((UnityEngine.Random.value < 0.4f) && (customer.ownArea.areaType == eAreaType.Wash || customer.ownArea.areaType == eAreaType.SPA))
                HUDCanvas.SetHUDDialog(Singleton<GameDataMgr>.Ins.GetCustomerDialog(customer.ID, eDialogStateType.customer_serviceend), customer.transform);

            // Income per person is looked up by area ID, room ID and device ID, then paid through
            // the customer.
            getGold = Singleton<GameDataMgr>.Ins.RoomIncomeEachPerson(customer.ownArea.ID, customer.ownRoom.ID, nDeviceID);

            customer.PayGold(getGold);

            // The customer leaves the area before switching to Patrol. Patrol's entry sees
            // InService as the previous state and so wanders in PreOwnAreaType.
            customer.LeaveArea();

            fsm.ChangeState(eFSMStateID.Customer_Patrol);
        });
    }
}

// 离开场景
[FSMState(eFSMStateAttributeType.Customer)]
public class FSMState_LeaveScene : FSMState_CustomerBase
{
    public FSMState_LeaveScene(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_LeaveScene;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        // Picks the exit point once on entry; Reason then checks arrival every frame.
        customer.FindSceneLeavePt();
    }
    public override void Reason()
    {
        // On arrival, the bath removes the customer from the scene.
        if (customer.IsReachTarget())
            customer.ownBath.LeaveCustomerFromScene(customer);
    }
}

// 巡逻
[FSMState(eFSMStateAttributeType.Customer)]
public class FSMState_Patrol : FSMState_CustomerBase
{
    /// <summary>
    /// Handle of the pending 3-second wander step, disposed when the customer leaves patrol.
    /// </summary>
    private IDisposable dispPatrolTimer;

    public FSMState_Patrol(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_Patrol;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        // After a service, the customer wanders in the area it just left (PreOwnAreaType); coming
        // from any other state, Office is passed instead.
        customer.MoveRandomPtInBath(fsm.PreFsmStateID == eFSMStateID.Customer_InService ? customer.PreOwnAreaType : eAreaType.Office);
        if (fsm.PreFsmStateID == eFSMStateID.Customer_InService)
        {
            // Only a patrol that follows a service schedules a next step. Wash, SPA, Game and Hall
            // send the customer to find its next area after the configured patrol time, and Dining
            // switches to the dress exit after 6. Other area types just keep wandering.
            switch (customer.PreOwnAreaType)
            {
                case eAreaType.Wash:
                case eAreaType.SPA:
                case eAreaType.Game:
                case eAreaType.Hall:
                    ToolsMgr.Timer(Tool.Database.ConfigDataMgr.GlobalData.customerPatrolTime, () =>
                    {
                        customer.FindNextTargetArea(customer.PreOwnAreaType);
                    }).AddTo(customer);
                    break;
                case eAreaType.Dining:
                    ToolsMgr.Timer(6f, () =>
                    {
                        fsm.ChangeState(eFSMStateID.Customer_Dress_Exit);
                    }).AddTo(customer);
                    break;
            }
        }
    }

    public override void DoBeforeLeaving()
    {
        dispPatrolTimer?.Dispose();
        dispPatrolTimer = null;
    }

    public override void OnUpdate()
    {
        // On arrival the customer idles, then 3 later moves to another random point with Dining
        // passed. This repeats each time a move finishes.
        if (customer.IsMoving && customer.IsReachTarget())
        {
            customer.SetIdle();

            dispPatrolTimer = ToolsMgr.Timer(3f, () =>
            {
                customer.MoveRandomPtInBath(eAreaType.Dining);
            }).AddTo(customer);
        }
    }

    public override void Reason()
    {
    }
}
#endregion
