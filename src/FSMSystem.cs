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
