/*
 * Enumerations for form opening animations, form return targets and slot display animations.
 */
using UnityEngine;


public enum eFormOpenAnim
{
    None,
    Scale,
    Move,
    Half
}

public enum eFormReturn
{
    Null,//返回
    FormOwnWorker,
    FormWorkerEvent,
    FormTask,
}

public enum eSlotShowAnim
{
    None,
    Scale,
    Move,
}
