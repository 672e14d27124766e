using System;
using System.IO;
using Tool.Database;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// A blank world with the UI root the forms hang under.
    /// </summary>
    static void NewWorld()
    {
        StandIn.Reset();
        var root = new GameObject("UIRoot");
        root.AddComponent<GameMgr>().uiCanvas = root.AddComponent<Canvas>();
    }

    /// <summary>
    /// The penalty notice gets its params before OnReset fills it, closes itself on its 0.8 s timer,
    /// and comes back as the same form with the new params when pushed again.
    /// </summary>
    [Fact]
    public void PopFormShowsItsParamsThenClosesOnItsTimerAndIsReused()
    {
        NewWorld();
        var form = UnitySingleton<FormMgr>.Ins.pushPopForm<FormPenaltyTip>(eRewardType.Coin, -1500d);
        Assert.Equal("-1.5K", form.txt_Value.text);
        Assert.Same(form, FormMgr.Ins.GetFormFromStackByName("FormPenaltyTip"));

        StandIn.Run(1);
        Assert.False(form.gameObject.activeSelf);
        Assert.Null(FormMgr.Ins.GetFormFromStackByName("FormPenaltyTip"));

        Assert.Same(form, FormMgr.Ins.pushPopForm<FormPenaltyTip>(eRewardType.Diamond, 20d));
        Assert.True(form.gameObject.activeSelf);
        Assert.Equal("20", form.txt_Value.text);
    }

    /// <summary>
    /// A recycled HUD marker is hidden and handed back by the next request of its name; while it is
    /// in use, a request makes another.
    /// </summary>
    [Fact]
    public void RecycledHudItemComesBackOnTheNextRequest()
    {
        NewWorld();
        var goHUD = new GameObject("HUDCanvas", typeof(CanvasGroup));
        var transRoot = new GameObject("Root").transform;
        transRoot.SetParent(goHUD.transform);
        new GameObject("UI").transform.SetParent(transRoot);
        goHUD.AddComponent<HUDCanvas>().transRoot = transRoot;
        var owner = new GameObject("Device").transform;

        var wait = HUDCanvas.SetHUDWait(owner);
        HUDCanvas.Recycle(wait);
        Assert.False(wait.gameObject.activeSelf);
        Assert.Same(wait, HUDCanvas.SetHUDWait(owner));
        Assert.True(wait.gameObject.activeSelf);
        Assert.NotSame(wait, HUDCanvas.SetHUDWait(owner));
    }

    /// <summary>
    /// Amounts as the HUD shows them, percentages, and countdowns, which follow the game's clock
    /// once TimeHandler is started.
    /// </summary>
    [Fact]
    public void NumbersAndTimesReadAsShown()
    {
        NewWorld();
        Assert.Equal("999", ToolsMgr.CountToKorM(999.9));
        Assert.Equal("1K", ToolsMgr.CountToKorM(1000d));
        Assert.Equal("12.35K", ToolsMgr.CountToKorM(12345d));
        Assert.Equal("2.5M", 2500000.CountToKorM());
        Assert.Equal("5000T", ToolsMgr.CountToKorM(5e15));
        Assert.Equal("35%", 0.35f.GetPercentStrFromFloat());

        Assert.Equal("01:30", ToolsMgr.getTimeStrOfTimeSpan(TimeSpan.FromSeconds(90)));
        Assert.Equal("03:02:05", ToolsMgr.getTimeStrOfTimeSpan(new TimeSpan(3, 2, 5)));
        Assert.Equal("00:00", ToolsMgr.getDeltaTimeStr(DateTime.Now, DateTime.Now.AddSeconds(-5)));

        TimeHandler.Init(null);
        var dtEnd = TimeHandler.Now.AddSeconds(10);
        Assert.Equal("00:10", ToolsMgr.GetDeltaTimeStrFromNow(dtEnd));
        StandIn.Run(3);
        Assert.Equal("00:07", ToolsMgr.GetDeltaTimeStrFromNow(dtEnd));
    }

    /// <summary>
    /// A customer set going heads for the hall queue; sent on from the hall, its state machine enters
    /// the find-queue state again with the next area as the argument.
    /// </summary>
    [Fact]
    public void CustomerStateMachineEntersTheNextStateWithItsArgument()
    {
        var dir = Path.Combine(Path.GetTempPath(), "framework-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        try
        {
            NewWorld();
            Singleton<GameDataMgr>.Ins.Init(null);
            var goBath = new GameObject("Bath");
            goBath.SetActive(false);
            var bath = goBath.AddComponent<Bath>();
            bath.queHall = NewQueue(eAreaType.Hall);
            bath.queWash = NewQueue(eAreaType.Wash);
            var goCustomer = new GameObject("Customer", typeof(NavMeshAgent));
            goCustomer.SetActive(false);
            var customer = goCustomer.AddComponent<Customer>();
            customer.transModelRoot = new GameObject("Model").transform;
            customer.transModelRoot.SetParent(goCustomer.transform);
            new GameObject("Normal", typeof(Animator)).transform.SetParent(customer.transModelRoot);
            goCustomer.SetActive(true);

            customer.Init(bath, ConfigDataMgr.Ins.getAllCustomerConfigData()[0].ID);
            Assert.Equal(eFSMStateID.Customer_FindAreaQueue, customer.CurFsmState);
            Assert.Equal(eAreaType.Hall, customer.targetAreaType);

            customer.FindNextTargetArea(eAreaType.Hall);
            Assert.Equal(eFSMStateID.Customer_FindAreaQueue, customer.CurFsmState);
            Assert.Equal(eAreaType.Wash, customer.targetAreaType);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }
    }

    static ManQueue NewQueue(eAreaType areaType)
    {
        var go = new GameObject("Queue" + areaType);
        go.SetActive(false);
        new GameObject("WayPoint").transform.SetParent(go.transform);
        var queue = go.AddComponent<ManQueue>();
        queue.areaType = areaType;
        go.SetActive(true);
        return queue;
    }
}
