using System;
using System.Collections.Generic;
using Tool.Database;
using UniRx;

/// <summary>
/// The player's progress and the rules that change it.
/// </summary>
public class GameDataMgr : Singleton<GameDataMgr>
{
    PlayerData playerData = new PlayerData();
    Subject<double> subjectGold = new Subject<double>();
    Subject<double> subjectDiamond = new Subject<double>();

    #region 存档
    public void Init(Action onComplete) { onComplete?.Invoke(); }
    public void EnterGameInit() { }
    public void SaveGameData() { }
    public PlayerData GetPlayerDataFromJson(string json) { return null; }
    public bool IsNewerVersionData(PlayerData data) { return false; }
    public void SavePlayerDataToCloud(Action<eSDKResultType> onResult) { }
    #endregion

    #region 玩家数据
    public int SceneID { get { return playerData.nSceneID; } }
    public Dictionary<int, BathData> ListBathData { get { return playerData.dicBathData; } }
    public BathData CurBathData { get { return null; } }
    public double Gold { get; set; }
    public double Diamond { get; set; }
    public IObservable<double> OnGetGold { get { return subjectGold; } }
    public IObservable<double> OnGetDiamond { get { return subjectDiamond; } }
    public double Exp { get { return 0; } }
    public int OwnStar { get { return 0; } }
    public bool bShowStarEff { get; private set; }
    public bool IsRemoveAd { get { return playerData.bRemoveAd; } }
    public bool IsGameBGMOpen { get { return playerData.bGameBGMOpen; } set { playerData.bGameBGMOpen = value; } }
    public bool IsGameSoundOpen { get { return playerData.bGameSoundOpen; } set { playerData.bGameSoundOpen = value; } }
    public int ServiceCustomerCount { get; set; }
    public DateTime LostFound_RefreshTime { get; set; }
    #endregion

    #region 区域 房间 设备
    public AreaData GetCurAreaData(eAreaType areaType) { return null; }
    public AreaData GetCurAreaData(int areaID) { return null; }
    public RoomData GetRoomData(int areaID, int roomID) { return null; }
    public DeviceData GetDeviceData(int areaID, int roomID, int deviceID) { return null; }
    public bool IsAreaUnlock(eAreaType areaType) { return false; }
    public bool IsAreaCanBuild(int areaID) { return false; }
    public (bool, eResultType) CanBuildRoomOrArea(int areaID, int roomID) { return (false, eResultType.Fail); }
    public void BuildArea(int areaID, bool bCheckCost = true) { }
    public void BuildRoom(int areaID, int roomID, bool bCheckCost = true) { }
    public eResultType IsRoomCanUnlock(int areaID, int roomID) { return eResultType.Fail; }
    public bool IsDeviceUnlock(int areaID, int roomID, int deviceID) { return false; }
    public eResultType IsDeviceCanLvlUp(int areaID, int roomID, int deviceID) { return eResultType.Fail; }
    public bool DeviceLvlUp(int areaID, int roomID, int deviceID) { return false; }
    public int GetDeviceMaxLvl(int deviceID) { return 0; }
    public DeviceLvlConfigData GetDeviceCurLvlConfig(int areaID, int roomID, int deviceID) { return null; }
    public DeviceLvlConfigData GetDeviceNextLvlConfig(int areaID, int roomID, int deviceID) { return null; }
    public (int, int) RoomProgress(int areaID, int roomID) { return (0, 0); }
    public (double, float) NextDeviceLvlIncome(int areaID, int roomID, int deviceID) { return (0, 0); }
    #endregion

    #region 经营
    public double RoomIncomeEachPerson(int areaID, int roomID) { return 0; }
    public double RoomIncomeEachPerson(int areaID, int roomID, int deviceID) { return 0; }
    public double RoomIncomeEachMiniute(int areaID, int roomID) { return 0; }
    public double AreaIncomeEachMinute(int areaID) { return 0; }
    public double BathIncomeEachMiniute() { return 0; }
    public float ServiceTime(int areaID, int roomID) { return 0; }
    public float AreaServiceTime(int areaID) { return 0; }
    public int Capacity(eRoomPropertyType type) { return 0; }
    public float Ridership() { return 0; }
    public int GetBathMaxCustomerCount() { return 0; }
    public float MaintainerMoveSpeed() { return 0; }
    public float GetCustomerMoveSpeed(int customerID) { return 0; }
    public string GetCustomerDialog(int customerID, eDialogStateType type) { return ""; }
    #endregion

