/*
 * Game message identifiers and the interfaces that carry them: IMsg exposes which GameMsg a
 * message stands for, and IMsg<T> adds a typed payload.
 */
using UnityEngine;

public enum GameMsg
{
    Update_Main,
    Update_FormOwnWorker,
    Update_Main_Exp,
    Update_Main_Star,
    Update_WorkerStatus,
    Bath_ShowGetGoldEff,
    Bath_ShowGetDiamondEff,
    Bath_CreateAWorker,
    Bath_ReplaceAWorker,
    Room_RefreshDevice,
    Area_RefreshArea,
    Area_BuildRoom,
    Area_BuildArea,
    Worker_SpeedChanged,
    Worker_FindDirtyBrokenDevice,
    Queue_MaxCountChange,

    Event_Trigger,
    Event_Trigger_Technician,
    Event_Close,
    Event_Start_BrainWash,

    Main_in,
    Main_out,
    Main_task,
    Main_ShowGetGoldFlyEff,
    Main_ShowGetDiamondFlyEff,
    HUDLvlupFlag_HideOrShow,
    Main_lost,
    Main_ShowGetStarFlyEff,

    Match3DResult,
    Main_Customer,
    UPDATE_GAME_RESTART,
    DO_GAME_SCORE,
    DO_GAME_TIME,
}

public interface IMsg
{
    GameMsg gameEvent { get; }
}
/// <summary>
/// IMsg&lt;T&gt; extends IMsg, so a typed message can be passed around as plain IMsg and checked by
/// its GameMsg before its data type is known.
/// </summary>
public interface IMsg<T> : IMsg
{
    T data { get; }
}
