/*
 * Carries the sign-in day number that a DaySlot uses to fetch its config and claimed state.
 */
using UnityEngine;

public class DaySlotData : UIItemData
{
    public int nID;
}
