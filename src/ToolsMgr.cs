using System;
using Tool.Database;
using UniRx;
using UnityEngine;

/// <summary>
/// Shared helpers: number and time text, tips and pop-ups, timers, ads, reward effects.
/// </summary>
public static class ToolsMgr
{
    private static float fLastInterstitialTime = float.MinValue;

    /// <summary>
    /// Below 1000 the whole number; above, one UnitConfig unit per factor of 1000 (K, M, B, T) with
    /// up to two decimals, e.g. 12345 reads "12.35K".
    /// </summary>
    public static string CountToKorM(this double count)
    {
        var listUnit = ConfigDataMgr.Ins.getAllUnitConfigData();
        int nUnit = 0;
        while (Math.Abs(count) >= 1000 && nUnit < listUnit.Count)
        {
            count /= 1000;
            nUnit++;
        }
        if (nUnit == 0)
            return Math.Truncate(count).ToString();
        return count.ToString("0.##") + listUnit[nUnit - 1].unit;
    }

    public static string CountToKorM(this int count)
    {
        return CountToKorM((double)count);
    }

    public static string GetPercentStrFromFloat(this float value)
    {
        return string.Format(ConstHandler.FmtPercent, value * 100);
    }

    public static void ShowTipsByKey(string key)
    {
        ShowTips(Localization.Get(key));
    }

    public static void ShowTips(string tips)
    {
        UnitySingleton<FormMgr>.Ins.ShowTipsMsg(tips);
    }

    public static void ShowDialog(string content, string btnLeft, string btnRight, Action onLeft, Action onRight)
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormDialog>(content, btnLeft, btnRight, onLeft, onRight);
    }

    /// <summary>
    /// Runs action once, seconds of game time from now; disposing the result cancels it.
    /// </summary>
    public static IDisposable Timer(float seconds, Action action)
    {
        return Observable.Timer(TimeSpan.FromSeconds(seconds)).Subscribe(_ => action?.Invoke());
    }

    /// <summary>
    /// Runs action again and again, each time after a random wait between min and max seconds,
    /// until owner is destroyed.
    /// </summary>
    public static IDisposable RandomInterval(float min, float max, Action action, Component owner)
    {
        return Timer(UnityEngine.Random.Range(min, max), () =>
        {
            action?.Invoke();
            RandomInterval(min, max, action, owner);
        }).AddTo(owner);
    }

    public static void ShowRewardVideo(Action onSuccess, SubEventId_AD adId)
    {
        SDKMgr.ShowRewardVideo(onSuccess, adId.ToString());
    }

    public static void ShowRewardVideo(Action onSuccess, SubEventId_AD adId, string param)
    {
        SDKMgr.ShowRewardVideo(onSuccess, adId + "_" + param);
    }

    /// <summary>
    /// Every other time on average, and no sooner than GlobalConfig.adCommonCD seconds after the
    /// last one.
    /// </summary>
    public static void RandomShowInterstitial(string scene)
    {
        if (Time.time - fLastInterstitialTime < ConfigDataMgr.GlobalData.adCommonCD || UnityEngine.Random.value < 0.5f)
            return;
        fLastInterstitialTime = Time.time;
        SDKMgr.ShowInterstitial(scene);
    }

    public static void ShowGetItemForm(eItemType itemType, double count)
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormGetItem>(itemType, count, false, false);
    }

    public static void ShowGetGoldFlyEff(double count)
    {
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Main_ShowGetGoldFlyEff, count);
    }

    public static void ShowGetDiamondFlyEff(double count)
    {
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Main_ShowGetDiamondFlyEff, count);
    }

    /// <summary>
    /// After delay, takes the effect from the pool at the world position pos under parent, scaled,
    /// and recycles it lifeTime later.
    /// </summary>
    public static void ShowEffPoolObject(string resName, Transform parent, Vector3 pos, float lifeTime, float delay = 0, float scale = 1)
    {
        Timer(delay, () =>
        {
            var go = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(resName, parent, ResouceType.PrefabItem);
            go.transform.position = pos;
            go.transform.localScale = Vector3.one * scale;
            Timer(lifeTime, () => UnitySingleton<ResMgr>.Ins.RecycleObj(go)).AddTo(go.transform);
        }).AddTo(parent);
    }

    /// <summary>
    /// A countdown: "mm:ss", or "hh:mm:ss" from one hour on, counting a started second as whole; a
    /// time past gives "00:00".
    /// </summary>
    public static string getTimeStrOfTimeSpan(TimeSpan span)
    {
        span = TimeSpan.FromSeconds(Math.Ceiling(Math.Max(0, span.TotalSeconds)));
        if (span.TotalHours >= 1)
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        return string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
    }

    public static string getDeltaTimeStr(DateTime from, DateTime to)
    {
        return getTimeStrOfTimeSpan(to - from);
    }

    public static string GetDeltaTimeStrFromNow(DateTime to)
    {
        return getDeltaTimeStr(TimeHandler.Now, to);
    }

    public static Color ParseHtmlColor(string html)
    {
        return html.ParseHtmlColor();
    }

    /// <summary>
    /// The point of the UI camera's world that shows on screen where worldPos shows through camera.
    /// </summary>
    public static Vector3 GetUIPosFromWorldPos(Camera camera, Vector3 worldPos)
    {
        return UnitySingleton<GameMgr>.Ins.uiCamera.ScreenToWorldPoint(camera.WorldToScreenPoint(worldPos));
    }

    public static void SetZToZero(Transform trans)
    {
        var pos = trans.localPosition;
        trans.localPosition = new Vector3(pos.x, pos.y, 0);
    }
}
