using System;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Xunit;

/// <summary>Tasks, special events and lost and found, played from the start.</summary>
public class TaskEventLostJobTests
{
    static void Play(params string[] steps) { Fresh.Play(typeof(TaskEventLostJobTests), steps); }

    static GameDataMgr Data { get { return Singleton<GameDataMgr>.Ins; } }
    static GameMgr Game { get { return UnitySingleton<GameMgr>.Ins; } }

    [Fact]
    public void TasksAreListedGuidedClaimedThenClaimedAgainByVideo() { Play(nameof(Tasks)); }

    static object Tasks(object _)
    {
        Fresh.Boot();
        var formMain = Fresh.Newest<FormMain>();
        // The list: the first task to do, and a row standing for the tasks still to come.
        Fresh.Tap<FormMain>("OnClickTask");
        var slots = Fresh.Newest<FormTask>().GetComponentsInChildren<TaskSlot>();
        Assert.Equal(new[] { "Upgrade 1 foot bath chair to level 2", "0/1", "True", "False" },
            new[] { slots[0].txt_Title.text, slots[0].txt_Sld.text, slots[0].go_Go.activeSelf.ToString(), slots[0].go_GetReward.activeSelf.ToString() });
        Assert.True(slots.Length == 2 && slots[1].go_no.activeSelf);

        // Go: the list closes and a cursor points at the chair, whose panel its tap opens.
        slots[0].OnClickGo();
        StandIn.Step();
        Assert.Null(Fresh.Newest<FormTask>());
        Data.Gold += 100;
        Fresh.Tap<HUDCursor>("OnClick");
        Assert.Equal("Foot Bath Chair", Fresh.Newest<FormDevice>().txt_ItemName.text);
        Fresh.Tap<FormDevice>("OnClickLvlUpCoin");
        Fresh.Tap<FormDevice>("OnClickClose");

        // Claimed, then claimed again by video: 100 gold each; the strip moves to the next task.
        Fresh.Tap<FormMain>("OnClickTask");
        var slot = Fresh.Newest<FormTask>().GetComponentsInChildren<TaskSlot>()[0];
        Assert.True(slot.go_GetReward.activeSelf && !slot.go_Go.activeSelf && !slot.go_Ads.activeSelf);
        double dbGold = Data.Gold;
        slot.OnClickGetReward();
        StandIn.Step();
        Assert.True(slot.go_Ads.activeSelf && !slot.go_GetReward.activeSelf);
        slot.OnClickAds();
        StandIn.Step();
        Assert.True(slot.go_Getted.activeSelf && !slot.go_Ads.activeSelf);
        Assert.Equal(dbGold + 200, Data.Gold);
        Assert.Equal(new[] { ToolsMgr.CountToKorM(Data.Gold), "Serve 10 customers" }, new[] { formMain.txtGold.text, formMain.txt_taskDesc.text });
        Assert.Equal(3, Fresh.Newest<FormTask>().GetComponentsInChildren<TaskSlot>().Length);

        // The next task counts the customers served.
        int nServed = Data.ServiceCustomerCount;
        StandIn.Run(60);
        Assert.Equal(Math.Min(10, Data.ServiceCustomerCount - nServed) + "/10", formMain.txt_taskProgress.text);
        Assert.Empty(StandIn.Errors);
        return null;
    }

    [Fact]
    public void GuidancePointsAtTheAreaOrRoomToBuildUnlessGoldIsShortWhileOnTasks() { Play(nameof(Guidance)); }

    static object Guidance(object _)
    {
        Fresh.Boot();
        Data.CurBathData.nStar = 1;
        Data.Gold += 10000;
        // Unlock the spa: the cursor opens its build form, which builds it.
        Game.GoDoTasks(7);
        Fresh.Tap<HUDCursor>("OnClick");
        Assert.Equal(new object[] { 2, 0 }, Fresh.Newest<FormBuildRoom>().param);
        Fresh.Tap<FormBuildRoom>("OnClickBuild");
        Assert.NotNull(Data.GetCurAreaData(2));
        // A second spa room: the cursor opens its build form.
        Game.GoDoTasks(13);
        Fresh.Tap<HUDCursor>("OnClick");
        Assert.Equal(new object[] { 2, 202 }, Fresh.Newest<FormBuildRoom>().param);
        Fresh.Tap<FormBuildRoom>("OnClickClose");

