/*
 * Customer state at the entry dressing point. Entering sends the customer there. Once the customer
 * is moving and at the target, it puts the bathrobe on and, after 1.5 s, switches to finding the
 * Wash queue; the timer ends with the customer through AddTo.
 */
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

[FSMStateAttribute(eFSMStateAttributeType.Customer)]
public class FSMState_Dress_Enter : FSMState_CustomerBase
{
    public FSMState_Dress_Enter(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_Dress_Enter;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        customer.FindBathDressPt_Enter();
    }
    public override void Reason()
    {
        if (customer.IsMoving && customer.IsReachTarget(true))
        {
            customer.ChangeBathrobe(true);

            ToolsMgr.Timer(1.5f, () =>
            {
                fsm.ChangeState(eFSMStateID.Customer_FindAreaQueue, eAreaType.Wash);
            }).AddTo(customer);
        }
    }
}
