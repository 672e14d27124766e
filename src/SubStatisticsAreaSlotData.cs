/*
 * Per-row data for the area statistics list: which area to show and whether its income ranks
 * highest or lowest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Tool.Database;

public class SubStatisticsAreaSlotData : UIItemData
{
    public eAreaType areaType;

    public bool bIsIncomeHighest;
    public bool bIsIncomeLowest;
}