        // While on tasks, with no gold for the build or the upgrade, no cursor comes and the device
        // panel closes; a task on customers or income has no place to point at.
        Data.Gold = 0;
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormDevice>(1, 101, 1002);
        foreach (int nTaskID in new[] { 3, 1, 2 })
        {
            Game.GoDoTasks(nTaskID);
            StandIn.Step();
            Assert.Null(Fresh.Newest<HUDCursor>());
        }
        Assert.Null(Fresh.Newest<FormDevice>());
        Assert.Empty(StandIn.Errors);
        return null;
    }

    /// <summary>
    /// The events named come surely, at the given seconds after the bath opens; the others not in
    /// the time a test runs.
    /// </summary>
    static void EventsAt(params (eEventType, int)[] times)
    {
        StandIn.ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        foreach (var config in ConfigDataMgr.Ins.getAllEventConfigData())
        {
            config.triggerProb = 1;
            config.triggerTimer = times.Where(a => (int)a.Item1 == config.type).Select(a => a.Item2).DefaultIfEmpty(100000).First();
        }
    }

    [Fact]
    public void DirectorBrainwashAndGangComeOnTheirTimersAndPayByVideo() { Play(nameof(Events)); }

    static object Events(object _)
    {
        EventsAt((eEventType.Director, 1), (eEventType.Brainwash, 20), (eEventType.Gang, 90));
        Fresh.Boot();
        var bath = Game.CurBath;
        // The director walks in and his button shows: his video pays five minutes of income.
        Fresh.Tap<EventBtn>("OnClick");
        var form = Fresh.Newest<FormEvent>();
        double dbIncome = Data.BathIncomeEachMiniute() * 5, dbGold = Data.Gold;
        Assert.Equal(new[] { "The Director", "Earn " + ToolsMgr.CountToKorM(dbIncome) + " gold" }, new[] { form.txtTitle.text, form.txtIncomeDesc.text });
        Fresh.Tap<FormEvent>("OnClickAd");
        Assert.Equal(dbGold + dbIncome, Data.Gold);
        Assert.Equal(1, Data.GetStatisticsAll(eStatisticsType.ClickAd_Director));

        // Relaxing music: service takes 30 % less time for a minute, counted down on the screen.
        StandIn.Run(20);
        Fresh.Tap<EventBtn>("OnClick");
        Assert.Equal("Service time -30% for 60s", Fresh.Newest<FormEvent>().txtIncomeDesc.text);
        Fresh.Tap<FormEvent>("OnClickAd");
        StandIn.Run(1.5f);
        Assert.Equal(0.7f, bath.Event_ServiceSpeedUpRate, 3);
        Assert.Equal("00:59", Fresh.Newest<EventTimer>().txtTimer.text);
        StandIn.Run(60);
        Assert.Equal(1f, bath.Event_ServiceSpeedUpRate);
        Assert.Null(Fresh.Newest<EventTimer>());

        // The gang's car drives in and its button shows; the video brings 25 more customers.
        StandIn.Run(5);
        Assert.True(bath.event_Gang.gameObject.activeSelf);
        Fresh.Tap<EventBtn>("OnClick");
        var listSeen = bath.listCustomersInScene.ToList();
        Fresh.Newest<FormEvent>().OnClickAd();
        int nArrived = 0;
        for (int i = 0; i < 8 * 30; i++, listSeen = bath.listCustomersInScene.ToList())
        {
            StandIn.Step();
            nArrived += bath.listCustomersInScene.Count(a => !listSeen.Contains(a));
        }
        Assert.True(nArrived >= 25);
        Assert.Equal(new[] { 1d, 1d }, new[] { Data.GetStatisticsAll(eStatisticsType.ClickAd_Brainwash), Data.GetStatisticsAll(eStatisticsType.ClickAd_Gang) });
        Assert.Null(Fresh.Newest<EventBtn>());
        Assert.Empty(StandIn.Errors);
        return null;
    }