    #region 统计
    public void AddStatistics(eStatisticsType type, double value) { }
    public double GetStatisticsAll(eStatisticsType type) { return 0; }
    public double GetStatisticsOfDay(Day day, eStatisticsType type) { return 0; }
    #endregion

    #region 员工
    public bool bDimissioning { get; set; }
    public int JobRefreshNum { get { return 0; } }
    public DateTime JobRefreshTime { get { return DateTime.MinValue; } }
    public Dictionary<int, WorkerData> GetCurWorkerDataFindJob() { return new Dictionary<int, WorkerData>(); }
    public void RefreshJob(bool bFree) { }
    public eResultType HireAWorker(int workerID) { return eResultType.Fail; }
    public Dictionary<int, WorkerData> GetAllWorkerData() { return new Dictionary<int, WorkerData>(); }
    public eResultType DoWorkerLvlup(int workerID) { return eResultType.Fail; }
    public WorkerLvlConfigData GetWorkerCurLvlConfig(int workerID) { return null; }
    public int GetWorkerMaxLvl(int workerID) { return 0; }
    public List<(WorkerPropertyConfigData, int)> GetWorkerProperty(int workerID, int lvl) { return new List<(WorkerPropertyConfigData, int)>(); }
    public void LeaveAWorker(int workerID) { }
    public bool SetWorkerMood(Worker worker, eWorkerNatureType type, BaseDevice device) { return false; }
    public void WorkingMood(Worker worker) { }
    public void Worker_GetMood(int workerID, int value) { }
    public void EventWorkerMood(eWorkerNatureType type, bool bAdd) { }
    public float GetWorkerMoveSpeed(int workerID, eWorkerMoveType type) { return 0; }
    public float GetWorkerRepairCleanSpeed(int workerID, eWorkerMoveType type) { return 0; }
    public string GetWorkerDialog(int workerID, eDialogStateType type) { return ""; }
    #endregion

    #region 任务
    public Dictionary<int, TaskData> DicTaskProgress { get { return new Dictionary<int, TaskData>(); } }
    public TaskData TaskProgress(int taskID) { return null; }
    public TaskData CurTaskProgress() { return null; }
    public void SetTaskProgressByType(eTaskType type, double value = 1) { }
    public void SetTaskProgressByDeviceID(int deviceID, int lvl) { }
    public void GetTaskReward(int taskID, bool bNormal) { }
    #endregion

    #region 失物招领
    public void UpdateLostProperty() { }
    public Dictionary<int, LostData> OwnerLostProperty() { return new Dictionary<int, LostData>(); }
    public int MatchingThings(int areaID, int lostType, int color, int trait, int lostID) { return 0; }
    public (eLostAndFoundResult, int, double, int) PrivateThing(int areaID, int lostType, int color, int trait, int lostID) { return (eLostAndFoundResult.privateFail, 0, 0, 0); }
    public (eLostAndFoundResult, int, double, int) ReturnThing(int areaID, int lostType, int color, int trait, int lostID) { return (eLostAndFoundResult.returnFail, 0, 0, 0); }
    public void CleanOwnerLostProperty(int id) { }
    #endregion

    #region 签到 转盘 引导 功能解锁
    public int SigninDay { get { return 1; } }
    public bool IsSigninRewardGetted(int id) { return false; }
    public void DoGetSigninReward(bool bDouble) { }
    public int TurnTableAdFreeRemainTimes { get; set; }
    public bool bFirstTurnTableBuyed { get { return false; } }
    public bool IsGuideShowed(int guideID) { return false; }
    public void SetGuideDataShowed(int guideID) { }
    public bool IsFuncUnlock(eFuncUnlock func) { return true; }
    public void RegistFuncUnlockBtn(FuncUnlockAttachBtn btn) { }
    #endregion

    #region 消消乐
    public double dbCurScore { get; set; }
    public double Match3DMaxScore { get { return 0; } }
    public int mComboRate { get; set; } = 1;
    public float ComboLast { get; set; }
    public int mStarCount { get; set; }
    public float mFreezeCountDown { get; set; }
    public float mGameEndCountDown { get; set; }
    public List<ItemBehaviour> mListGroundItem { get; } = new List<ItemBehaviour>();
    public float mAspectDelta { get { return 0; } }
    public void startGameByLv() { }
    public void restartGame() { }
    public bool IsGameSuc() { return false; }
    public bool isItemGetPair(int itemID) { return false; }
    public void removeItem(int itemID) { }
    public int getSkillCount(eGameSkill skill) { return 0; }
    public void useSkill(eGameSkill skill) { }
    #endregion
}
