/// <summary>
/// The features whose buttons (FuncUnlockAttachBtn) show only once GameDataMgr.IsFuncUnlock says so.
/// </summary>
public enum eFuncUnlock
{
    Task,
    TurnTable,
    Sweepup,
    WorkerEvent,
    LostAndFound,
    Statistics,
    Shop,
}