    [Fact]
    public void TheHiddenTipShowsOverAFootBathAndPaysDiamondsByVideoOrMinutesOfIncome() { Play(nameof(Technician)); }

    static object Technician(object _)
    {
        EventsAt((eEventType.HideTip, 1));
        var config = ConfigDataMgr.Ins.getAllEventConfigData().First(a => a.type == (int)eEventType.HideTip);
        config.existTime = config.cd_ad = config.cd_close = 2;
        Fresh.Boot();
        // The tip falls in a room of the foot bath or of the spa, which has none yet: it comes in time.
        foreach (bool bAd in new[] { true, false })
        {
            for (int i = 0; i < 60 && Fresh.Newest<HUDEvent>() == null; i++)
                StandIn.Run(1);
            Fresh.Tap<HUDEvent>("OnClick");
            var form = Fresh.Newest<FormEventTechnician>();
            Assert.Equal(new[] { "Hidden Tip", "You will get 10" }, new[] { form.txtTitle.text, form.txtIncomeDesc_Ad.text });
            double dbGold = Data.Gold, dbDiamond = Data.Diamond, dbIncome = Data.BathIncomeEachMiniute() * 3;
            Fresh.Tap<FormEventTechnician>(bAd ? "OnClickAd" : "OnClickNormal");
            Assert.Equal(new[] { dbGold + (bAd ? 0 : dbIncome), dbDiamond + (bAd ? 10 : 0) }, new[] { Data.Gold, Data.Diamond });
            Assert.Null(Fresh.Newest<FormEventTechnician>());
        }
        Assert.Equal(1, Data.GetStatisticsAll(eStatisticsType.ClickAd_HideTip));
        Assert.Empty(StandIn.Errors);
        return null;
    }

    [Fact]
    public void LostItemsDropOnFreeSpotsAreListedFoundAndTheirFailuresPleadedOrCharged() { Play(nameof(LostAndFound)); }

    static object LostAndFound(object _)
    {
        Fresh.Boot();
        var global = ConfigDataMgr.GlobalData;
        var lost = Data.OwnerLostProperty();
        Func<LostItem[]> items = () => Game.CurBath.GetComponentsInChildren<LostItem>();
        Action drop = () => { Data.LostFound_RefreshTime = TimeHandler.Now; StandIn.Step(); };
        // Every customer may have lost a thing of every kind, so the items found have an owner.
        var types = ConfigDataMgr.Ins.getAllLostAndFoundConfigData().Select(a => a.type).ToArray();
        foreach (var customer in ConfigDataMgr.Ins.getAllCustomerConfigData())
            customer.lostfoundIDs = types;
        // When the refresh time is up, items drop on free spots, one of a kind; not again so soon;
        // once the spa is built, in its spots too.
        Data.CurBathData.nStar = 1;
        Data.Gold += 1000;
        Data.BuildArea(2);
        drop();
        int nItems = items().Length;
        StandIn.Run(1);
        drop();
        Assert.InRange(items().Length, global.lostAndFoundMin, global.lostAndFoundMax);
        Assert.Equal(nItems, items().Length);
        for (int i = 0; i < 10 && lost.Values.Select(a => a.nAreaID).Distinct().Count() < 2; i++)
        {
            StandIn.Run(global.LostAndFoundCD);
            drop();
        }
        Assert.Equal(new[] { lost.Count, lost.Count, 2 }, new[] { items().Length, items().Select(a => a.transform.parent).Distinct().Count(), lost.Values.Select(a => a.nAreaID).Distinct().Count() });

