/*
 * Cell data for the dispatch list: the worker's saved data and config, plus a device reference.
 */
using UnityEngine;
using UnityEngine.UI;
using FancyScrollView;
using Tool.Database;

public class WorkerEventSlotData : UIItemDataFancy
{
    public WorkerData workerData;

    public WorkerConfigData workerConfig;

    public BaseDevice baseDevice;
}
