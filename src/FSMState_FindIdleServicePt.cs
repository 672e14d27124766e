/*
 * Customer state that asks for an idle service point in the customer's current area and falls back
 * to Patrol when none is given. It switches to InService once the customer reaches the point.
 */
using UnityEngine;

[FSMStateAttribute(eFSMStateAttributeType.Customer)]
public class FSMState_FindIdleServicePt : FSMState_CustomerBase
{
    public FSMState_FindIdleServicePt(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_FindIdleServicePt;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        if (!customer.EnterAreaIdlePt(customer.CurOwnAreaType))
        {
            fsm.ChangeState(eFSMStateID.Customer_Patrol);
        }
    }
    public override void Reason()
    {
        if (customer.IsReachTarget(true))
        {
            fsm.ChangeState(eFSMStateID.Customer_InService);
        }
    }
}
