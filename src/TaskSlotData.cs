/*
 * Slot data for a task row. nID selects the task config, and 0 means an empty row.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;

public class TaskSlotData : UIItemData
{
    public int nID;
}
