/*
 * Slot data for a worker property row: the property config and its level.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;

public class WorkerEventSkillSlotData : UIItemData
{
    public WorkerPropertyConfigData configData;
    public int nPropLvl;
}
