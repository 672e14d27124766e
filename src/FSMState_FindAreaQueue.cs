/*
 * Customer state that walks toward an area's queue, with the area passed as the first argument and
 * stored in targetAreaType. On arrival it switches to EnterAreaQueue with that same area.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

/// <summary>
/// 找到区域排队
/// </summary>
[FSMStateAttribute(eFSMStateAttributeType.Customer)]
public class FSMState_FindAreaQueue : FSMState_CustomerBase
{
    public FSMState_FindAreaQueue(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_FindAreaQueue;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        customer.targetAreaType = (eAreaType)objs[0];
        customer.MoveToAreaQueue(customer.targetAreaType, true);
        if (customer.targetAreaType != eAreaType.Hall)
        {
            // Outside the Hall, a timer fires after a whole 5 to 9 seconds, since the int
            // Random.Range excludes 10. It then gives a 40% chance of a moving dialog, shown only
            // if the customer is still in this state.
            ToolsMgr.Timer(Random.Range(5, 10), () =>
            {
                if (Random.value < 0.4f && fsm.CurrentFsmStateID == eFSMStateID.Customer_FindAreaQueue)
                {
                    HUDCanvas.SetHUDDialog(Singleton<GameDataMgr>.Ins.GetCustomerDialog(customer.ID, eDialogStateType.customer_moving), customer.transform);
                }
            }).AddTo(customer);
        }
    }

    public override void OnUpdate()
    {
    }
    public override void Reason()
    {
        //如果到达目标则进入队列
        if (customer.IsReachTarget(true))
        {
            fsm.ChangeState(eFSMStateID.Customer_EnterAreaQueue, customer.targetAreaType);
        }
    }
}
