/// <summary>
/// Enumerations for state-machine attribute kinds and for state identifiers shared by customer and
/// worker states.
/// </summary>
public enum eFSMStateAttributeType
{
    Customer,
    Worker,
}

public enum eFSMStateID
{
    /// <summary>
    /// Zero, so this is the default eFSMStateID value.
    /// </summary>
    NullStateID,
    Customer_Idle,
    Customer_Patrol,
    Customer_InQueue,
    Customer_FindAreaQueue,
    Customer_Dress_Enter,
    Customer_Dress_Exit,
    Customer_EnterAreaQueue,
    Customer_FindIdleServicePt,
    Customer_InService,
    Customer_FindBathExit,
    Customer_LeaveScene,
    Worker_Patrol,
    Worker_FindIdleOfficePt,
    Worker_IdleInOffice,
    Worker_FindBrokenDirtyDevice,
    Worker_RepairClean,
}
