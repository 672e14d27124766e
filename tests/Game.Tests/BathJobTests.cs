using System.Linq;
using System.Reflection;
using Tool.Database;
using UnityEngine;
using Xunit;

/// <summary>The bath's jobs played from the start: customers, the main screen, building, devices, statistics.</summary>
public class BathJobTests
{
    static void Play(params string[] steps) { Fresh.Play(typeof(BathJobTests), steps); }

    static GameDataMgr Data { get { return Singleton<GameDataMgr>.Ins; } }
    static Bath CurBath { get { return UnitySingleton<GameMgr>.Ins.CurBath; } }

    /// <summary>A tap on a bath object's build button or model.</summary>
    static void Tap(GameObject go)
    {
        typeof(ColliderClick).GetMethod("OnMouseUpAsButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(go.GetComponent<ColliderClick>(), null);
        StandIn.Step();
    }

    [Fact]
    public void CustomersQueueAreServedPayAndLeaveAndTheMainScreenCountsIt() { Play(nameof(Customers)); }

    static object Customers(object _)
    {
        Fresh.Boot();
        StandIn.Run(300);
        var formMain = Fresh.Newest<FormMain>();
        var today = TimeHandler.Now.GetDay();
        double dbEntered = Data.GetStatisticsOfDay(today, eStatisticsType.Ridership);
        // All the gold is what the customers paid, counted as today's income; some have left.
        Assert.True(Data.Gold > 0 && Data.ServiceCustomerCount > 0 && CurBath.CurCustomerCount < dbEntered);
        Assert.Equal(Data.Gold, Data.GetStatisticsOfDay(today, eStatisticsType.Income));
        Assert.Equal(ToolsMgr.CountToKorM(Data.Gold), formMain.txtGold.text);
        float fMax = ConfigDataMgr.GlobalData.sweepupBase * (Data.OwnStar + 1);
        Assert.Equal(Mathf.Min(Data.ServiceCustomerCount, fMax) + "/" + fMax, formMain.txt_Sweepup.text);
        return null;
    }

    [Fact]
    public void TheDevicePanelStepsThroughRoomsAndUpgradesForGoldWithinTheStarLimit() { Play(nameof(Devices)); }

    static object Devices(object _)
    {
        Fresh.Boot();
        Data.Gold += 350;
        Tap(CurBath.area_wash.listRooms[1].goBtnClickBuild);
        Fresh.Tap<FormBuildRoom>("OnClickBuild");
        var formMain = Fresh.Newest<FormMain>();
        // The newest device is the hall's foot bath queue; it needs a star, and the side panels slide out.
        Fresh.Tap<BaseDevice>("OnClick");
        var form = Fresh.Newest<FormDevice>();
        StandIn.Run(1);
        Assert.Equal(new[] { "Hall 2", "True", "-690" }, new[] { form.txt_Title.text, form.txt_Limit.gameObject.activeSelf.ToString(), formMain.transLeft.localPosition.x.ToString() });
        Fresh.Tap<FormDevice>("OnClickLvlUpCoin");
        Assert.Equal(1, Data.GetDeviceData(5, 502, 5011).nLvl);

        // Back through the hall's first room to the second foot bath room, whose chair goes up a level.
        Fresh.Tap<FormDevice>("OnClickLastRoom");
        Assert.Equal(Localization.Get("str_device_5001"), form.txt_ItemName.text);
        Fresh.Tap<FormDevice>("OnClickLastRoom");
        double dbGold = Data.Gold;
        Fresh.Tap<FormDevice>("OnClickLvlUpCoin");
        Assert.Equal(new[] { "Foot Bath Room 2", "2/5", "10/80", "1/1" }, new[] { form.txt_Title.text, form.txt_SldValue.text, formMain.txt_SldExp.text, formMain.txt_taskProgress.text });
        Assert.Equal(dbGold - 100, Data.Gold);

        // Level 3 needs a star: nothing is paid; closing brings the panels back.
        Data.Gold += 1000;
        Fresh.Tap<FormDevice>("OnClickLvlUpCoin");
        Assert.Equal(2, Data.GetDeviceData(1, 102, 1002).nLvl);
        // The room before shows its own chair's level.
        Fresh.Tap<FormDevice>("OnClickLastRoom");
        Assert.Equal(new[] { "Foot Bath Room 1", "1/5" }, new[] { form.txt_Title.text, form.txt_SldValue.text });
        Fresh.Tap<FormDevice>("OnClick");
        StandIn.Run(1);
        Assert.Equal(-490, formMain.transLeft.localPosition.x);

        // Exp up to the first star's cap (the front desk's level gives the last 10) raises the star,
        // which the queue's level 2 needs; the room counts the levels its devices reached.
        Data.CurBathData.dbExp = 70;
        Fresh.Tap<BaseDevice>("OnClick");
        Fresh.Tap<FormDevice>("OnClickLastRoom");
        Fresh.Tap<FormDevice>("OnClickLvlUpCoin");
        Assert.Equal(new[] { "0/300", "18%" }, new[] { formMain.txt_SldExp.text, form.txt_SldCountRoom.text });
        Fresh.Tap<FormDevice>("OnClickNextRoom");
        StandIn.Run(1);
        Fresh.Tap<FormDevice>("OnClickLvlUpCoin");
        Assert.Equal(2, Data.GetDeviceData(5, 502, 5011).nLvl);

        // A room with a broken device is passed over, from another area too; past the last owned
        // room there is none.
        CurBath.GetDeviceByID(1, 102, 1002).SetBrokenOrDirty(true, eDeviceBrokenType.Broken);
        Fresh.Tap<FormDevice>("OnClickLastRoom");
        Fresh.Tap<FormDevice>("OnClickLastRoom");
        Assert.Equal("Foot Bath Room 1", form.txt_Title.text);
        Assert.Equal(0, UnitySingleton<GameMgr>.Ins.SwitchRoom(true, 601, 6));
        Assert.Empty(StandIn.Errors);
        return null;
    }

    [Fact]
    public void AreasAndRoomsAreBuiltFromTheirButtonsOnceStarsAndGoldAllow() { Play(nameof(Build)); }

    static object Build(object _)
    {
        Fresh.Boot();
        // Short of the star and of gold: the spa's form says so and builds nothing; so does a room's.
        Tap(CurBath.area_spa.goBtnClickBuild);
        var form = Fresh.Newest<FormBuildRoom>();
        Assert.Equal(new[] { "Spa", "500", "True" }, new[] { form.txt_Name.text, form.txt_Cost.text, form.txt_Condition.gameObject.activeSelf.ToString() });
        Fresh.Tap<FormBuildRoom>("OnClickBuild");
        Fresh.Tap<FormBuildRoom>("OnClick");
        var room = CurBath.area_wash.listRooms[1];
        Tap(room.goBtnClickBuild);
        Fresh.Tap<FormBuildRoom>("OnClickBuild");
        Assert.Null(Data.GetCurAreaData(2));
        Assert.Single(Data.GetCurAreaData(1).dicRoomData);

        // With the gold the room is built, paid, shown and its devices set up.
        Data.Gold += 200;
        Tap(room.goBtnClickBuild);
        Assert.Equal("Foot Bath Room 2", form.txt_Name.text);
        Fresh.Tap<FormBuildRoom>("OnClickBuild");
        Assert.Equal(new[] { 0d, 1d }, new[] { Data.Gold, Data.GetDeviceData(1, 102, 1002).nLvl });
        Assert.True(room.transUnlock.gameObject.activeSelf && room.GetDeviceByID(1002).gameObject.activeSelf);

        // A star and the gold put up the spa's flag, which builds the area with its first room.
        Data.CurBathData.nStar = 1;
        Data.Gold += 500;
        Fresh.Tap<HUDBuildFlag>("OnClick");
        Fresh.Tap<FormBuildRoom>("OnClickBuild");
        Assert.Equal(new[] { 0d, 201d }, new[] { Data.Gold, Data.GetCurAreaData(2).dicRoomData.Keys.Single() });
        Assert.True(CurBath.area_spa.transUnlockRoot.gameObject.activeSelf && !CurBath.area_spa.transLockRoot.gameObject.activeSelf);
        return null;
    }

    [Fact]
    public void StatisticsScoreTodayOnTheRadarAndDetailTheAreas() { Play(nameof(Statistics)); }

    static object Statistics(object _)
    {
        Fresh.Boot();
        StandIn.Run(200);
        // Ridership at the top threshold fills its axis; income short of the lowest leaves a sliver.
        Data.AddStatistics(eStatisticsType.Ridership, 500);
        Fresh.Tap<FormMain>("OnClickStatistics");
        StandIn.Run(2);
        var form = Fresh.Newest<FormStatistics>();
        Assert.Equal(new[] { 1f, 0.1f }, new[] { 0, 1 }.Select(a => (float)System.Math.Round(form.radar.arrPoints[a].localPosition.magnitude / form.radar.fRadius, 1)));
        Assert.Equal(ToolsMgr.CountToKorM(Data.GetStatisticsOfDay(TimeHandler.Now.GetDay(), eStatisticsType.Income)), form.txtDailyVals[0].text);

        Fresh.Tap<FormStatistics>("OnClickDetail");
        var detail = Fresh.Newest<FormSubStatistics>();
        Assert.Equal(new[] { ToolsMgr.CountToKorM(Data.AreaIncomeEachMinute(1)), ToolsMgr.CountToKorM(Data.RoomIncomeEachPerson(1, 101)) },
            new[] { detail.txtTotalIncomePerMin.text.Split('/')[0], detail.txtIncomePerCustomer.text.Split(' ')[0] });
        // Every service area has its row, built or not.
        Assert.Equal(4, detail.gridAreas.GetComponentsInChildren<SubStatisticsAreaSlot>().Length);
        return null;
    }
}
