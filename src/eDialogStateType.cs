/// <summary>
/// Dialogue state kinds for customers and workers, with Null as the zero default.
/// </summary>
public enum eDialogStateType
{
    Null,
    customer_wash,
    customer_spa,
    customer_game,
    customer_dining,
    customer_inqueue,
    customer_moving,
    customer_serviceend,
    worker_idleInOffice,
    worker_Angry,
    worker_Happy,
}
