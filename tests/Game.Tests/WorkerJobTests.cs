using System;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The worker jobs played as the player reaches them: the forms' handlers, the bath's workers and
/// devices, what the forms show and GameDataMgr holds.
/// </summary>
public class WorkerJobTests
{
    static GameDataMgr Data { get { return Singleton<GameDataMgr>.Ins; } }
    static ConfigDataMgr Config { get { return ConfigDataMgr.Ins; } }
    static GlobalConfigData Global { get { return ConfigDataMgr.GlobalData; } }
    static Bath CurBath { get { return UnitySingleton<GameMgr>.Ins.CurBath; } }

    /// <summary>The active Ts in the loaded scenes, in hierarchy order (list cells in list order).</summary>
    static T[] Shown<T>() where T : Component
    {
        return Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects())
            .SelectMany(go => go.GetComponentsInChildren<T>()).ToArray();
    }

    /// <summary>Runs the game frame by frame until done, for at most a few minutes of game time.</summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < 10000);
            StandIn.Step();
        }
    }

    /// <summary>Hires the first candidate from the main screen's worker button, paying as the player would.</summary>
    static int Hire()
    {
        Fresh.Tap<FormMain>("OnClickWorkerEvent");
        Fresh.Tap<FormWorkerEvent>("OnClickGo");
        int workerID = Data.GetCurWorkerDataFindJob().Keys.First();
        Data.Gold += Config.getWorkerConfigData(workerID).hireCost[1];
        Shown<WorkerFindJobSlot>()[0].OnClickHireWorker();
        StandIn.Step();
        Fresh.Tap<FormGetWorker>("OnCloseBtn");
        StandIn.Run(1);
        return workerID;
    }

    /// <summary>Guests (and the bath's customers) use the device until, as BaseDevice's rule says, a use breaks it or dirties it.</summary>
    static BaseDevice Break(int nAreaID, int nRoomID, int nDeviceID)
    {
        var device = CurBath.GetDeviceByID(nAreaID, nRoomID, nDeviceID);
        var guest = new GameObject("guest").AddComponent<BaseMan>();
        while (!device.IsBrokenOrDirty)
        {
            Until(() => device.GetIdlePt() != null || device.IsBrokenOrDirty);
            var pt = device.GetIdlePt();
            if (pt == null)
                continue;
            device.EnterAMan(guest, pt);
            device.LeaveAMan(guest);
        }
        Assert.Null(device.GetIdlePt());
        return device;
    }

    [Fact]
    public void HiringChargesTheCandidateAndBringsTheWorkerIntoTheBathAndRefreshesCostDiamondsThenVideos()
    {
        Fresh.Play(typeof(WorkerJobTests), nameof(HireAndRefresh), nameof(WorkerFromTheSave));
    }

    static object HireAndRefresh(object _)
    {
        Fresh.Boot();
        Fresh.Tap<FormMain>("OnClickWorkerEvent");
        Assert.True(Fresh.Newest<FormWorkerEvent>().go_NoWorker.activeSelf);
        Fresh.Tap<FormWorkerEvent>("OnClickGo");
        var form = Fresh.Newest<FormWorkerFindJob>();
        var candidates = Data.GetCurWorkerDataFindJob().Keys.ToList();
        Assert.Equal(candidates.Select(a => Localization.Get(Config.getWorkerConfigData(a).name)), Shown<WorkerFindJobSlot>().Select(a => a.txtName.text));
        Assert.Equal(string.Format(Localization.Get("str_jobUpdate1"), ToolsMgr.GetDeltaTimeStrFromNow(Data.JobRefreshTime)), form.txt_Time.text);

        // Without the diamonds nothing changes; the first paid refreshes take diamonds, then videos.
        Fresh.Tap<FormWorkerFindJob>("OnClickRefreshDiamond");
        Assert.Equal(0, Data.JobRefreshNum);
        int nDiamondRefresh = Global.jobRefreshTime[0] + 1;
        Data.Diamond += Global.jobRefreshCost * nDiamondRefresh;
        for (int i = 0; i < nDiamondRefresh; i++)
        {
            Assert.True(form.go_BtnDiamond.activeSelf);
            Fresh.Tap<FormWorkerFindJob>("OnClickRefreshDiamond");
        }
        Assert.Equal((0d, nDiamondRefresh), (Data.Diamond, Data.JobRefreshNum));
        Assert.True(form.go_BtnAds.activeSelf && !form.go_BtnDiamond.activeSelf);
        Fresh.Tap<FormWorkerFindJob>("OnClickRefreshAds");
        Assert.Equal(nDiamondRefresh + 1, Data.JobRefreshNum);

        // A candidate short of gold is not hired; paid, the worker joins, shown in FormGetWorker.
        int workerID = Data.GetCurWorkerDataFindJob().Keys.First();
        var config = Config.getWorkerConfigData(workerID);
        Data.Gold += config.hireCost[1] - 1;
        Shown<WorkerFindJobSlot>()[0].OnClickHireWorker();
        StandIn.Step();
        Assert.Null(Fresh.Newest<FormGetWorker>());
        Data.Gold += 1;
        Shown<WorkerFindJobSlot>()[0].OnClickHireWorker();
        StandIn.Step();
        Assert.Equal((0d, Localization.Get(config.name)), (Data.Gold, Fresh.Newest<FormGetWorker>().txt_Name.text));
        Fresh.Tap<FormGetWorker>("OnCloseBtn");
        StandIn.Run(1);
        Assert.Equal(new[] { workerID }, Data.GetAllWorkerData().Keys);
        Assert.DoesNotContain(workerID, Data.GetCurWorkerDataFindJob().Keys);
        Assert.Equal(new[] { workerID }, CurBath.listWorkers.Select(a => a.ID));
        return workerID;
    }

    static object WorkerFromTheSave(object workerID)
    {
        Fresh.Boot();
        Assert.Equal(new[] { (int)workerID }, CurBath.listWorkers.Select(a => a.ID));
        Assert.Equal(eFSMStateID.Worker_IdleInOffice, CurBath.listWorkers[0].CurFsmState);
        // The office's spots are the room's: the desk's refreshes leave them in place.
        Assert.All(((Room_Office)CurBath.area_offce.listRooms[0]).listOfficeIdlePt, a => Assert.True(a.gameObject.activeSelf));
        return null;
    }

    [Fact]
    public void TheOfficeListsOwnWorkersWhoLevelUpForGoldToTheMaxAndAreReplacedOrAdded()
    {
        Fresh.Play(typeof(WorkerJobTests), nameof(OwnWorkers));
    }

    static object OwnWorkers(object _)
    {
        Fresh.Boot();
        int workerID = Hire();
        Fresh.Tap<Room_Office>("OnEntryClick");
        var slot = Shown<OwnWorkerSlot>()[0];
        Assert.Equal(3, Shown<OwnWorkerSlot>().Length);
        Assert.Equal((Localization.Get(Config.getWorkerConfigData(workerID).name), "Lvl.1"), (slot.txtName.text, slot.txtLvl.text));
        Assert.True(Shown<OwnWorkerSlot>()[1].goAddBtn.activeSelf);

        // Short of gold the level stays; each level paid for shows, up to the last.
        slot.OnClickWorkerLvlup();
        Assert.Equal("Lvl.1", slot.txtLvl.text);
        for (int nLvl = 2; nLvl <= Data.GetWorkerMaxLvl(workerID); nLvl++)
        {
            Assert.True(slot.goCanLvlup.activeSelf);
            Data.Gold += Data.GetWorkerCurLvlConfig(workerID).lvlupCosts;
            slot.OnClickWorkerLvlup();
            Assert.Equal(("Lvl." + nLvl, 0d), (slot.txtLvl.text, Data.Gold));
        }
        Assert.True(slot.goCantLvlup.activeSelf && !slot.goCanLvlup.activeSelf);

        // Replaced, the old worker leaves the data and the bath and the new one takes the slot.
        slot.OnClickReplaceWorker();
        StandIn.Step();
        var form = Fresh.Newest<FormWorkerFindJob>();
        Assert.True(form.go_CurWorker.activeSelf);
        Assert.Equal(slot.txtName.text, form.txt_CurWorkerName.text);
        int newID = Data.GetCurWorkerDataFindJob().Keys.First();
        Data.Gold += Config.getWorkerConfigData(newID).hireCost[1];
        Shown<WorkerFindJobSlot>()[0].OnClickHireWorker();
        StandIn.Step();
        Fresh.Tap<FormGetWorker>("OnCloseBtn");
        StandIn.Run(1);
        Assert.Equal(new[] { newID }, Data.GetAllWorkerData().Keys);
        Assert.Equal(new[] { newID }, CurBath.listWorkers.Select(a => a.ID));
        Assert.Equal(Localization.Get(Config.getWorkerConfigData(newID).name), Shown<OwnWorkerSlot>()[0].txtName.text);

        // The empty slot's add opens the candidates, not in replace mode.
        Shown<OwnWorkerSlot>()[1].OnClickAddWorker();
        StandIn.Step();
        Assert.Null(Fresh.Newest<FormOwnWorker>());
        Assert.False(Fresh.Newest<FormWorkerFindJob>().go_CurWorker.activeSelf);
        return null;
    }

    [Fact]
    public void AWorkerSentToABrokenDeviceWalksThereAndRepairsItInTheConfiguredTime()
    {
        Fresh.Play(typeof(WorkerJobTests), nameof(Repair));
    }

    static object Repair(object _)
    {
        Fresh.Boot();
        int workerID = Hire();
        var worker = CurBath.GetWorkerByID(workerID);
        Until(() => worker.CurFsmState == eFSMStateID.Worker_IdleInOffice);
        var device = Break(1, 101, 1002);
        var hudBroken = Fresh.Newest<HUDBroken>();

        hudBroken.OnClick();
        StandIn.Step();
        var slot = Shown<WorkerEventSlot>()[0];
        Assert.False(slot.go_Busying.activeSelf);
        slot.OnClickDispatchWorker();
        StandIn.Step();
        Assert.Null(Fresh.Newest<FormWorkerEvent>());
        Assert.False(hudBroken.gameObject.activeSelf);
        Assert.Equal(device, worker.deviceRepairOrCleaning);

        // While at work the worker shows busy, on the main screen and with the countdown; done, the device is fixed.
        Until(() => worker.CurFsmState == eFSMStateID.Worker_RepairClean);
        var statusSlot = Fresh.Newest<FormMain>().workerStatusSlots[0];
        Assert.True(statusSlot.gameObject.activeSelf);
        Fresh.Tap<FormMain>("OnClickWorkerEvent");
        slot = Shown<WorkerEventSlot>()[0];
        Assert.True(slot.go_Busying.activeSelf && slot.txt_CountDown.gameObject.activeSelf);
        Fresh.Tap<FormWorkerEvent>("OnClickClose");
        float fTime = Data.GetWorkerRepairCleanSpeed(workerID, device.IsDirty ? eWorkerMoveType.Clean : eWorkerMoveType.Repair);
        StandIn.Run(fTime - 1);
        Assert.True(device.IsBrokenOrDirty);
        StandIn.Run(1.5f);
        Assert.False(device.IsBrokenOrDirty);
        Assert.Null(worker.deviceRepairOrCleaning);
        Assert.False(statusSlot.gameObject.activeSelf);

        // Picked in the list the main screen opens, the worker is sent nowhere.
        Fresh.Tap<FormMain>("OnClickWorkerEvent");
        Shown<WorkerEventSlot>()[0].OnClickDispatchWorker();
        StandIn.Run(0.5f);
        Assert.Null(Fresh.Newest<FormWorkerEvent>());
        Assert.Null(worker.deviceRepairOrCleaning);
        Assert.Equal(1, Data.GetStatisticsAll(eStatisticsType.WorkerRepairClean));
        Assert.True(Data.GetAllWorkerData()[workerID].nMood < 100);
        return null;
    }

    [Fact]
    public void AWorkerTiredByJobsQuitsAndLeavesTheBathUnlessKeptByAVideo()
    {
        Fresh.Play(typeof(WorkerJobTests), nameof(Dimission));
    }

    /// <summary>Sends the worker to broken devices until the letter of resignation comes (answered at once).</summary>
    static FormDimission WorkUntilTheLetter(Worker worker)
    {
        for (int i = 0; Fresh.Newest<FormDimission>() == null; i++)
        {
            Assert.True(i < 100);
            Until(() => !worker.bIsBusy);
            Break(1, 101, 1002);
            Fresh.Newest<HUDBroken>().OnClick();
            StandIn.Step();
            Shown<WorkerEventSlot>()[0].OnClickDispatchWorker();
            Until(() => !worker.bIsBusy || Fresh.Newest<FormDimission>() != null);
        }
        return Fresh.Newest<FormDimission>();
    }

    static object Dimission(object _)
    {
        Fresh.Boot();
        int workerID = Hire();
        var worker = CurBath.GetWorkerByID(workerID);
        var form = WorkUntilTheLetter(worker);
        Assert.True(Data.bDimissioning && Data.GetAllWorkerData()[workerID].nMood < Global.moodLimit);
        Assert.Equal(Localization.Get(Config.getWorkerConfigData(workerID).letterOfResignation), form.txt_LetterInfo.text);

        // Kept by a video, the worker's mood rises by stayValue and work goes on.
        int nMood = Data.GetAllWorkerData()[workerID].nMood;
        Fresh.Tap<FormDimission>("OnClickStay");
        Assert.Equal(nMood + Global.stayValue, Data.GetAllWorkerData()[workerID].nMood);
        Assert.False(Data.bDimissioning);
        Assert.Null(Fresh.Newest<FormDimission>());

        // Let go, the worker leaves the data and the bath, and the device is marked broken again.
        form = WorkUntilTheLetter(worker);
        var device = (BaseDevice)form.param[1];
        Fresh.Tap<FormDimission>("OnClickLeave");
        Assert.Empty(Data.GetAllWorkerData());
        Assert.Empty(CurBath.listWorkers);
        Assert.False(worker.gameObject.activeSelf);
        StandIn.Run(6);
        Assert.True(device.IsBrokenOrDirty);
        Assert.True(Fresh.Newest<HUDBroken>().gameObject.activeSelf);
        return null;
    }
}
