/*
 * Enumerations for cursor targets, room property kinds, named timers, worker property kinds and
 * event kinds; the Sequence alias refers to DOTween's sequence type.
 */
using UnityEngine;
using UnityEngine.UI;
using Sequence = DG.Tweening.Sequence;

/// <summary>
/// Cursor 指针类型
/// </summary>
public enum eCursorType
{
    LvlupDevice,
    BulidRoom,
    BuildArea,
    OtherTask,
    Guide
}

public enum eRoomPropertyType
{
    /// <summary>
    /// Null is zero, so it is the default eRoomPropertyType.
    /// </summary>
    Null,
    QueueWash,
    QueueSPA,
    QueueGame,
    QueueDining,
    Income,
    Time,
    Ridership,
    MaintainerSpeed,
    Exp,
}

public enum eTimerName
{
    /// <summary>
    /// None is zero, so it is the default timer name.
    /// </summary>
    None,
    Cursor,
    MoodTip,
    Event_BrainWash
}

public enum eWorkerPropertyType
{
    SpecialCustomerFreq,
    WorkSpeed_Clean,
    WorkSpeed_Repair,
    WorkSpeed,
    MoveSpeed_Clean,
    MoveSpeed_Repair,
    MoveSpeed,
    Tip_Repair,
    Tip_Clean,
    Tip,
}

public enum eEventType
{
    Director,
    Brainwash,
    Gang,
    HideTip
}
