/*
 * Base for the states of a finite-state machine, each tied at construction to the FSMSystem passed
 * in, plus a class-only attribute that tags a state class with an eFSMStateAttributeType.
 * Subclasses set fsmStateID, fill map with int keys to target state IDs, and implement OnUpdate
 * and Reason.
 */
using UnityEngine;
using System.Collections.Generic;

//代表有限状态机的某一个状态及在该状态下可以进行的转换(transition)  
//行为逻辑总是包含在状态迁移条件中，例如Dead、idle、Attack等。  
// 和状态机管理器FSMSystem配和使用: FSMState描述所有状态的行为,FSMSystem负责转换状态;FSMState中所有的迁移条件对FSMSystem来说是透明的  
public abstract class FSMState
{
    //定义状态ID  
    protected eFSMStateID fsmStateID;
    //定义逻辑  
    //该状态下要执行的动作; 动作执行并结束后，检查条件判断并执行状态跳转        
abstract public void OnUpdate();

    //获取状态ID  
    public eFSMStateID ID { get { return fsmStateID; } }

    //对应不同条件的规则；这是提供给FSMSystem的接口  
    protected Dictionary<int, eFSMStateID> map = new Dictionary<int, eFSMStateID>();
    protected FSMSystem fsm;
    //构造函数传入fsm，初始化，子类需要保存自己归属于哪个状态机
    public FSMState(FSMSystem fsm)
    {
        this.fsm = fsm;
    }

    public abstract void Reason();

    /// <summary>
    /// Arguments arrive as an untyped params array, so overrides must cast each element themselves;
    /// the base version does nothing.
    /// </summary>
    public virtual void DoBeforeEntering(params object[] objs)
    {
        //在每次切换state到该state前会执行的命令
    }

    public virtual void DoBeforeLeaving()
    {
        //在每次该state运行结束，切换为别的state时，会执行的
    }

}

[System.AttributeUsage(System.AttributeTargets.Class)]
public class FSMStateAttribute : System.Attribute
{
    public eFSMStateAttributeType attrType { get; set; }

    public FSMStateAttribute(eFSMStateAttributeType attrType)
    {
        this.attrType = attrType;
    }
}
