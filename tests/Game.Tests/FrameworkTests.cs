using System;
using UnityEngine;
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
}
