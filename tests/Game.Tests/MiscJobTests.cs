using System;
using System.Linq;
using System.Reflection;
using Tool.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sweep-up, turn table, sign-in, guide, red dots, tips and rewards, save, the SDK paths: played
/// from the start through the forms.
/// </summary>
public class MiscJobTests
{
    static void Play(params string[] steps) { Fresh.Play(typeof(MiscJobTests), steps); }

    static GameDataMgr Data { get { return Singleton<GameDataMgr>.Ins; } }

    static bool Open<T>() where T : Form
    {
        var form = Fresh.Newest<T>();
        return form != null && form.gameObject.activeInHierarchy;
    }

    static string Tip() { return Open<FormTipMsg>() ? Fresh.Newest<FormTipMsg>().txtMsg.text : null; }

    [Fact]
    public void SweepupOpensWithAFullMeterScoresPairsAndPaysItsRewardOnceOrMultipliedByVideo()
    {
        Play(nameof(SweepupToResult), nameof(SweepupRewards));
    }

    /// <summary>
    /// The meter fills as customers are served; the game starts from the sweep-up form.
    /// </summary>
    static FormGame StartSweepup()
    {
        Data.ServiceCustomerCount = ConfigDataMgr.GlobalData.sweepupBase * (Data.OwnStar + 1);
        Fresh.Tap<FormMain>("OnClickSweepup");
        Fresh.Tap<FormSweepup>("OnClickSweepupStart");
        StandIn.Step();
        Assert.True(Open<FormGame>() && !Open<FormSweepup>());
        return Fresh.Newest<FormGame>();
    }

    static object SweepupToResult(object _)
    {
        Fresh.Boot();
        Fresh.Tap<FormMain>("OnClickSweepup");
        Assert.Equal(Localization.Get("str_sweepupTip"), Tip());
        Assert.False(Open<FormSweepup>());
        var formGame = StartSweepup();

        // A pair of score items lands, scores and raises the combo, and leaves the board without
        // the other pair of its kind; the clock is frozen by the freeze skill's button (as the
        // editor sets it: frozen, no select marker).
        var transParent = UnitySingleton<GameMgr>.Ins.mGameMatchScene.transParent;
        var items = transParent.GetComponentsInChildren<ItemBehaviour>();
        int nKind = items.First(a => ConfigDataMgr.Ins.getItemConfigData(a.mItemID).addType == 0).mItemID;
        foreach (var item in items.Take(4))
            item.mItemID = nKind;
        items[0].doHintGround();
        items[1].doHintGround();
        StandIn.Run(1);
        int nScore = ConfigDataMgr.GlobalData.addBase[0];
        Assert.Equal((nScore.ToString(), "X2"), (formGame.mTxt_CurScoreValue.text, formGame.mTxtComboProp.text));
        Assert.Equal(items.Length - 2, transParent.GetComponentsInChildren<ItemBehaviour>().Length);
        var btn = formGame.mSkillBtn[0];
        btn.skillType = eGameSkill.frozen;
        btn.mObjSkillSelect = null;
        btn.OnClickSkill();
        StandIn.Step();
        Assert.True(formGame.mObjFreeze.activeSelf);

        // Time up: the result shows the score as the best; the app paused there keeps it.
        StandIn.Run(Data.mGameEndCountDown + Data.mFreezeCountDown + 1);
        Assert.Equal((ConfigDataMgr.GlobalData.frozenTimes[0] - 1).ToString(), btn.mTxtSkillCount.text);
        var formResult = Fresh.Newest<FormMatch3DResult>();
        Assert.True(Open<FormMatch3DResult>());
        Assert.Equal(string.Format(Localization.Get("str_sweepupMaxScore"), nScore), formResult.txt_MaxScore.text);
        StandIn.Pause(true);
        Assert.Empty(StandIn.Errors);
        return nScore;
    }

    static object SweepupRewards(object nScore)
    {
        Fresh.Boot();
        var formMain = Fresh.Newest<FormMain>();
        Fresh.Tap<FormMain>("OnClickSweepup");
        Assert.Equal(string.Format(Localization.Get("str_sweepupMaxScore"), nScore), Fresh.Newest<FormSweepup>().txt_MaxScore.text);
        Fresh.Newest<FormSweepup>().CloseSelf();

