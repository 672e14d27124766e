/*
 * Customer state that walks to the bath exit on entry and, on reaching it, calls LeaveBath before
 * switching to LeaveScene.
 */
using UnityEngine;

[FSMStateAttribute(eFSMStateAttributeType.Customer)]
public class FSMState_FindBathExit : FSMState_CustomerBase
{
    public FSMState_FindBathExit(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_FindBathExit;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        customer.FindBathExit();
    }
    public override void Reason()
    {
        //如果到达出口则离开
        if (customer.IsReachTarget(true))
        {
            customer.LeaveBath();
            fsm.ChangeState(eFSMStateID.Customer_LeaveScene);
        }
    }
}
