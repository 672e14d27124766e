/*
 * Base for customer states: the constructor takes the customer from the machine when it is an
 * FSMSystem_Customrer, otherwise customer stays null, and the hooks add nothing to FSMState.
 */
using UnityEngine;

/// <summary>
/// 顾客行为基类
/// </summary>
public class FSMState_CustomerBase : FSMState
{
    protected Customer customer;

    public FSMState_CustomerBase(FSMSystem fsm) : base(fsm)
    {
        customer = (fsm as FSMSystem_Customrer)?.customer;
    }

    public override void DoBeforeEntering(params object[] objs)
    {
        base.DoBeforeEntering();
    }
    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }
    public override void OnUpdate()
    {
    }

    public override void Reason()
    {
    }
}