        // A score of 0 earns the first reward row; the plain claim pays it once, whatever the
        // arrow shows, and the bath comes back with an empty meter.
        var reward = ConfigDataMgr.GlobalData.Match3DReward[0];
        MultiplyByArrow(StartSweepup(), 1);
        double dbGold = Data.Gold;
        Fresh.Tap<FormMatch3DResult>("OnClickGet");
        Assert.Equal(dbGold + reward[2], Data.Gold);
        Assert.True(formMain.gameObject.activeInHierarchy && !Open<FormGame>() && !SceneManager.GetSceneByBuildIndex(2).isLoaded);
        Assert.Equal("0/" + formMain.sld_Sweepup.maxValue, formMain.txt_Sweepup.text);
        StandIn.Run(0.5f);
        Assert.Equal(1, formMain.sld_Sweepup.transform.localScale.x);

        // The arrow stopped on a slot, the video pays that many times, with the fly effect; a score
        // past the first row's threshold earns the next row.
        var formGame = StartSweepup();
        reward = ConfigDataMgr.GlobalData.Match3DReward[1];
        Data.dbCurScore = reward[0];
        var formResult = MultiplyByArrow(formGame, 1);
        Fresh.Tap<FormMatch3DResult>("OnClickPause");
        Assert.True(formResult.go_BtnAds.activeSelf);
        dbGold = Data.Gold;
        Fresh.Tap<FormMatch3DResult>("OnClickAds");
        int nMultiple = ConfigDataMgr.GlobalData.Match3DMultiply[1][0];
        Assert.Equal(dbGold + reward[2] * nMultiple, Data.Gold);
        Assert.Equal(string.Format(ConstHandler.FmtPlus, ToolsMgr.CountToKorM(reward[2] * nMultiple)), Fresh.Newest<Eff_GetFlyItem>().txtCount.text);
        Assert.Equal(2, Data.GetStatisticsAll(eStatisticsType.MicroGameTimes));
        Assert.Empty(StandIn.Errors);
        return null;
    }

