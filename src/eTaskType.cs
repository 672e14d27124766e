/*
 * Task kinds, with Null as zero. Values are positional, so inserting a member shifts every later
 * number, and Lvlup_Waiter is 5.
 */
using UnityEngine;

public enum eTaskType
{
    Null,
    //UI
    UnlockArea,
    BuildRoom_Foot,

    ServeCustomer,
    GetIncome,

    Lvlup_Waiter,
    Lvlup_FootChair,
    Lvlup_Cabinet,
    Lvlup_Bucket,
    Lvlup_FootPlant,
    Lvlup_FootTV,
    Lvlup_Massager,
    Lvlup_Bed,
    Lvlup_Sofa,
    Lvlup_Lamp,
    Lvlup_SPAPlant,
    Lvlup_SPATV,
    Lvlup_GameEquip,
    Lvlup_Purifier,
    Lvlup_Tip,
    Lvlup_AirConditioner,
    Lvlup_Desk,
    Lvlup_Chef,
    Lvlup_DiningAC,
    Lvlup_Platform,
    Lvlup_FrontDesk,
    Lvlup_HallSofa,
    Lvlup_HallPlant,
    Lvlup_Queue,
    Lvlup_Repair,
    Lvlup_Clean,
    Lvlup_RepairCar,

    /// <summary>
    /// Value 32, placed after Lvlup_RepairCar (31) rather than beside BuildRoom_Foot (2).
    /// </summary>
    BuildRoom_SPA,
}
