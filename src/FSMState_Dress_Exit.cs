/*
 * Customer state at the exit dressing point. Entering sends the customer there. Once the customer
 * is moving and at the target, it takes the bathrobe off and, after 2 s, switches to finding the
 * bath exit; the timer ends with the customer through AddTo.
 */
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

[FSMStateAttribute(eFSMStateAttributeType.Customer)]
public class FSMState_Dress_Exit : FSMState_CustomerBase
{
    public FSMState_Dress_Exit(FSMSystem fsm) : base(fsm)
    {
        fsmStateID = eFSMStateID.Customer_Dress_Exit;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        customer.FindBathDressPt_Exit();
    }
    public override void Reason()
    {
        if (customer.IsMoving && customer.IsReachTarget(true))
        {
            customer.ChangeBathrobe(false);

            ToolsMgr.Timer(2f, () =>
            {
                fsm.ChangeState(eFSMStateID.Customer_FindBathExit);
            }).AddTo(customer);
        }
    }
}
