using System;
using System.IO;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Xunit;

// The engine stand-in and the save folder are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameDataMgrTests
{
    static void Play(params string[] steps) { Fresh.Play(typeof(GameDataMgrTests), steps); }

    static GameDataMgr Data { get { return Singleton<GameDataMgr>.Ins; } }
    static ConfigDataMgr Config { get { return ConfigDataMgr.Ins; } }
    static GlobalConfigData Global { get { return ConfigDataMgr.GlobalData; } }
    static FormMgr Forms { get { return UnitySingleton<FormMgr>.Ins; } }

    /// <summary>
    /// What scene 1 and FormStart do before the bath: the UI root with GameMgr, the HUD, the clock,
    /// the data.
    /// </summary>
    static void Start()
    {
        StandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        var root = new GameObject("UIRoot");
        var gameMgr = root.AddComponent<GameMgr>();
        gameMgr.gameSetting = root.AddComponent<GameSetting>();
        gameMgr.uiCanvas = root.AddComponent<Canvas>();
        var transHUD = new GameObject("HUDCanvas", typeof(CanvasGroup)).transform;
        var transRoot = new GameObject("Root").transform;
        transRoot.SetParent(transHUD);
        foreach (var strLayer in new[] { "UI", "HUD", "Guide" })
            new GameObject(strLayer).transform.SetParent(transRoot);
        transHUD.gameObject.AddComponent<HUDCanvas>().transRoot = transRoot;
        TimeHandler.Init(null);
        Data.Init(null);
    }

    [Fact]
    public void NewGameFromTheConfigThenBuildAndUpgradeTakeTheirCost() { Play(nameof(NewGameBuildUpgrade)); }

    static object NewGameBuildUpgrade(object _)
    {
        Start();
        // The free areas with their initial rooms; a room holds all its devices, the initial ones built.
        var bathConfig = Config.getBathConfigData(Data.SceneID);
        Assert.Equal(bathConfig.ownAreaIDs.Where(a => Config.getAreaConfigData(a).buildCost == 0 && Config.getAreaConfigData(a).limit == 0), Data.CurBathData.dicAreaData.Keys);
        var areaConfig = Config.getAreaConfigData(Data.CurBathData.dicAreaData.Keys.First());
        var roomConfig = Config.getRoomConfigData(areaConfig.initRoomIDs[0]);
        Assert.Equal(roomConfig.ownDeviceIDs.Select(a => roomConfig.initDeviceID.Contains(a) ? 1 : 0), roomConfig.ownDeviceIDs.Select(a => Data.GetDeviceData(areaConfig.ID, roomConfig.ID, a).nLvl));
        Assert.Equal(0, Data.Gold);

        // An area short of stars, a room short of gold; with the gold the room is built and paid.
        var lockedArea = Config.getAllAreaConfigData().First(a => a.limit > 0);
        Assert.Equal((false, eResultType.Fail_Lack_Star), Data.CanBuildRoomOrArea(lockedArea.ID, 0));
        var newRoom = Config.getRoomConfigData(areaConfig.ownRoomID.First(a => Config.getRoomConfigData(a).limit == 0 && Data.GetRoomData(areaConfig.ID, a) == null));
        Data.BuildRoom(areaConfig.ID, newRoom.ID);
        Assert.Null(Data.GetRoomData(areaConfig.ID, newRoom.ID));
        Assert.Equal(eResultType.Fail_Lack_Gold, Data.IsRoomCanUnlock(areaConfig.ID, newRoom.ID));
        Data.Gold += newRoom.buildCost + 1000;
        Data.BuildRoom(areaConfig.ID, newRoom.ID);
        Assert.NotNull(Data.GetRoomData(areaConfig.ID, newRoom.ID));
        Assert.Equal(1000, Data.Gold);

        // A device too dear is refused; built, it gives the exp the form shows and counts in the room.
        int deviceID = roomConfig.ownDeviceIDs.First(a => !roomConfig.initDeviceID.Contains(a));
        var lvlConfig = Data.GetDeviceNextLvlConfig(areaConfig.ID, roomConfig.ID, deviceID);
        var (nNow, nTotal) = Data.RoomProgress(areaConfig.ID, roomConfig.ID);
        Data.Gold -= 1000 - lvlConfig.lvlupCosts + 1;
        Assert.Equal(eResultType.Fail_Lack_Gold, Data.IsDeviceCanLvlUp(areaConfig.ID, roomConfig.ID, deviceID));
        Assert.False(Data.DeviceLvlUp(areaConfig.ID, roomConfig.ID, deviceID));
        Data.Gold += 1;
        Assert.True(Data.DeviceLvlUp(areaConfig.ID, roomConfig.ID, deviceID));
        Assert.Equal(lvlConfig, Data.GetDeviceCurLvlConfig(areaConfig.ID, roomConfig.ID, deviceID));
        Assert.Equal((nNow + 1, nTotal), Data.RoomProgress(areaConfig.ID, roomConfig.ID));
        Assert.Equal(lvlConfig.exp, Data.Exp);
        int starDeviceID = roomConfig.initDeviceID.First(a => Data.GetDeviceNextLvlConfig(areaConfig.ID, roomConfig.ID, a).starLimit > Data.OwnStar);
        Data.Gold += 1e6;
        Assert.Equal(eResultType.Fail_Lack_Star, Data.IsDeviceCanLvlUp(areaConfig.ID, roomConfig.ID, starDeviceID));

        // Exp up to the first star's cap raises the star.
        var devices = Data.CurBathData.dicAreaData.Values.SelectMany(a => a.dicRoomData.Values.SelectMany(r => r.dictDeviceData.Keys.Select(d => (a.nID, r.nID, d))));
        while (Data.OwnStar == 0)
        {
            var (nArea, nRoom, nDevice) = devices.First(a => Data.IsDeviceCanLvlUp(a.Item1, a.Item2, a.Item3) == eResultType.Success);
            Data.DeviceLvlUp(nArea, nRoom, nDevice);
        }
        Assert.True(Data.bShowStarEff);
        Assert.Equal(eResultType.Success, Data.IsDeviceCanLvlUp(areaConfig.ID, roomConfig.ID, starDeviceID));
        return null;
    }

    [Fact]
    public void SaveAndLoadGiveBackTheProgressWithItsDays() { Play(nameof(MakeProgress), nameof(FindProgress)); }

    static readonly Day pastDay = new Day(2020, 100);

    /// <summary>
    /// Gold, diamonds, rooms, a task's count and statistics of two days, as the game holds them.
    /// </summary>
    static double[] Progress()
    {
        var today = TimeHandler.Now.GetDay();
        return new[] { Data.Gold, Data.Diamond, Data.CurBathData.dicAreaData.Values.Sum(a => a.dicRoomData.Count), Data.CurTaskProgress().dbProgress,
            Data.GetStatisticsOfDay(today, eStatisticsType.Income), Data.GetStatisticsOfDay(pastDay, eStatisticsType.Income) };
    }

    static object MakeProgress(object _)
    {
        Start();
        Data.Gold += 500;
        Data.Diamond += 7;
        Data.BuildRoom(1, Config.getAreaConfigData(1).ownRoomID[1]);
        Data.AddStatistics(eStatisticsType.Income, 3);
        Data.CurBathData.dicStatistics[pastDay] = new System.Collections.Generic.Dictionary<int, double> { { (int)eStatisticsType.Income, 9 } };
        Data.SetTaskProgressByType(eTaskType.ServeCustomer);
        var progress = Progress();
        Application.Quit();
        return progress;
    }

    static object FindProgress(object progress)
    {
        Start();
        Assert.Equal((double[])progress, Progress());
        Assert.Equal(new double[] { 3, 9 }, ((double[])progress).Skip(4));
        return null;
    }

    [Fact]
    public void WorkersAreHiredFromTheCandidatesLevelUpForGoldAndQuitWhenUnhappy() { Play(nameof(Workers)); }

    static object Workers(object _)
    {
        Start();
        var candidates = Data.GetCurWorkerDataFindJob().Keys.ToList();
        Assert.NotEmpty(candidates);
        Assert.All(candidates, a => Assert.True(Config.getWorkerConfigData(a).unlockStar <= Data.OwnStar));
        int workerID = candidates[0];
        Assert.Equal(eResultType.Success, Data.HireAWorker(workerID));
        Assert.Equal(eResultType.Fail, Data.HireAWorker(workerID));
        Assert.Equal(1, Data.GetAllWorkerData()[workerID].nLvl);

        double dbCost = Data.GetWorkerCurLvlConfig(workerID).lvlupCosts;
        Assert.Equal(eResultType.Fail_Lack_Gold, Data.DoWorkerLvlup(workerID));
        Data.Gold += dbCost;
        Assert.Equal(eResultType.Success, Data.DoWorkerLvlup(workerID));
        Assert.Equal((2, 0d), (Data.GetAllWorkerData()[workerID].nLvl, Data.Gold));

        // Sent to jobs against their nature, mood falls until the letter of resignation comes.
        var worker = new GameObject("Worker").AddComponent<Worker>();
        worker.config = Config.getWorkerConfigData(workerID);
        worker.ID = workerID;
        var otherNature = worker.config.natureType == (int)eWorkerNatureType.Cleaner ? eWorkerNatureType.ServiceMan : eWorkerNatureType.Cleaner;
        while (!Data.bDimissioning)
            Assert.False(Data.SetWorkerMood(worker, otherNature, null));
        Assert.True(Data.GetAllWorkerData()[workerID].nMood < Global.moodLimit);
        Assert.Equal(workerID, (int)UnityEngine.Object.FindObjectOfType<FormDimission>().param[0]);
        return null;
    }

    [Fact]
    public void TaskProgressCountsAndItsRewardIsPaidOnceThenByAd() { Play(nameof(Tasks)); }

    static object Tasks(object _)
    {
        Start();
        // The first task asks for a device of its kind at a level: upgraded as the device form does.
        var task = Data.CurTaskProgress();
        var config = Config.getTaskConfigData(task.nID);
        Assert.Equal(0, task.dbProgress);
        var room = Data.CurBathData.dicAreaData.Values.SelectMany(a => a.dicRoomData.Values.Select(r => (a.nID, r)))
            .First(a => a.r.dictDeviceData.Keys.Any(d => Config.getDeviceConfigData(d).taskType == config.taskType));
        int deviceID = room.r.dictDeviceData.Keys.First(d => Config.getDeviceConfigData(d).taskType == config.taskType);
        Data.Gold += 1e6;
        while (room.r.dictDeviceData[deviceID].nLvl < config.target && Data.DeviceLvlUp(room.nID, room.r.nID, deviceID))
            Data.SetTaskProgressByDeviceID(deviceID, room.r.dictDeviceData[deviceID].nLvl);
        Assert.Equal(task.dbTarget, task.dbProgress);

        double dbGold = Data.Gold, dbDiamond = Data.Diamond;
        Data.GetTaskReward(task.nID, true);
        Data.GetTaskReward(task.nID, true);
        Data.GetTaskReward(task.nID, false);
        Data.GetTaskReward(task.nID, false);
        var rewards = new[] { config.reward[0], config.reward[Math.Min(1, config.reward.Length - 1)] };
        Assert.Equal(dbGold + rewards.Where(a => a[0] == 0).Sum(a => a[1]), Data.Gold);
        Assert.Equal(dbDiamond + rewards.Where(a => a[0] != 0).Sum(a => a[1]), Data.Diamond);
        Assert.Equal(2, task.getRewardsCount);

        // The claim opened the next task, which counts what it asks for.
        var next = Data.CurTaskProgress();
        Assert.NotEqual(task.nID, next.nID);
        Data.SetTaskProgressByType(next.taskType, 2);
        Assert.Equal(Math.Min(2, next.dbTarget), next.dbProgress);
        return null;
    }

    [Fact]
    public void LostItemsReturnedOrKeptPayAndChargeAsTheMatchingConfigSays() { Play(nameof(LostAndFound)); }

    static object LostAndFound(object _)
    {
        Start();
        var customer = Config.getAllCustomerConfigData().First(a => a.lostfoundIDs.Length > 0);
        int nType = customer.lostfoundIDs[0];
        var lostConfig = Config.getLostAndFoundConfigData(nType);
        // The owner describes the item as it is (match 1); an ownerless one is kept (match 0); one
        // whose colour and trait differ from the owner's word is returned (match 3).
        Judge(Lost(nType, customer.ID, lostConfig.color[0], lostConfig.trait[0]), lostConfig.color[0], lostConfig.trait[0], true, 1);
        Judge(Lost(nType, 0, lostConfig.color[0], lostConfig.trait[0]), lostConfig.color[0], lostConfig.trait[0], false, 0);
        Judge(Lost(nType, customer.ID, lostConfig.color[0], lostConfig.trait[0]), lostConfig.color[1], lostConfig.trait[1], true, 3);
        return null;
    }

    static LostData Lost(int nType, int nCustomerID, int nColor, int nTrait)
    {
        var lostData = new LostData(nType, 1, nColor, nTrait, 0, (eLostAndFoundType)nType);
        lostData.nCustomerID = nCustomerID;
        lostData.nInfoID = nCustomerID > 0 ? Config.getCustomerConfigData(nCustomerID).infoDesc[0] : 0;
        Data.OwnerLostProperty()[nType] = lostData;
        return lostData;
    }

    /// <summary>
    /// Finds the item with this colour and trait, returns or keeps it, and takes what the result
    /// form offers: the reward or the penalty of the outcome LostMatchingConfig[nMatchID] gives.
    /// </summary>
    static void Judge(LostData lostData, int nColor, int nTrait, bool bReturn, int nMatchID)
    {
        var formFound = Forms.pushPopForm<FormFound>(lostData.nAreaID, lostData.nID, nColor, nTrait, lostData.type);
        if (bReturn) formFound.OnClickReturn(); else formFound.OnClickPrivate();
        var formResult = UnityEngine.Object.FindObjectOfType<FormReturnOrPrivate>();
        var result = (eLostAndFoundResult)formResult.param[0];
        var (nRewardType, dbValue) = ((int)formResult.param[1], (double)formResult.param[2]);
        var config = Config.getLostMatchingConfigData(nMatchID);
        var outcome = result == eLostAndFoundResult.returnSucceed ? config.returnSucceed : result == eLostAndFoundResult.returnFail ? config.returnFail
            : result == eLostAndFoundResult.privateSucceed ? config.privateSucceed : config.privateFail;
        double dbRate = nRewardType == 0 ? Data.BathIncomeEachMiniute() / 60 : 1;
        Assert.Equal(outcome[1], nRewardType);
        Assert.InRange(dbValue, outcome[2] * dbRate, outcome[3] * dbRate);
        Assert.Equal(bReturn, result == eLostAndFoundResult.returnSucceed || result == eLostAndFoundResult.returnFail);

        Func<double> balance = () => nRewardType == 0 ? Data.Gold : Data.Diamond;
        double dbBefore = balance();
        if (result == eLostAndFoundResult.returnSucceed) formResult.OnClickReturnSucceed();
        else if (result == eLostAndFoundResult.privateSucceed) formResult.OnClickPrivateSucceed();
        else if (result == eLostAndFoundResult.returnFail) formResult.OnClickReturnPenalty();
        else formResult.OnClickPrivatePenalty();
        bool bSucceed = result == eLostAndFoundResult.returnSucceed || result == eLostAndFoundResult.privateSucceed;
        Assert.Equal(dbBefore + (bSucceed ? dbValue : -dbValue), balance(), 6);
        Assert.False(Data.OwnerLostProperty().ContainsKey(lostData.nID));
    }

    [Fact]
    public void SigninRewardIsPaidOnceADay() { Play(nameof(Signin)); }

    static object Signin(object _)
    {
        Start();
        var days = Config.getAllSignInConfigData();
        Assert.Equal((1, false), (Data.SigninDay, Data.IsSigninRewardGetted(1)));
        Data.DoGetSigninReward(false);
        Data.DoGetSigninReward(false);
        Assert.Equal(days[0].rewardValue, days[0].rewardType == 0 ? Data.Gold : Data.Diamond);
        Assert.Equal((1, true, false), (Data.SigninDay, Data.IsSigninRewardGetted(1), Data.IsSigninRewardGetted(2)));

        // The next day pays the second day's reward, twice over with bDouble.
        double dbGold = Data.Gold, dbDiamond = Data.Diamond;
        StandIn.FrameSeconds = 24 * 3600;
        StandIn.Step();
        Assert.Equal((2, false), (Data.SigninDay, Data.IsSigninRewardGetted(2)));
        Data.DoGetSigninReward(true);
        Assert.Equal(2 * days[1].rewardValue, days[1].rewardType == 0 ? Data.Gold - dbGold : Data.Diamond - dbDiamond);
        return null;
    }

    [Fact]
    public void MiniGameScoresAPairFreezesAndEndsWhenTheTimeIsUp() { Play(nameof(MiniGame)); }

    static object MiniGame(object _)
    {
        Start();
        var match = new GameObject("MatchScene").AddComponent<MatchSceneBehaviour>();
        Func<string, Transform, Transform> child = (name, parent) => { var t = new GameObject(name).transform; t.SetParent(parent); return t; };
        match.mGround = child("Ground", match.transform).gameObject;
        match.mGroundPart = new[] { child("GroundPart0", match.mGround.transform), child("GroundPart1", match.mGround.transform) };
        match.mGroundMoveAnim = match.mGround.AddComponent<Animation>();
        match.listBlock = new[] { child("BlockLeft", match.transform), child("BlockRight", match.transform) };
        match.mSkillMag = child("SkillMag", match.transform).gameObject;
        match.transParent = child("Items", match.transform);
        UnitySingleton<GameMgr>.Ins.mGameMatchScene = match;
        Data.EnterGameInit();
        Forms.pushForm<FormGame>();
        var items = match.transParent.GetComponentsInChildren<ItemBehaviour>().ToList();
        Assert.Equal(2 * Global.ItemPairCount[0], items.Count);

        // An item lands; another kind does not pair with it, its twin does, and the pair scores.
        var first = items[0];
        var twin = items.First(a => a != first && a.mItemID == first.mItemID);
        first.doHintGround();
        Assert.False(Data.isItemGetPair(items.First(a => a.mItemID != first.mItemID).mItemID));
        twin.doHintGround();
        StandIn.Run(1);
        Assert.Equal(items.Count - 2, match.transParent.GetComponentsInChildren<ItemBehaviour>().Length);
        Assert.Equal(Global.addBase[0], Data.dbCurScore);
        Assert.Equal(2, Data.mComboRate);

        // Frozen, the clock stands; then the round ends and the result shows the score.
        float fLeft = Data.mGameEndCountDown;
        Data.useSkill(eGameSkill.frozen);
        Assert.Equal(Global.frozenTimes[0] - 1, Data.getSkillCount(eGameSkill.frozen));
        StandIn.Run(Data.mFreezeCountDown - 0.1f);
        Assert.Equal(fLeft, Data.mGameEndCountDown);
        StandIn.Run(fLeft + 1);
        var formResult = UnityEngine.Object.FindObjectOfType<FormMatch3DResult>();
        Assert.True(formResult != null && formResult.gameObject.activeSelf);
        Assert.Equal(Global.addBase[0], Data.Match3DMaxScore);
        return null;
    }
}
