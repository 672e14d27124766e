using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// State machine of one character: holds its states by ID and switches between them; the current
/// state acts, then checks its transitions, every frame.
/// </summary>
public class FSMSystem
{
    private Dictionary<eFSMStateID, FSMState> dicStates = new Dictionary<eFSMStateID, FSMState>();
    private FSMState currentState;

    public eFSMStateID CurrentFsmStateID { get; private set; }
    public eFSMStateID PreFsmStateID { get; private set; }

    /// <summary>
    /// Creates, with this system, every state class tagged [FSMState(attrType)].
    /// </summary>
    protected void RegisterStates(eFSMStateAttributeType attrType)
    {
        foreach (Type type in typeof(FSMState).Assembly.GetTypes())
        {
            var attr = type.GetCustomAttribute<FSMStateAttribute>();
            if (attr == null || attr.attrType != attrType)
                continue;
            var state = (FSMState)Activator.CreateInstance(type, this);
            dicStates[state.ID] = state;
        }
    }

    /// <summary>
    /// Leaves the current state and enters state id with objs.
    /// </summary>
    public void ChangeState(eFSMStateID id, params object[] objs)
    {
        if (!dicStates.TryGetValue(id, out FSMState state))
        {
            Debug.LogError("FSMSystem has no state " + id);
            return;
        }
        currentState?.DoBeforeLeaving();
        PreFsmStateID = CurrentFsmStateID;
        CurrentFsmStateID = id;
        currentState = state;
        state.DoBeforeEntering(objs);
    }

    public void OnUpdate()
    {
        if (currentState == null)
            return;
        currentState.OnUpdate();
        currentState.Reason();
    }
}

public class FSMSystem_Customrer : FSMSystem
{
    public Customer customer { get; private set; }

    public FSMSystem_Customrer(Customer customer) : base()
    {
        this.customer = customer;

        RegisterStates(eFSMStateAttributeType.Customer);
    }
}

public class FSMSystem_Worker : FSMSystem
{
    public Worker worker { get; private set; }

    public FSMSystem_Worker(Worker worker) : base()
    {
        // Set before RegisterStates, because FSMState_WorkerBase copies worker from the FSM when
        // it is constructed.
        this.worker = worker;
        RegisterStates(eFSMStateAttributeType.Worker);
    }
}
