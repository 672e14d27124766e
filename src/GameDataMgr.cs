using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Tool.Database;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The player's progress (one PlayerData, saved as JSON) and the rules that change it: building,
/// upgrading, the economy of service, workers, tasks, lost and found, sign-in, turn table and the
/// match-3D mini-game. Every change of progress is saved at once.
/// </summary>
public class GameDataMgr : Singleton<GameDataMgr>
{
    const int nMaxWorkerCount = 3;  //招聘候选人数, as many as the worker slots of FormOwnWorker

    PlayerData playerData;  //null until Init
    Subject<double> subjectGold = new Subject<double>();
    Subject<double> subjectDiamond = new Subject<double>();

    static ConfigDataMgr Config { get { return Singleton<ConfigDataMgr>.Ins; } }
    static string SavePath { get { return Singleton<FileUtils>.Ins.GetWritePath(ConstHandler.GameDataFileName); } }

    #region 存档
    /// <summary>
    /// Loads the save, or starts a new game from the config when there is none.
    /// </summary>
    public void Init(Action onComplete)
    {
        playerData = File.Exists(SavePath) ? GetPlayerDataFromJson(File.ReadAllText(SavePath)) : null;
        if (playerData == null)
        {
            NewGame();
        }
        else
        {
            // The lost items lying in the bath are scene objects and not saved, so their records
            // cannot be answered any more.
            CurBathData.dicOwnerLostProperty.Clear();
        }
        SaveGameData();
        UnitySingleton<RedDotMgr>.Ins.Initilize();
        onComplete?.Invoke();
    }

    void NewGame()
    {
        var bathConfig = Config.getAllBathConfigData()[0];
        playerData = new PlayerData();
        playerData.nSceneID = bathConfig.ID;
        playerData.dicBathData[bathConfig.ID] = new BathData(bathConfig.ID);
        // Areas that cost nothing and need no star are there from the start.
        foreach (var areaID in bathConfig.ownAreaIDs)
        {
            var areaConfig = Config.getAreaConfigData(areaID);
            if (areaConfig.buildCost == 0 && areaConfig.limit == 0)
                AddArea(areaID);
        }
        OpenNextTask();
        RefreshJob(true);
    }

    public void EnterGameInit()
    {
        nGameLvl = 0;
        mStarCount = 0;
    }

