/*
 * Serializable save data forms a tree: BathData holds areas keyed by int, each area holds rooms,
 * and each room holds devices with levels, alongside workers, lost-and-found entries, tasks,
 * skills and per-day statistics. The extension methods at the end walk this tree by key and return
 * null when a key is missing. One lookup instead finds an area by type, asking the config manager
 * about each stored area ID.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 数值
/// </summary>
[System.Serializable]
public class DropResult
{
    public int ItemIndex;
    public eItemType ItemType;
    public int ItemID;
    public double ItemCount;

    public float dropProp;
    public int DropGroupID = -1;

    /// <summary>
    /// Only DropGroupID and ItemIndex are compared, so two results from the same group slot count
    /// as equal even if their type, ID, count or dropProp differ; a null argument throws.
    /// </summary>
    public bool IsEqual(DropResult dropResult)
    {
        return DropGroupID == dropResult.DropGroupID && ItemIndex == dropResult.ItemIndex;
    }
}
#region 玩家数据
[System.Serializable]
public class BathData
{
    public int nID;
    public double dbGold;
    public double dbExp;
    public int nStar; //总星数
    public DateTime dtLostFound_RefreshTime;
    public int nServiceCustomerCount; //客户计数
    public double dbMatch3DMaxScore; //消消乐游戏最大分数
    public DateTime dtAddLiveTime;
    public float mMaxItemPairCount;

    /// <summary>
    /// Day keys go through DayEqualityComparer rather than Day's own equality, and each inner map
    /// pairs an int key with a double value.
    /// </summary>
    public Dictionary<Day, Dictionary<int, double>> dicStatistics = new Dictionary<Day, Dictionary<int, double>>(new DayEqualityComparer());
    public Dictionary<int, AreaData> dicAreaData = new Dictionary<int, AreaData>();

    //所有角色
    public Dictionary<int, WorkerData> dicWorkerData = new Dictionary<int, WorkerData>();
    //已安排在岗的角色
    public Dictionary<int, WorkerData> dicWorkerData_InMarket = new Dictionary<int, WorkerData>();
    //待招募角色
    public Dictionary<int, WorkerData> dicWorkerData_FindJob = new Dictionary<int, WorkerData>();

    //玩家 招领处信息
    public Dictionary<int, LostData> dicOwnerLostProperty = new Dictionary<int, LostData>();

    //任务信息
    public Dictionary<int, TaskData> dicTask = new Dictionary<int, TaskData>(); 

    //技能信息
    public Dictionary<eGameSkill, int> mDicSkill = new Dictionary<eGameSkill, int>();

    /// <summary>
    /// Only these fields are set here; dbGold and mMaxItemPairCount stay 0 and both DateTime fields
    /// stay DateTime.MinValue until assigned.
    /// </summary>
    public BathData(int nID)
    {
        this.nID = nID;
        this.dbExp = 0;
        this.nStar = 0;
        this.nServiceCustomerCount = 0;
        this.dbMatch3DMaxScore = 0;
    }
}

[System.Serializable]
public class AreaData
{
    public int nID;
    public eAreaType areaType;
    public Dictionary<int, RoomData> dicRoomData = new Dictionary<int, RoomData>();
    public AreaData(int nID, eAreaType areaType)
    {
        this.nID = nID;
        this.areaType = areaType;
    }
}

[System.Serializable]
public class RoomData
{
    public int nID;
    public Dictionary<int, DeviceData> dictDeviceData = new Dictionary<int, DeviceData>();

    public RoomData(int nID)
    {
        this.nID = nID;
    }
}

[System.Serializable]
public class DeviceData
{
    public int nID;
    public int nLvl;

    public DeviceData(int nID, int nLvl)
    {
        this.nID = nID;
        this.nLvl = nLvl;
    }
}

[System.Serializable]
public class WorkerData
{
    public int nID; // 角色ID
    /// <summary>
    /// A new worker starts at level 1 with mood 100, since the constructor sets only nID.
    /// </summary>
    public int nLvl = 1; // 等级
    public int nMood = 100;     // 成员心情

    public WorkerData(int nID)
    {
        this.nID = nID;
    }
}

[Serializable]
public class TaskData
{
    public int nID;
    public double getRewardsCount;
    public double dbProgress; // 当前进度
    public double dbTarget;   // 目标进度值
    public eTaskType taskType; // 进度类型

    /// <summary>
    /// dbProgress is not set here, so every new task starts at progress 0 against dbTarget.
    /// </summary>
    public TaskData(int nID,  double dbTarget, eTaskType taskType)
    {
        this.nID = nID;
        this.getRewardsCount = 0;
        this.dbTarget = dbTarget;
        this.taskType = taskType;
    }
}
#endregion

#region 失物招领
[System.Serializable]
public class LostData
{
    public int nID;
    public eLostAndFoundType type;
    public int nAreaID;
    public int nColor;
    public int nTrait;
    public int nOtherAreaID;
    public int nCustomerID;
    public int nInfoID;

    /// <summary>
    /// nCustomerID and nInfoID are not constructor parameters and stay 0 until assigned.
    /// </summary>
    public LostData(int nID, int nAreaID, int nColor, int nTrait, int nOtherAreaID, eLostAndFoundType type)
    {
        this.nID = nID;
        this.nAreaID = nAreaID;
        this.nColor = nColor;
        this.nTrait = nTrait;
        this.nOtherAreaID = nOtherAreaID;
        this.type = type;
    }
}
#endregion

#region 缩略
public static class PlayerDataExtention
{
    /// <summary>
    /// 获取指定类型的场馆数据
    /// </summary>
    /// <param name="bathData"></param>
    /// <param name="areaType"></param>
    /// <returns></returns>
    public static AreaData GetAreaData(this BathData bathData, eAreaType areaType)
    {
        // Returns the first area whose config areaType equals the enum value, in dictionary
        // enumeration order; if two stored areas share a type, which one wins depends on that
        // order, and an empty or unmatched dictionary gives null.
        foreach (var v in bathData.dicAreaData)
        {
            if (Singleton<Tool.Database.ConfigDataMgr>.Ins.getAreaConfigData(v.Key, true).areaType == (int)areaType)
            {
                return v.Value;
            }
        }

        return null;
    }

    public static AreaData GetAreaData(this BathData bathData, int areaID)
    {
        // TryGetValue leaves areaData null for an unknown ID, so this returns null instead of
        // throwing and callers must check it.
        bathData.dicAreaData.TryGetValue(areaID, out var areaData);
        return areaData;
    }

    public static RoomData GetRoomData(this AreaData areaData, int nRoomID)
    {
        // Same null-on-missing rule as the area lookup, here for room IDs.
        areaData.dicRoomData.TryGetValue(nRoomID, out var roomData);
        return roomData;
    }

    public static DeviceData GetDeviceData(this RoomData roomData, int nDeviceID)
    {
        // Same null-on-missing rule again, so chaining area, room and device lookups needs a null
        // check at each step.
        roomData.dictDeviceData.TryGetValue(nDeviceID, out var deviceData);
        return deviceData;
    }
}
#endregion