        // The list shows the items whose owner is known, and follows the finds.
        Fresh.Tap<FormMain>("OnClickLostAndFound");
        var formList = Fresh.Newest<FormLostAndFound>();
        Func<LostAndFoundSlot[]> slots = () => formList.GetComponentsInChildren<LostAndFoundSlot>();
        Assert.Equal(lost.Values.Select(a => Localization.Get(ConfigDataMgr.Ins.getCustomerConfigData(a.nCustomerID).name)), slots().Select(a => a.txt_Name.text));
        Assert.False(formList.go_No.activeSelf);

        // Every keep fails: a found item kept is made good by the diamonds a video pleads for, the
        // next is charged, as the penalty tip shows for a moment.
        foreach (var config in ConfigDataMgr.Ins.getAllLostMatchingConfigData())
            config.privateSucceed[0] = 0;
        foreach (bool bPlead in new[] { true, false })
        {
            StandIn.Run(global.LostAndFoundCD);
            drop();
            var item = Fresh.Tap<LostItem>("OnClick");
            Assert.False(item.gameObject.activeSelf);
            Fresh.Tap<FormFound>("OnClickPrivate");
            var form = Fresh.Newest<FormReturnOrPrivate>();
            double dbGold = Data.Gold, dbDiamond = Data.Diamond, dbValue = (double)form.param[2];
            int nLeft = lost.Count - 1;
            if (bPlead)
            {
                string strPlead = form.txt_AdsPleadPrivate.text;
                Fresh.Tap<FormReturnOrPrivate>("OnClickPrivateAds");
                Assert.Equal(string.Format(Localization.Get("str_willget"), Data.Diamond - dbDiamond), strPlead);
                Assert.InRange(Data.Diamond - dbDiamond, global.pleadAdsReward[0], global.pleadAdsReward[1]);
            }
            else
            {
                string strPenalty = form.txt_PrivatePenaltyValue.text;
                Fresh.Tap<FormReturnOrPrivate>("OnClickPrivatePenalty");
                Assert.Equal(dbGold - dbValue, Data.Gold);
                Assert.Equal(strPenalty, Fresh.Newest<FormPenaltyTip>().txt_Value.text);
                StandIn.Run(1);
                Assert.Null(Fresh.Newest<FormPenaltyTip>());
            }
            Assert.Null(Fresh.Newest<FormReturnOrPrivate>());
            Assert.Equal(nLeft, lost.Count);
            Assert.Equal(lost.Count, slots().Length);
        }

        // Found against the owner's word, the matching row is 1 plus the area, colour and trait
        // that differ: here the colour. A keep that pays minutes of the bath's income shows the
        // gold it pays.
        foreach (var config in ConfigDataMgr.Ins.getAllLostMatchingConfigData())
            config.privateSucceed = new[] { 100, (int)eRewardType.CoinIncome, 2, 3 };
        StandIn.Run(global.LostAndFoundCD);
        drop();
        Fresh.Tap<LostItem>("OnClick");
        var found = Fresh.Newest<FormFound>().param;
        var record = lost[(int)found[1]];
        (record.nAreaID, record.nColor, record.nTrait) = ((int)found[0], (int)found[2] + 1, (int)found[3]);
        Fresh.Tap<FormFound>("OnClickPrivate");
        var formGet = Fresh.Newest<FormReturnOrPrivate>();
        Assert.Equal(2, (int)formGet.param[8]);
        var shown = (formGet.txt_PrivateGetValue.text, formGet.img_PrivateGetValueIcon.sprite.name);
        double dbBefore = Data.Gold;
        Fresh.Tap<FormReturnOrPrivate>("OnClickPrivateSucceed");
        Assert.Equal((string.Format(Localization.Get("str_willget"), ToolsMgr.CountToKorM(Data.Gold - dbBefore)), "icon_money"), shown);
        Assert.Empty(StandIn.Errors);
        return null;
    }
}
