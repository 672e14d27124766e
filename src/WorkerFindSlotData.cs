/*
 * Cell data for the hire list: the candidate's worker data and config.
 */
using UnityEngine;
using UnityEngine.UI;
using FancyScrollView;
using Tool.Database;

public class WorkerFindSlotData : UIItemDataFancy
{
    public WorkerData workerData;

    public WorkerConfigData workerConfig;
}