    /// <summary>
    /// Ends the round at once (the form's debug button), then the arrow overlaps slot i, as the
    /// engine's trigger reports it.
    /// </summary>
    static FormMatch3DResult MultiplyByArrow(FormGame formGame, int i)
    {
        Fresh.Tap<FormGame>("Temp1");
        StandIn.Run(3);
        var formResult = Fresh.Newest<FormMatch3DResult>();
        typeof(MultiplySlot).GetMethod("OnTriggerStay2D", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(formResult.multiplySlots[i], new object[] { null });
        Assert.Equal("x" + ConfigDataMgr.GlobalData.Match3DMultiply[i][0], formResult.txt_MultiplyValue.text);
        return formResult;
    }

    [Fact]
    public void TurnTableSpinsFreeThenByVideoForTheDaysSpinsAndPaysTheSectorOnce() { Play(nameof(TurnTable)); }

    static object TurnTable(object _)
    {
        Fresh.Boot();
        // The wheel has a sector of 60 degrees for each config row, as the editor made it.
        var configs = ConfigDataMgr.Ins.getAllTurnTableConfigData();
        var prefab = Resources.Load<FormTurnTable>("UI/FormTurnTable");
        prefab.imgIcons = Kids<Image>(prefab.transform, configs.Count);
        prefab.txtCounts = Kids<Text>(prefab.transform, configs.Count);
        int nLimit = ConfigDataMgr.GlobalData.turnTableLimit;
        Fresh.Tap<FormMain>("OnClickTurnTable");
        var form = Fresh.Newest<FormTurnTable>();
        Assert.Equal(configs.Select(a => "x" + ToolsMgr.CountToKorM(a.rewardCount)), form.txtCounts.Select(a => a.text));
        Assert.Equal(string.Format(Localization.Get("str_turnTableRemain"), nLimit), form.txtRemainTimes.text);

        // The day's first spin is free, and the form stays while it turns; the sector's reward is
        // paid once when the pop-up closes.
        Assert.False(form.goAdIcon.activeSelf);
        Fresh.Tap<FormTurnTable>("OnClickAd");
        Fresh.Tap<FormTurnTable>("OnClickClose");
        Assert.True(Open<FormTurnTable>());
        for (int i = 1; i <= nLimit; i++)
        {
            StandIn.Run(11);
            var formGetItem = Fresh.Newest<FormGetItem>();
            Assert.True(Open<FormGetItem>());
            var (type, dbCount) = ((eItemType)formGetItem.param[0], (double)formGetItem.param[1]);
            Assert.Contains(configs, a => a.rewardType == (int)type && a.rewardCount == dbCount);
            Func<double> balance = () => type == eItemType.Gold ? Data.Gold : Data.Diamond;
            double dbBefore = balance();
            Fresh.Tap<FormGetItem>("OnClickClose");
            Assert.Equal(dbBefore + dbCount, balance());
            Assert.Equal(string.Format(Localization.Get("str_turnTableRemain"), nLimit - i), form.txtRemainTimes.text);
            // The others are by video: none ready, no spin.
            Assert.True(form.goAdIcon.activeSelf);
            SetVideoReady(i > 1);
            Fresh.Tap<FormTurnTable>("OnClickAd");
            if (i == 1)
            {
                Assert.Equal(Localization.Get("str_video_notready"), Tip());
                StandIn.Run(11);
                Assert.False(Open<FormGetItem>());
                SetVideoReady(true);
                Fresh.Tap<FormTurnTable>("OnClickAd");
            }
        }
        // The day's spins are used: a tap turns nothing; the next day gives them again.
        StandIn.Run(11);
        Assert.False(Open<FormGetItem>() || form.goAd_CanClick.activeSelf);
        StandIn.FrameSeconds = 24 * 3600;
        StandIn.Step();
        StandIn.FrameSeconds = 1f / 30;
        form.CloseSelf();
        Fresh.Tap<FormMain>("OnClickTurnTable");
        Assert.Equal(string.Format(Localization.Get("str_turnTableRemain"), nLimit), form.txtRemainTimes.text);
        Assert.False(form.goAdIcon.activeSelf);

        // A purchase is answered unpaid.
        bool? bPaid = null;
        SDKMgr.Purchase(1, () => bPaid = true, () => bPaid = false);
        Assert.Equal((false, Localization.Get("str_pay_fail"), false), (bPaid.Value, Tip(), Data.IsRemoveAd));
        Assert.Empty(StandIn.Errors);
        return null;
    }

    [Fact]
    public void SigninOpensOnEnteringTheBathUntilTodaysRewardIsTakenAndMarksTheDay() { Play(nameof(SigninFirst), nameof(SigninAgain)); }

    static object SigninFirst(object _)
    {
        Fresh.Boot();
        var slots = Fresh.Newest<FormSignIn>().grid.getListSlot().Cast<DaySlot>().ToList();
        Assert.True(Open<FormSignIn>());
        Assert.Equal(ConfigDataMgr.Ins.getAllSignInConfigData().Count, slots.Count);
        Assert.DoesNotContain(slots, a => a.go_GettedNormal.activeSelf);
        // Taken once: a second tap pays nothing.
        Fresh.Tap<FormSignIn>("OnClickGetReward");
        Fresh.Tap<FormSignIn>("OnClickGetReward");
        StandIn.Step();
        var day = ConfigDataMgr.Ins.getSignInConfigData(1);
        var formMain = Fresh.Newest<FormMain>();
        Assert.Equal(ToolsMgr.CountToKorM(day.rewardValue), day.rewardType == 0 ? formMain.txtGold.text : formMain.txtDiamond.text);
        Assert.Equal(new[] { true, false }, slots.Take(2).Select(a => a.go_GettedNormal.activeSelf));
        Application.Quit();
        return null;
    }

    static object SigninAgain(object _)
    {
        Fresh.Boot();
        Assert.False(Open<FormSignIn>());
        // The next day, opened as the bath's entry opens it, it pays the second day's reward.
        StandIn.FrameSeconds = 24 * 3600;
        StandIn.Step();
        StandIn.FrameSeconds = 1f / 30;
        double dbGold = Data.Gold;
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormSignIn>();
        Fresh.Tap<FormSignIn>("OnClickGetReward");
        Assert.Equal(dbGold + ConfigDataMgr.Ins.getSignInConfigData(2).rewardValue, Data.Gold);
        return null;
    }

    [Fact]
    public void GuideStepsOnFromItsConfigAndAStepShownOnceIsNotShownAgain() { Play(nameof(GuideFirst), nameof(GuideLast), nameof(GuideDone)); }

    static string GuideText(int i) { return Localization.Get(ConfigDataMgr.Ins.getAllGuideConfigData()[i].strIndex); }

    /// <summary>The first step goes on at any tap to the second, which points at the main form's task button.</summary>
    static object GuideFirst(object _)
    {
        Fresh.Boot();
        Assert.Equal(GuideText(0), Fresh.Newest<FormGuide>().mTxtContent.text);
        Fresh.Tap<FormGuide>("OnClickBg");
        StandIn.Run(0.5f);
        Assert.Equal(GuideText(1), Fresh.Newest<FormGuide>().mTxtContent.text);
        Assert.Null(Tip());
        Application.Quit();
        return null;
    }

    /// <summary>Both shown, the next start shows the last step; a tap ends the guide.</summary>
    static object GuideLast(object _)
    {
        Fresh.Boot();
        Assert.Equal(GuideText(2), Fresh.Newest<FormGuide>().mTxtContent.text);
        Fresh.Tap<FormGuide>("OnClickBg");
        StandIn.Run(0.5f);
        Assert.False(Open<FormGuide>());
        Application.Quit();
        return null;
    }

    static object GuideDone(object _)
    {
        Fresh.Boot();
        Assert.False(Open<FormGuide>());
        Assert.Empty(StandIn.Errors);
        return null;
    }

    [Fact]
    public void LostAndFoundRedDotShowsWhileAnItemWithAnOwnerWaits() { Play(nameof(RedDot)); }

    static object RedDot(object _)
    {
        Fresh.Boot();
        // The badge on the main form's lost-and-found button, hidden, as the editor sets it.
        var goBtn = new GameObject("BtnLostAndFound");
        goBtn.SetActive(false);
        goBtn.transform.SetParent(Fresh.Newest<FormMain>().transform);
        var item = goBtn.AddComponent<RedDotItem>();
        item.listRedDotType.Add(eRedDotType.LostAndFound);
        item.goRedDot = new GameObject("goRedDot");
        item.goRedDot.transform.SetParent(goBtn.transform);
        item.goRedDot.SetActive(false);
        goBtn.SetActive(true);

        // An item dropped in the bath (Bath.CreateLost notifies) whose owner asked for it shows the
        // badge until it is answered.
        var customer = ConfigDataMgr.Ins.getAllCustomerConfigData().First(a => a.lostfoundIDs.Length > 0);
        int nType = customer.lostfoundIDs[0];
        var lostData = new LostData(nType, 1, 0, 0, 0, (eLostAndFoundType)nType);
        lostData.nCustomerID = customer.ID;
        Data.OwnerLostProperty()[nType] = lostData;
        UnitySingleton<RedDotMgr>.Ins.Notify(eRedDotType.LostAndFound);
        StandIn.Step();
        Assert.True(item.goRedDot.activeSelf);
        Data.CleanOwnerLostProperty(nType);
        StandIn.Step();
        Assert.False(item.goRedDot.activeSelf);
        return null;
    }

    static T[] Kids<T>(Transform parent, int nCount) where T : Component
    {
        return Enumerable.Range(0, nCount).Select(i =>
        {
            var go = new GameObject(typeof(T).Name + i, typeof(T));
            go.transform.SetParent(parent);
            return go.GetComponent<T>();
        }).ToArray();
    }

    static void SetVideoReady(bool bReady)
    {
        var handler = (SDKHandler)typeof(SDKMgr).GetField("sdkHandler", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        handler.IsRewardVideoReady = bReady;
    }
}
