/*
 * Customer state that joins the queue of the area given as the first argument, which must be an
 * eAreaType. It counts visits per area in dicAreaQueueCheckTimes, starting at 1, and switches to
 * InQueue once the customer reaches the queue slot.
 */
using UnityEngine;

[FSMStateAttribute(eFSMStateAttributeType.Customer)]
public class FSMState_EnterAreaQueue : FSMState_CustomerBase
{
    public FSMState_EnterAreaQueue(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_EnterAreaQueue;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        var area = (eAreaType)objs[0];
        //记录访问过这个队列的次数
        if (customer.dicAreaQueueCheckTimes.ContainsKey((int)area))
        {
            customer.dicAreaQueueCheckTimes[(int)area]++;
        }
        else
        {
            customer.dicAreaQueueCheckTimes[(int)area] = 1;
        }

        // When the queue refuses the customer, a Hall queue sends him straight to LeaveScene, and
        // any other area makes him pick another target area.
        if (!customer.EnterAreaQueue(area))
        {
            //如果是出口那也瞬移离开
            if (area == eAreaType.Hall)
            {
                fsm.ChangeState(eFSMStateID.Customer_LeaveScene);
                return;
            }
            customer.FindNextTargetArea(area);
        }
    }
    public override void Reason()
    {
        if (customer.IsReachTarget(true))
        {
            fsm.ChangeState(eFSMStateID.Customer_InQueue);
        }
    }
}