    public void SaveGameData()
    {
        if (playerData == null)
            return;
        playerData.dtSaveTime = TimeHandler.Now;
        Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(playerData));
    }

    /// <summary>
    /// Null when the text is empty or not a save.
    /// </summary>
    public PlayerData GetPlayerDataFromJson(string json)
    {
        try
        {
            return JsonConvert.DeserializeObject<PlayerData>(json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public bool IsNewerVersionData(PlayerData data)
    {
        return data.dtSaveTime > playerData.dtSaveTime;
    }

    public void SavePlayerDataToCloud(Action<eSDKResultType> onResult)
    {
        SDKMgr.SaveGameData(JsonConvert.SerializeObject(playerData), onResult);
    }
    #endregion

    #region 玩家数据
    public int SceneID { get { return playerData.nSceneID; } }
    public Dictionary<int, BathData> ListBathData { get { return playerData.dicBathData; } }
    public BathData CurBathData { get { return playerData.dicBathData[playerData.nSceneID]; } }

    /// <summary>
    /// OnGetGold sends the change, positive for income.
    /// </summary>
    public double Gold
    {
        get { return CurBathData.dbGold; }
        set
        {
            double dbChange = value - CurBathData.dbGold;
            CurBathData.dbGold = value;
            SaveGameData();
            subjectGold.OnNext(dbChange);
        }
    }
    public double Diamond
    {
        get { return playerData.dbDiamond; }
        set
        {
            double dbChange = value - playerData.dbDiamond;
            playerData.dbDiamond = value;
            SaveGameData();
            subjectDiamond.OnNext(dbChange);
        }
    }
    public IObservable<double> OnGetGold { get { return subjectGold; } }
    public IObservable<double> OnGetDiamond { get { return subjectDiamond; } }

    public double Exp { get { return CurBathData.dbExp; } }
    public int OwnStar { get { return CurBathData.nStar; } }
    public bool bShowStarEff { get; private set; }

    /// <summary>
    /// BathConfig.exp[n] is the exp from star n to n+1; beyond the last star exp only adds up.
    /// </summary>
    void AddExp(double dbExp)
    {
        var bath = CurBathData;
        var bathConfig = Config.getBathConfigData(bath.nID);
        bath.dbExp += dbExp;
        bool bStarUp = false;
        while (bath.nStar < bathConfig.starCount && bath.dbExp >= bathConfig.exp.GetOrLast(bath.nStar))
        {
            bath.dbExp -= bathConfig.exp.GetOrLast(bath.nStar);
            bath.nStar++;
            bStarUp = true;
        }
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Update_Main_Exp);
        if (!bStarUp)
            return;
        bShowStarEff = true;
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Main_ShowGetStarFlyEff, 1d);
        ToolsMgr.Timer(1f, () => bShowStarEff = false);
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Update_Main_Star);
        // Stars open areas, rooms and levels.
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Area_RefreshArea, 0);
    }

    public bool IsRemoveAd { get { return playerData.bRemoveAd; } }
    public bool IsGameBGMOpen
    {
        get { return playerData.bGameBGMOpen; }
        set
        {
            playerData.bGameBGMOpen = value;
            SaveGameData();
        }
    }
    public bool IsGameSoundOpen
    {
        get { return playerData.bGameSoundOpen; }
        set
        {
            playerData.bGameSoundOpen = value;
            SaveGameData();
        }
    }

    public int ServiceCustomerCount
    {
        get { return CurBathData.nServiceCustomerCount; }
        set
        {
            CurBathData.nServiceCustomerCount = value;
            SaveGameData();
            Singleton<MsgMgr>.Ins.Publish(GameMsg.Main_Customer);
        }
    }
    public DateTime LostFound_RefreshTime
    {
        get { return CurBathData.dtLostFound_RefreshTime; }
        set { CurBathData.dtLostFound_RefreshTime = value; }
    }
    #endregion

    #region 区域 房间 设备
    public AreaData GetCurAreaData(eAreaType areaType)
    {
        return CurBathData.GetAreaData(areaType);
    }

    public AreaData GetCurAreaData(int areaID)
    {
        return CurBathData.GetAreaData(areaID);
    }

    //区域或房间未建时为null
    public RoomData GetRoomData(int areaID, int roomID)
    {
        return GetCurAreaData(areaID)?.GetRoomData(roomID);
    }

    public DeviceData GetDeviceData(int areaID, int roomID, int deviceID)
    {
        return GetRoomData(areaID, roomID)?.GetDeviceData(deviceID);
    }

    public bool IsAreaUnlock(eAreaType areaType)
    {
        return GetCurAreaData(areaType) != null;
    }

    public bool IsAreaCanBuild(int areaID)
    {
        return CanBuildRoomOrArea(areaID, 0).Item1;
    }

    public eResultType IsRoomCanUnlock(int areaID, int roomID)
    {
        return CanBuildRoomOrArea(areaID, roomID).Item2;
    }

    /// <summary>
    /// A room ID of 0 or less asks for the area; an area the config does not have cannot be built. A
    /// room needs its area built first.
    /// </summary>
    public (bool, eResultType) CanBuildRoomOrArea(int areaID, int roomID)
    {
        int nLimit;
        long lCost;
        if (roomID > 0)
        {
            var roomConfig = Config.getRoomConfigData(roomID);
            if (GetCurAreaData(areaID) == null || GetRoomData(areaID, roomID) != null)
                return (false, eResultType.Fail);
            nLimit = roomConfig.limit;
            lCost = roomConfig.buildCost;
        }
        else
        {
            var areaConfig = Config.getAreaConfigData(areaID, false);
            if (areaConfig == null || GetCurAreaData(areaID) != null)
                return (false, eResultType.Fail);
            nLimit = areaConfig.limit;
            lCost = areaConfig.buildCost;
        }
        if (OwnStar < nLimit)
            return (false, eResultType.Fail_Lack_Star);
        if (Gold < lCost)
            return (false, eResultType.Fail_Lack_Gold);
        return (true, eResultType.Success);
    }

    /// <summary>
    /// Pays the build cost and builds the area with its initial rooms. bCheckCost false is for a
    /// caller that has checked CanBuildRoomOrArea itself; the caller publishes Area_BuildArea.
    /// </summary>
    public void BuildArea(int areaID, bool bCheckCost = true)
    {
        if (bCheckCost && !CanBuildRoomOrArea(areaID, 0).Item1)
            return;
        Gold -= Config.getAreaConfigData(areaID).buildCost;
        AddArea(areaID);
        RefreshTaskProgress();
        SaveGameData();
    }

    public void BuildRoom(int areaID, int roomID, bool bCheckCost = true)
    {
        if (bCheckCost && !CanBuildRoomOrArea(areaID, roomID).Item1)
            return;
        Gold -= Config.getRoomConfigData(roomID).buildCost;
        AddRoom(GetCurAreaData(areaID), roomID);
        RefreshTaskProgress();
        SaveGameData();
    }

    void AddArea(int areaID)
    {
        var areaConfig = Config.getAreaConfigData(areaID);
        var areaData = new AreaData(areaID, (eAreaType)areaConfig.areaType);
        CurBathData.dicAreaData[areaID] = areaData;
        // In area order, as Bath.LostsParent takes areas 1 to 4 from it in turn.
        var listAreaID = new List<int>(CurBathData.dicAreaData.Keys);
        listAreaID.Sort();
        var dicAreaData = new Dictionary<int, AreaData>();
        foreach (var nID in listAreaID)
            dicAreaData[nID] = CurBathData.dicAreaData[nID];
        CurBathData.dicAreaData = dicAreaData;
        foreach (var roomID in areaConfig.initRoomIDs)
            AddRoom(areaData, roomID);
    }

    /// <summary>
    /// Every device of the room is recorded, unbuilt at level 0; the room's initial devices are
    /// built at level 1.
    /// </summary>
    void AddRoom(AreaData areaData, int roomID)
    {
        var roomConfig = Config.getRoomConfigData(roomID);
        var roomData = new RoomData(roomID);
        foreach (var deviceID in roomConfig.ownDeviceIDs)
            roomData.dictDeviceData[deviceID] = new DeviceData(deviceID, roomConfig.initDeviceID.Contains(deviceID) ? 1 : 0);
        areaData.dicRoomData[roomID] = roomData;
    }

    public bool IsDeviceUnlock(int areaID, int roomID, int deviceID)
    {
        var deviceData = GetDeviceData(areaID, roomID, deviceID);
        return deviceData != null && deviceData.nLvl > 0;
    }

    public eResultType IsDeviceCanLvlUp(int areaID, int roomID, int deviceID)
    {
        var deviceData = GetDeviceData(areaID, roomID, deviceID);
        if (deviceData == null)
            return eResultType.Fail;
        var nextConfig = GetDeviceNextLvlConfig(areaID, roomID, deviceID);
        if (nextConfig == null)
            return eResultType.Fail_LvlMax;
        if (nextConfig.starLimit > OwnStar)
            return eResultType.Fail_Lack_Star;
        if (nextConfig.costType == (int)eCostType.Coin ? Gold < nextConfig.lvlupCosts : Diamond < nextConfig.lvlupCosts)
            return nextConfig.costType == (int)eCostType.Coin ? eResultType.Fail_Lack_Gold : eResultType.Fail_Lack_Diamond;
        return eResultType.Success;
    }

    /// <summary>
    /// Raises the level and gives the exp FormDevice shows for it: the level's, or an unbuilt
    /// device's first level's; the caller pays the cost and counts the task.
    /// </summary>
    public bool DeviceLvlUp(int areaID, int roomID, int deviceID)
    {
        if (IsDeviceCanLvlUp(areaID, roomID, deviceID) != eResultType.Success)
            return false;
        var expConfig = GetDeviceCurLvlConfig(areaID, roomID, deviceID) ?? GetDeviceNextLvlConfig(areaID, roomID, deviceID);
        GetDeviceData(areaID, roomID, deviceID).nLvl++;
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Room_RefreshDevice, (areaID, roomID, deviceID));
        // A new level may lengthen the queues or speed up the workers.
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Queue_MaxCountChange);
        foreach (var workerID in GetAllWorkerData().Keys.ToList())
            Singleton<MsgMgr>.Ins.Publish(GameMsg.Worker_SpeedChanged, workerID);
        AddExp(expConfig.exp);
        SaveGameData();
        return true;
    }

    public int GetDeviceMaxLvl(int deviceID)
    {
        return Config.getDeviceConfigData(deviceID).lvlConfigIDs.Length;
    }

    DeviceLvlConfigData GetDeviceLvlConfig(int deviceID, int nLvl)
    {
        var ids = Config.getDeviceConfigData(deviceID).lvlConfigIDs;
        return nLvl < 1 || nLvl > ids.Length ? null : Config.getDeviceLvlConfigData(ids[nLvl - 1]);
    }

    public DeviceLvlConfigData GetDeviceCurLvlConfig(int areaID, int roomID, int deviceID)
    {
        var deviceData = GetDeviceData(areaID, roomID, deviceID);
        return deviceData == null ? null : GetDeviceLvlConfig(deviceID, deviceData.nLvl);
    }

    public DeviceLvlConfigData GetDeviceNextLvlConfig(int areaID, int roomID, int deviceID)
    {
        var deviceData = GetDeviceData(areaID, roomID, deviceID);
        return deviceData == null ? null : GetDeviceLvlConfig(deviceID, deviceData.nLvl + 1);
    }

    /// <summary>
    /// Levels reached by the room's devices over the levels they can reach.
    /// </summary>
    public (int, int) RoomProgress(int areaID, int roomID)
    {
        int nLvl = 0;
        int nMaxLvl = 0;
        foreach (var deviceData in GetRoomData(areaID, roomID).dictDeviceData.Values)
        {
            nLvl += deviceData.nLvl;
            nMaxLvl += GetDeviceMaxLvl(deviceData.nID);
        }
        return (nLvl, nMaxLvl);
    }

    /// <summary>
    /// The device's property at its level, and what the next level adds to it.
    /// </summary>
    public (double, float) NextDeviceLvlIncome(int areaID, int roomID, int deviceID)
    {
        var curConfig = GetDeviceCurLvlConfig(areaID, roomID, deviceID);
        var nextConfig = GetDeviceNextLvlConfig(areaID, roomID, deviceID);
        double dbCur = curConfig == null ? 0 : curConfig.propertyIncome;
        return (dbCur, nextConfig == null ? 0 : (float)(nextConfig.propertyIncome - dbCur));
    }
    #endregion

    #region 经营
    List<RoomData> AllRooms()
    {
        var listRoom = new List<RoomData>();
        foreach (var areaData in CurBathData.dicAreaData.Values)
            listRoom.AddRange(areaData.dicRoomData.Values);
        return listRoom;
    }

    /// <summary>
    /// The level configs of the rooms' built devices.
    /// </summary>
    List<DeviceLvlConfigData> BuiltDevices(IEnumerable<RoomData> rooms)
    {
        var listConfig = new List<DeviceLvlConfigData>();
        foreach (var roomData in rooms)
        {
            foreach (var deviceData in roomData.dictDeviceData.Values)
            {
                if (deviceData.nLvl > 0)
                    listConfig.Add(GetDeviceLvlConfig(deviceData.nID, deviceData.nLvl));
            }
        }
        return listConfig;
    }

    static double SumProperty(List<DeviceLvlConfigData> devices, ePropertyType type)
    {
        double dbValue = 0;
        foreach (var config in devices)
        {
            if (config.propertyType == (int)type)
                dbValue += config.propertyIncome;
        }
        return dbValue;
    }

    public double RoomIncomeEachPerson(int areaID, int roomID)
    {
        return SumProperty(BuiltDevices(new[] { GetRoomData(areaID, roomID) }), ePropertyType.addIncome);
    }

    /// <summary>
    /// A customer served at one device pays for it and for the room's devices of other kinds, not
    /// for the other devices of its own kind.
    /// </summary>
    public double RoomIncomeEachPerson(int areaID, int roomID, int deviceID)
    {
        if (deviceID == 0)
            return RoomIncomeEachPerson(areaID, roomID);
        int nTaskType = Config.getDeviceConfigData(deviceID).taskType;
        var listConfig = new List<DeviceLvlConfigData>();
        foreach (var config in BuiltDevices(new[] { GetRoomData(areaID, roomID) }))
        {
            //同类设备只算这一台
            if (config.deviceID == deviceID || Config.getDeviceConfigData(config.deviceID).taskType != nTaskType)
                listConfig.Add(config);
        }
        return SumProperty(listConfig, ePropertyType.addIncome);
    }

    public double RoomIncomeEachMiniute(int areaID, int roomID)
    {
        float fTime = ServiceTime(areaID, roomID);
        return fTime > 0 ? RoomIncomeEachPerson(areaID, roomID) * 60 / fTime : 0;
    }

    public double AreaIncomeEachMinute(int areaID)
    {
        var areaData = GetCurAreaData(areaID);
        return areaData == null ? 0 : areaData.dicRoomData.Keys.Sum(a => RoomIncomeEachMiniute(areaID, a));
    }

    public double BathIncomeEachMiniute()
    {
        return CurBathData.dicAreaData.Keys.Sum(a => AreaIncomeEachMinute(a));
    }

    /// <summary>
    /// The room's base time less its minusTime devices, shortened by the timeAdd fractions and by
    /// a running service speed-up event.
    /// </summary>
    public float ServiceTime(int areaID, int roomID)
    {
        var devices = BuiltDevices(new[] { GetRoomData(areaID, roomID) });
        var bath = UnitySingleton<GameMgr>.Ins.CurBath;
        double dbTime = (Config.getRoomConfigData(roomID).initServiceTime - SumProperty(devices, ePropertyType.minusTime)) * (1 - SumProperty(devices, ePropertyType.timeAdd));
        return (float)dbTime * (bath != null ? bath.Event_ServiceSpeedUpRate : 1);
    }

    public float AreaServiceTime(int areaID)
    {
        var areaData = GetCurAreaData(areaID);
        return areaData == null || areaData.dicRoomData.Count == 0 ? 0 : (float)Math.Round(areaData.dicRoomData.Keys.Average(a => ServiceTime(areaID, a)), 1);
    }

    /// <summary>
    /// Queue length: the addPerson values of the devices that serve that queue.
    /// </summary>
    public int Capacity(eRoomPropertyType type)
    {
        var listConfig = new List<DeviceLvlConfigData>();
        foreach (var config in BuiltDevices(AllRooms()))
        {
            if (Config.getDeviceConfigData(config.deviceID).propertyType.Contains((int)type))
                listConfig.Add(config);
        }
        return (int)SumProperty(listConfig, ePropertyType.addPerson);
    }

    /// <summary>
    /// Customers per minute.
    /// </summary>
    public float Ridership()
    {
        return (float)SumProperty(BuiltDevices(AllRooms()), ePropertyType.Ridership);
    }

    /// <summary>
    /// Customers the bath holds: the queues of the built service areas and one for each of their
    /// built devices.
    /// </summary>
    public int GetBathMaxCustomerCount()
    {
        int nCount = 0;
        foreach (var areaData in CurBathData.dicAreaData.Values)
        {
            //服务区
            if (areaData.areaType < eAreaType.Hall)
                nCount += Capacity((eRoomPropertyType)(int)areaData.areaType) + BuiltDevices(areaData.dicRoomData.Values).Count;
        }
        return nCount;
    }

    /// <summary>
    /// The fraction the office devices add to the workers' move speed.
    /// </summary>
    public float MaintainerMoveSpeed()
    {
        return (float)SumProperty(BuiltDevices(AllRooms()), ePropertyType.maintainerSpeed);
    }

    public float GetCustomerMoveSpeed(int customerID)
    {
        return Config.getCustomerConfigData(customerID).baseMoveSpeed;
    }

    public string GetCustomerDialog(int customerID, eDialogStateType type)
    {
        var config = Config.getCustomerConfigData(customerID);
        switch (type)
        {
            case eDialogStateType.customer_wash: return GetDialog(config.dialogIDs_wash);
            case eDialogStateType.customer_spa: return GetDialog(config.dialogIDs_spa);
            case eDialogStateType.customer_game: return GetDialog(config.dialogIDs_game);
            case eDialogStateType.customer_dining: return GetDialog(config.dialogIDs_dining);
            case eDialogStateType.customer_inqueue: return GetDialog(config.dialogIDs_inqueue);
            case eDialogStateType.customer_moving: return GetDialog(config.dialogIDs_moving);
            case eDialogStateType.customer_serviceend: return GetDialog(config.dialogIDs_serviceend);
        }
        return null;
    }

    /// <summary>
    /// A random line of the list, or null (no dialog) for an empty list.
    /// </summary>
    static string GetDialog(int[] dialogIDs)
    {
        var config = dialogIDs.Length == 0 ? null : Config.getDialogConfigData(dialogIDs.GetRandomChild());
        return config == null ? null : Localization.Get(config.dialog);
    }
    #endregion

    #region 统计
    public void AddStatistics(eStatisticsType type, double value)
    {
        var day = TimeHandler.Now.GetDay();
        if (!CurBathData.dicStatistics.TryGetValue(day, out var dicDay))
            CurBathData.dicStatistics[day] = dicDay = new Dictionary<int, double>();
        dicDay.TryGetValue((int)type, out double dbValue);
        dicDay[(int)type] = dbValue + value;
        SaveGameData();
    }

    public double GetStatisticsAll(eStatisticsType type)
    {
        return CurBathData.dicStatistics.Values.Sum(a => a.TryGetValue((int)type, out double dbValue) ? dbValue : 0);
    }

    public double GetStatisticsOfDay(Day day, eStatisticsType type)
    {
        return CurBathData.dicStatistics.TryGetValue(day, out var dicDay) && dicDay.TryGetValue((int)type, out double dbValue) ? dbValue : 0;
    }
    #endregion

    #region 员工
    public bool bDimissioning { get; set; }
    public int JobRefreshNum { get { return playerData.nJobRefreshNum; } }
    public DateTime JobRefreshTime { get { return playerData.dtJobRefreshTime; } }

    //招聘中的候选人
    public Dictionary<int, WorkerData> GetCurWorkerDataFindJob()
    {
        return CurBathData.dicWorkerData_FindJob;
    }

    //已雇佣的员工
    public Dictionary<int, WorkerData> GetAllWorkerData()
    {
        return CurBathData.dicWorkerData;
    }

    /// <summary>
    /// New candidates from the workers the stars unlock. The timed refresh (bFree) starts the next
    /// period and its count of paid refreshes; a paid one adds to that count.
    /// </summary>
    public void RefreshJob(bool bFree)
    {
        if (bFree)
        {
            playerData.nJobRefreshNum = 0;
            playerData.dtJobRefreshTime = TimeHandler.Now.AddHours(ConfigDataMgr.GlobalData.jobRefreshHour);
        }
        else
        {
            playerData.nJobRefreshNum++;
        }
        // Each worker unlocked and not hired draws a random number; the lowest ones are taken, the
        // earlier one first on a tie.
        var listConfig = new List<WorkerConfigData>();
        var listRandom = new List<float>();
        foreach (var config in Config.getAllWorkerConfigData())
        {
            if (config.unlockStar <= OwnStar && !GetAllWorkerData().ContainsKey(config.ID))
            {
                listConfig.Add(config);
                listRandom.Add(Random.value);
            }
        }
        var dicFindJob = new Dictionary<int, WorkerData>();
        for (int n = 0; n < nMaxWorkerCount && listConfig.Count > 0; n++)
        {
            int nIndex = 0;
            for (int i = 1; i < listConfig.Count; i++)
            {
                if (listRandom[i] < listRandom[nIndex])
                    nIndex = i;
            }
            dicFindJob.Add(listConfig[nIndex].ID, new WorkerData(listConfig[nIndex].ID));
            listConfig.RemoveAt(nIndex);
            listRandom.RemoveAt(nIndex);
        }
        CurBathData.dicWorkerData_FindJob = dicFindJob;
        SaveGameData();
    }

    /// <summary>
    /// Takes a candidate on; the hiring slot has paid the hire cost.
    /// </summary>
    public eResultType HireAWorker(int workerID)
    {
        if (!GetCurWorkerDataFindJob().Remove(workerID))
            return eResultType.Fail;
        GetAllWorkerData()[workerID] = new WorkerData(workerID);
        SaveGameData();
        return eResultType.Success;
    }

    public void LeaveAWorker(int workerID)
    {
        GetAllWorkerData().Remove(workerID);
        SaveGameData();
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Update_FormOwnWorker);
    }

    public int GetWorkerMaxLvl(int workerID)
    {
        return Config.getWorkerConfigData(workerID).lvlConfigIDs.Length;
    }

    public WorkerLvlConfigData GetWorkerCurLvlConfig(int workerID)
    {
        return Config.getWorkerLvlConfigData(Config.getWorkerConfigData(workerID).lvlConfigIDs[GetAllWorkerData()[workerID].nLvl - 1]);
    }

    public eResultType DoWorkerLvlup(int workerID)
    {
        var workerData = GetAllWorkerData()[workerID];
        if (workerData.nLvl >= GetWorkerMaxLvl(workerID))
            return eResultType.Fail_LvlMax;
        double dbCost = GetWorkerCurLvlConfig(workerID).lvlupCosts;
        if (Gold < dbCost)
            return eResultType.Fail_Lack_Gold;
        workerData.nLvl++;
        Gold -= dbCost;
        return eResultType.Success;
    }

    public List<(WorkerPropertyConfigData, int)> GetWorkerProperty(int workerID, int lvl)
    {
        var listProperty = new List<(WorkerPropertyConfigData, int)>();
        foreach (var nPropertyID in Config.getWorkerConfigData(workerID).propertyIDs)
            listProperty.Add((Config.getWorkerPropertyConfigData(nPropertyID), lvl));
        return listProperty;
    }

    /// <summary>
    /// The worker's property values of these types at the worker's level.
    /// </summary>
    float WorkerProperty(int workerID, params eWorkerPropertyType[] types)
    {
        int nLvl = GetAllWorkerData().TryGetValue(workerID, out var workerData) ? workerData.nLvl : 1;
        double dbValue = 0;
        foreach (var property in GetWorkerProperty(workerID, nLvl))
        {
            if (types.Contains((eWorkerPropertyType)property.Item1.type))
                dbValue += property.Item1.param.GetOrLast(nLvl - 1);
        }
        return (float)dbValue;
    }

    public float GetWorkerMoveSpeed(int workerID, eWorkerMoveType type)
    {
        var moveType = type == eWorkerMoveType.Clean ? eWorkerPropertyType.MoveSpeed_Clean : type == eWorkerMoveType.Repair ? eWorkerPropertyType.MoveSpeed_Repair : eWorkerPropertyType.MoveSpeed;
        return Config.getWorkerConfigData(workerID).baseMoveSpeed * (1 + MaintainerMoveSpeed() + WorkerProperty(workerID, eWorkerPropertyType.MoveSpeed, moveType));
    }

    /// <summary>
    /// Seconds a cleaning or a repair takes: GlobalConfig.deviceBrokenParam[2], shortened by the
    /// worker's work speed.
    /// </summary>
    public float GetWorkerRepairCleanSpeed(int workerID, eWorkerMoveType type)
    {
        var workType = type == eWorkerMoveType.Clean ? eWorkerPropertyType.WorkSpeed_Clean : eWorkerPropertyType.WorkSpeed_Repair;
        return ConfigDataMgr.GlobalData.deviceBrokenParam.GetOrLast(2) / (1 + WorkerProperty(workerID, eWorkerPropertyType.WorkSpeed, workType));
    }

    public string GetWorkerDialog(int workerID, eDialogStateType type)
    {
        var config = Config.getWorkerConfigData(workerID);
        switch (type)
        {
            case eDialogStateType.worker_idleInOffice: return GetDialog(config.dialogIDs_idleinoffice);
            case eDialogStateType.worker_Angry: return GetDialog(config.dialogIDs_angry);
            case eDialogStateType.worker_Happy: return GetDialog(config.dialogIDs_happy);
        }
        return null;
    }

    /// <summary>
    /// A worker sent to a job of their nature (Cleaner to dirt, ServiceMan to a breakdown) is
    /// pleased, any other is not. Returns whether they were pleased.
    /// </summary>
    public bool SetWorkerMood(Worker worker, eWorkerNatureType type, BaseDevice device)
    {
        bool bHappy = worker.config.natureType == (int)type;
        if (!GetAllWorkerData().ContainsKey(worker.ID))
            return bHappy;
        ChangeMood(worker.ID, bHappy, worker.transform);
        CheckDimission(worker.ID, device);
        return bHappy;
    }

    /// <summary>
    /// Each job done tires the worker.
    /// </summary>
    public void WorkingMood(Worker worker)
    {
        AddStatistics(eStatisticsType.WorkerRepairClean, 1);
        if (!GetAllWorkerData().ContainsKey(worker.ID))
            return;
        ChangeMood(worker.ID, false, worker.transform);
        CheckDimission(worker.ID, worker.deviceRepairOrCleaning);
    }

    public void Worker_GetMood(int workerID, int value)
    {
        var workerData = GetAllWorkerData()[workerID];
        workerData.nMood = Mathf.Clamp(workerData.nMood + value, 0, 100);
        SaveGameData();
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Update_FormOwnWorker);
    }

    /// <summary>
    /// An event pleases or upsets the workers of that nature.
    /// </summary>
    public void EventWorkerMood(eWorkerNatureType type, bool bAdd)
    {
        var listWorkerID = new List<int>();
        foreach (var pair in GetAllWorkerData())
        {
            if (Config.getWorkerConfigData(pair.Key).natureType == (int)type)
                listWorkerID.Add(pair.Key);
        }
        foreach (var workerID in listWorkerID)
        {
            var worker = UnitySingleton<GameMgr>.Ins.CurBath?.GetWorkerByID(workerID);
            ChangeMood(workerID, bAdd, worker != null ? worker.transform : null);
        }
    }

    /// <summary>
    /// Mood rises by workerMoodAdd or falls by workerMoodMinus (min;max); a GlassHeart falls by
    /// glassHeart more.
    /// </summary>
    void ChangeMood(int workerID, bool bHappy, Transform transWorker)
    {
        var global = ConfigDataMgr.GlobalData;
        var range = bHappy ? global.workerMoodAdd : global.workerMoodMinus;
        int nValue = Random.Range(range[0], range.GetOrLast(1) + 1);
        if (!bHappy && Config.getWorkerConfigData(workerID).natureType == (int)eWorkerNatureType.GlassHeart)
            nValue += global.glassHeart;
        Worker_GetMood(workerID, bHappy ? nValue : -nValue);
        if (transWorker != null)
            HUDCanvas.SetHUDMood(bHappy, nValue, transWorker);
    }

    /// <summary>
    /// Below moodLimit a worker hands in their letter with dimissionProbability percent.
    /// </summary>
    void CheckDimission(int workerID, BaseDevice device)
    {
        var global = ConfigDataMgr.GlobalData;
        if (bDimissioning || GetAllWorkerData()[workerID].nMood >= global.moodLimit || Random.Range(0, 100) >= global.dimissionProbability)
            return;
        bDimissioning = true;
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormDimission>(workerID, device);
    }
    #endregion

    #region 任务
    /// <summary>
    /// The tasks opened so far. A task opens when the one before it in sort order is claimed.
    /// </summary>
    public Dictionary<int, TaskData> DicTaskProgress { get { return CurBathData.dicTask; } }

    public TaskData TaskProgress(int taskID)
    {
        return DicTaskProgress[taskID];
    }

    /// <summary>
    /// The first open task not claimed yet, or the last one when all are claimed.
    /// </summary>
    public TaskData CurTaskProgress()
    {
        TaskData lastTask = null;
        foreach (var taskData in DicTaskProgress.Values)
        {
            if (taskData.getRewardsCount == 0)
                return taskData;
            lastTask = taskData;
        }
        return lastTask;
    }

    void OpenNextTask()
    {
        //未开启的任务中排序最前的, the earlier one on a tie
        TaskConfigData config = null;
        foreach (var taskConfig in Config.getAllTaskConfigData())
        {
            if (!DicTaskProgress.ContainsKey(taskConfig.ID) && (config == null || taskConfig.sort < config.sort))
                config = taskConfig;
        }
        if (config == null)
            return;
        // The task forms show the target for the types up to GetIncome, the count for the others.
        var taskData = new TaskData(config.ID, config.taskType <= (int)eTaskType.GetIncome ? config.target : config.targetCount, (eTaskType)config.taskType);
        DicTaskProgress[config.ID] = taskData;
        RefreshTaskProgress();
    }

    /// <summary>
    /// Counts served customers and income.
    /// </summary>
    public void SetTaskProgressByType(eTaskType type, double value = 1)
    {
        foreach (var taskData in DicTaskProgress.Values.Where(a => a.taskType == type && a.getRewardsCount == 0))
            taskData.dbProgress = Math.Min(taskData.dbTarget, taskData.dbProgress + value);
        SaveGameData();
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Main_task);
    }

    public void SetTaskProgressByDeviceID(int deviceID, int lvl)
    {
        RefreshTaskProgress();
        SaveGameData();
    }

    /// <summary>
    /// Tasks on the state of the bath are read from it: an area built, the rooms of the task's
    /// type built, the devices of the task's type at the task's level.
    /// </summary>
    void RefreshTaskProgress()
    {
        foreach (var taskData in DicTaskProgress.Values.Where(a => a.getRewardsCount == 0))
        {
            var config = Config.getTaskConfigData(taskData.nID);
            int nCount = 0;
            switch (taskData.taskType)
            {
                case eTaskType.ServeCustomer:
                case eTaskType.GetIncome:
                    continue;
                case eTaskType.UnlockArea:
                    taskData.dbProgress = GetCurAreaData((int)config.target) != null ? taskData.dbTarget : 0;
                    break;
                case eTaskType.BuildRoom_Foot:
                case eTaskType.BuildRoom_SPA:
                    foreach (var roomData in AllRooms())
                    {
                        if (Config.getRoomConfigData(roomData.nID).taskType == (int)taskData.taskType)
                            nCount++;
                    }
                    taskData.dbProgress = nCount;
                    break;
                default:
                    foreach (var roomData in AllRooms())
                    {
                        foreach (var deviceData in roomData.dictDeviceData.Values)
                        {
                            if (deviceData.nLvl >= config.target && Config.getDeviceConfigData(deviceData.nID).taskType == (int)taskData.taskType)
                                nCount++;
                        }
                    }
                    taskData.dbProgress = nCount;
                    break;
            }
            taskData.dbProgress = Math.Min(taskData.dbTarget, taskData.dbProgress);
        }
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Main_task);
    }

    /// <summary>
    /// The claim (bNormal) pays reward[0] once the task is done and opens the next task; then the
    /// ad claim pays reward[1] (or reward[0] again) once.
    /// </summary>
    public void GetTaskReward(int taskID, bool bNormal)
    {
        var taskData = TaskProgress(taskID);
        if (bNormal ? taskData.getRewardsCount != 0 || taskData.dbProgress < taskData.dbTarget : taskData.getRewardsCount != 1)
            return;
        var rewards = Config.getTaskConfigData(taskID).reward;
        var reward = bNormal ? rewards[0] : rewards.GetOrLast(1);
        taskData.getRewardsCount++;
        GetReward((int)reward[0], reward[1]);
        if (bNormal)
            OpenNextTask();
        SaveGameData();
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Main_task);
    }

    /// <summary>
    /// Type 0 is gold, any other diamonds.
    /// </summary>
    void GetReward(int nType, double dbValue)
    {
        if (nType == 0)
        {
            Gold += dbValue;
            ToolsMgr.ShowGetGoldFlyEff(dbValue);
        }
        else
        {
            Diamond += dbValue;
            ToolsMgr.ShowGetDiamondFlyEff(dbValue);
        }
    }
    #endregion

    #region 失物招领
    /// <summary>
    /// Keyed by the lost item's ID, which is its LostAndFoundConfig type (one of each at a time).
    /// A record with a customer is what the owner says they lost; it may not match the item.
    /// </summary>
    public Dictionary<int, LostData> OwnerLostProperty()
    {
        return CurBathData.dicOwnerLostProperty;
    }

    /// <summary>
    /// Drops lostAndFoundMin to lostAndFoundMax items in free spots of the bath, at most once every
    /// LostAndFoundCD seconds.
    /// </summary>
    public void UpdateLostProperty()
    {
        var gameMgr = UnitySingleton<GameMgr>.Ins;
        var bath = gameMgr.CurBath;
        var global = ConfigDataMgr.GlobalData;
        if (bath == null || gameMgr.dtLostAndFoundCD > TimeHandler.Now)
            return;
        gameMgr.dtLostAndFoundCD = TimeHandler.Now.AddSeconds(global.LostAndFoundCD);
        int nCount = Random.Range(global.lostAndFoundMin, global.lostAndFoundMax + 1);
        for (int i = 0; i < nCount; i++)
        {
            //场上没有的失物
            var listFree = new List<LostAndFoundConfigData>();
            foreach (var lostConfig in Config.getAllLostAndFoundConfigData())
            {
                if (!OwnerLostProperty().ContainsKey(lostConfig.type))
                    listFree.Add(lostConfig);
            }
            var (transParent, areaID) = bath.LostsParent();
            if (listFree.Count == 0 || transParent == null)
                break;
            var config = listFree.GetRandomChild();
            var type = (eLostAndFoundType)config.type;
            int nColor = config.color.GetRandomChild(), nTrait = config.trait.GetRandomChild();
            // The item has an owner when the customer drawn is one who loses this kind of thing.
            var customer = Config.getAllCustomerConfigData().GetRandomChild();
            LostData lostData;
            if (customer.lostfoundIDs.Contains(config.type))
            {
                // The owner may name another service area instead; 0 when there is none.
                var listOtherAreaID = new List<int>();
                foreach (var areaData in CurBathData.dicAreaData.Values)
                {
                    if (areaData.areaType < eAreaType.Hall && areaData.nID != areaID)
                        listOtherAreaID.Add(areaData.nID);
                }
                if (listOtherAreaID.Count == 0)
                    listOtherAreaID.Add(0);
                int nOtherAreaID = listOtherAreaID.GetRandomChild();
                lostData = new LostData(config.type, areaID, config.color.GetRandomChild(), config.trait.GetRandomChild(), nOtherAreaID, type);
                lostData.nCustomerID = customer.ID;
                lostData.nInfoID = customer.infoDesc.GetRandomChild();
            }
            else
            {
                lostData = new LostData(config.type, areaID, nColor, nTrait, 0, type);
            }
            OwnerLostProperty()[config.type] = lostData;
            bath.CreateLost(config.type, transParent, areaID, nColor, nTrait, type);
        }
        SaveGameData();
    }

    /// <summary>
    /// The LostMatchingConfig ID of the found item against its record: 0 without an owner,
    /// otherwise 1 plus the number of the area, colour and trait that do not match.
    /// </summary>
    public int MatchingThings(int areaID, int lostType, int color, int trait, int lostID)
    {
        var lostData = OwnerLostProperty()[lostID];
        if (lostData.nCustomerID == 0)
            return 0;
        return 1 + (areaID == lostData.nAreaID || areaID == lostData.nOtherAreaID ? 0 : 1) + (color == lostData.nColor ? 0 : 1) + (trait == lostData.nTrait ? 0 : 1);
    }

    public (eLostAndFoundResult, int, double, int) PrivateThing(int areaID, int lostType, int color, int trait, int lostID)
    {
        int nMatchID = MatchingThings(areaID, lostType, color, trait, lostID);
        var config = Config.getLostMatchingConfigData(nMatchID);
        return JudgeThing(config.privateSucceed, config.privateFail, eLostAndFoundResult.privateSucceed, eLostAndFoundResult.privateFail, nMatchID);
    }

    public (eLostAndFoundResult, int, double, int) ReturnThing(int areaID, int lostType, int color, int trait, int lostID)
    {
        int nMatchID = MatchingThings(areaID, lostType, color, trait, lostID);
        var config = Config.getLostMatchingConfigData(nMatchID);
        return JudgeThing(config.returnSucceed, config.returnFail, eLostAndFoundResult.returnSucceed, eLostAndFoundResult.returnFail, nMatchID);
    }

    /// <summary>
    /// Each outcome is chance %;eRewardType;min;max. Succeeds with the success chance, then the
    /// amount is rolled in [min, max); gold is that many seconds of the bath's income. Returns the
    /// result, the reward type, the amount and the matching ID.
    /// </summary>
    (eLostAndFoundResult, int, double, int) JudgeThing(int[] succeed, int[] fail, eLostAndFoundResult resultSucceed, eLostAndFoundResult resultFail, int nMatchID)
    {
        bool bSucceed = Random.Range(0, 100) < succeed[0];
        var outcome = bSucceed ? succeed : fail;
        double dbValue = Random.Range(outcome[2], outcome[3]) * (outcome[1] == (int)eRewardType.Coin ? BathIncomeEachMiniute() / 60d : 1d);
        return (bSucceed ? resultSucceed : resultFail, outcome[1], dbValue, nMatchID);
    }

    public void CleanOwnerLostProperty(int id)
    {
        OwnerLostProperty().Remove(id);
        SaveGameData();
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Main_lost);
        UnitySingleton<RedDotMgr>.Ins.Notify(eRedDotType.LostAndFound);
    }
    #endregion

    #region 签到 转盘 引导 功能解锁
    bool IsToday(DateTime dt)
    {
        return dt.Date == TimeHandler.Now.Date;
    }

    /// <summary>
    /// Days taken in the current round; a finished round starts again on a new day.
    /// </summary>
    int SigninDaysOfRound
    {
        get { return playerData.nSigninDays >= Config.getAllSignInConfigData().Count && !IsToday(playerData.dtSignin) ? 0 : playerData.nSigninDays; }
    }

    /// <summary>
    /// The day whose reward is today's: taken already, or to take.
    /// </summary>
    public int SigninDay { get { return IsToday(playerData.dtSignin) ? playerData.nSigninDays : SigninDaysOfRound + 1; } }

    public bool IsSigninRewardGetted(int id)
    {
        return id <= SigninDaysOfRound;
    }

    /// <summary>
    /// Pays today's reward once a day, twice over with bDouble.
    /// </summary>
    public void DoGetSigninReward(bool bDouble)
    {
        if (IsToday(playerData.dtSignin))
            return;
        int nDay = SigninDay;
        var config = Config.getSignInConfigData(nDay);
        playerData.nSigninDays = nDay;
        playerData.dtSignin = TimeHandler.Now;
        GetReward(config.rewardType, config.rewardValue * (bDouble ? 2 : 1));
        SaveGameData();
    }

    /// <summary>
    /// turnTableLimit spins a day.
    /// </summary>
    public int TurnTableAdFreeRemainTimes
    {
        get
        {
            CheckTurnTableDay();
            return playerData.nTurnTableRemainTimes;
        }
        set
        {
            CheckTurnTableDay();
            if (value < playerData.nTurnTableRemainTimes)
                playerData.bFirstTurnTableBuyed = true;
            playerData.nTurnTableRemainTimes = value;
            SaveGameData();
        }
    }

    /// <summary>
    /// After the day's first spin the others need an ad.
    /// </summary>
    public bool bFirstTurnTableBuyed
    {
        get
        {
            CheckTurnTableDay();
            return playerData.bFirstTurnTableBuyed;
        }
    }

    void CheckTurnTableDay()
    {
        if (IsToday(playerData.dtTurnTable))
            return;
        playerData.dtTurnTable = TimeHandler.Now;
        playerData.nTurnTableRemainTimes = ConfigDataMgr.GlobalData.turnTableLimit;
        playerData.bFirstTurnTableBuyed = false;
    }

    public bool IsGuideShowed(int guideID)
    {
        return playerData.listGuideShowed.Contains(guideID);
    }

    public void SetGuideDataShowed(int guideID)
    {
        if (IsGuideShowed(guideID))
            return;
        playerData.listGuideShowed.Add(guideID);
        SaveGameData();
    }

    /// <summary>
    /// No table sets a condition on a function, so every one is open.
    /// </summary>
    public bool IsFuncUnlock(eFuncUnlock func)
    {
        return true;
    }

    public void RegistFuncUnlockBtn(FuncUnlockAttachBtn btn)
    {
        btn.Refresh();
    }
    #endregion

    #region 消消乐
    int nGameLvl;   //本次进入的关卡, one more for each cleared board
    List<ItemBehaviour> listGameItem = new List<ItemBehaviour>();   //场上未消除的道具

    public double dbCurScore { get; set; }
    public double Match3DMaxScore { get { return CurBathData.dbMatch3DMaxScore; } }
    public int mComboRate { get; set; } = 1;
    public float ComboLast { get; set; }
    public int mStarCount { get; set; }
    public float mFreezeCountDown { get; set; }
    public float mGameEndCountDown { get; set; }
    /// <summary>
    /// The item waiting on the ground, and the one landing on it.
    /// </summary>
    public List<ItemBehaviour> mListGroundItem { get; } = new List<ItemBehaviour>();
    /// <summary>
    /// How much taller the screen is than the 1080x1920 layout.
    /// </summary>
    public float mAspectDelta { get { return (float)Screen.height / Screen.width - 1920f / 1080f; } }

    /// <summary>
    /// Lays out ItemPairCount[level] pairs of random items in ItemLineCount x ItemRowCount cells,
    /// ItemDeltaX/ItemDeltaZ apart and up to posRandom off, in layers when they outnumber the
    /// cells; the round lasts gameTime seconds with gameTipTimes and frozenTimes skills.
    /// </summary>
    public void startGameByLv()
    {
        var global = ConfigDataMgr.GlobalData;
        var scene = UnitySingleton<GameMgr>.Ins.mGameMatchScene;
        listGameItem.Clear();
        mListGroundItem.Clear();
        mGameEndCountDown = global.gameTime;
        mComboRate = 1;
        ComboLast = 0;
        mFreezeCountDown = 0;
        CurBathData.mDicSkill[eGameSkill.gameTip] = global.gameTipTimes[0];
        CurBathData.mDicSkill[eGameSkill.frozen] = global.frozenTimes[0];
        int nCells = global.ItemLineCount * global.ItemRowCount;
        for (int i = 0; i < global.ItemPairCount.GetOrLast(nGameLvl); i++)
        {
            var config = Config.getAllItemConfigData().GetRandomChild();
            for (int j = 0; j < 2; j++)
            {
                int n = listGameItem.Count;
                var goItem = UnitySingleton<ResMgr>.Ins.GetResourceInstantiate(config.ModelName, scene.transParent, ResouceType.Match3DItem);
                goItem.GetOrAddComponent<Rigidbody>();
                var item = goItem.GetOrAddComponent<ItemBehaviour>();
                item.mItemID = config.ItemID;
                float x = (n % nCells % global.ItemRowCount - (global.ItemRowCount - 1) / 2f) * global.ItemDeltaX;
                float z = (n % nCells / global.ItemRowCount - (global.ItemLineCount - 1) / 2f) * global.ItemDeltaZ;
                goItem.transform.localPosition = new Vector3(x + Random.Range(-global.posRandom, global.posRandom), 1 + n / nCells, z + Random.Range(-global.posRandom, global.posRandom));
                listGameItem.Add(item);
            }
        }
    }

    /// <summary>
    /// A cleared board starts the next level: FormGame starts the round again on the restart message.
    /// </summary>
    public void restartGame()
    {
        nGameLvl++;
        Singleton<MsgMgr>.Ins.Publish(GameMsg.UPDATE_GAME_RESTART);
    }

    //场上的道具都消除了
    public bool IsGameSuc()
    {
        return listGameItem.Count == 0;
    }

    /// <summary>
    /// Only an item waiting alone on the ground can be matched.
    /// </summary>
    public bool isItemGetPair(int itemID)
    {
        return mListGroundItem.Count == 1 && mListGroundItem[0].mItemID == itemID;
    }

    /// <summary>
    /// Takes the matched pair of this kind off the board: the items on the ground, or, when none of
    /// this kind is there, every item of the kind, which the magnet draws all together.
    /// </summary>
    public void removeItem(int itemID)
    {
        bool bOnGround = mListGroundItem.Count > 0 && mListGroundItem[0].mItemID == itemID;
        List<ItemBehaviour> listRemove = new List<ItemBehaviour>();
        foreach (var item in listGameItem)
        {
            if (item.mItemID == itemID && (!bOnGround || mListGroundItem.Contains(item)))
                listRemove.Add(item);
        }
        foreach (var item in listRemove)
        {
            listGameItem.Remove(item);
            UnityEngine.Object.Destroy(item.gameObject);
        }
    }

    public int getSkillCount(eGameSkill skill)
    {
        return CurBathData.mDicSkill.TryGetValue(skill, out int nCount) ? nCount : 0;
    }

    /// <summary>
    /// frozen stops the clock for frozenTimes[1] seconds; gameTip draws the pair of the waiting
    /// item (or of any item) into the magnet over gameTipTimes[1] seconds. A second value missing,
    /// the first stands for it.
    /// </summary>
    public void useSkill(eGameSkill skill)
    {
        var global = ConfigDataMgr.GlobalData;
        if (getSkillCount(skill) <= 0 || listGameItem.Count == 0)
            return;
        CurBathData.mDicSkill[skill]--;
        if (skill == eGameSkill.frozen)
        {
            mFreezeCountDown += global.frozenTimes.GetOrLast(1);
            return;
        }
        var scene = UnitySingleton<GameMgr>.Ins.mGameMatchScene;
        float fTime = global.gameTipTimes.GetOrLast(1);
        int nItemID = mListGroundItem.Count > 0 ? mListGroundItem[0].mItemID : listGameItem.GetRandomChild().mItemID;
        scene.mSkillMag.SetActive(true);
        foreach (var item in listGameItem)
        {
            if (item.mItemID == nItemID)
                scene.doSkillMag(item, fTime);
        }
        ToolsMgr.Timer(fTime * 2 + 0.1f, () =>
        {
            scene.mSkillMag.SetActive(false);
            if (IsGameSuc())
                restartGame();
        });
    }
    #endregion
}
