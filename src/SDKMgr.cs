/*
 * Routes the game's ads, analytics events, in-app purchases, login and local notifications through
 * one ISDKHandler that Init supplies, and parses JSON server responses into small models. Until
 * Init runs, bIsEditor stays true, so rewards and purchases succeed at once, login reports Fail
 * and most events are dropped. After Init, calls are forwarded to the handler, and its eSdkCode
 * results become game callbacks and localized tips. Handler calls sit inside try/catch blocks that
 * only log, so SDK failures do not reach the caller. The parsing helpers accept capitalized or
 * lowercase keys and turn activity times from Unix seconds into local DateTime values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UniRx;

public static class SDKMgr
{

    #region All Paras
    static Dictionary<eLeaderBoardType, string> dicLeadBoard = new Dictionary<eLeaderBoardType, string>();
    public static bool bLogin = false;

    public static List<ActivityModle> Activities = new List<ActivityModle>();

    #endregion

    #region Delegate

    static System.Action OnVideoReward;

    static System.Action OnPaySuc;
    static System.Action OnPayFail;
    /// <summary>
    /// The purchase success callback reads this field when it runs, not the value in effect when
    /// that purchase started, so a newer Purchase call replaces what an older callback sees.
    /// </summary>
    static int nCurPayGoodsConfigID;
    static System.Action<eSDKResultType> OnLogin;
    static System.Action<eSDKResultType> OnSaveGameData;
    static System.Action<eSDKResultType, string> OnLoadGameData;
    static System.Action<eSDKResultType, List<ActivityModle>> OnGetActivity;

    #endregion

    #region Not Need change

    //该变量用于区分是否为真机发布或Unity编辑器上运行；
    //如果为true则为Unity编辑器上运行，否则为真机发布模式；
    static bool bIsEditor = true;
    /// <summary>
    /// Stays null until Init runs; most calls use ?. on it, so with no handler they do nothing and
    /// their callbacks never fire.
    /// </summary>
    static ISDKHandler sdkHandler = null;
    static bool bIsLoadingData = false;

    #endregion

    #region mian

    #region Common
    /// <summary>
    /// bIsEditor is cleared before anything else, so even a null handler or a later exception
    /// leaves the manager in device mode. The handler is initialized first, then it is asked about
    /// every configured product, then the display flag is computed; an exception stops the
    /// remaining steps and is only logged.
    /// </summary>
    public static void Init(ISDKHandler _sdkHandler)
    {
        bIsEditor = false;
        sdkHandler = _sdkHandler;
        
        try
        {
            if (sdkHandler != null)
                sdkHandler.Init(GameMgr.Ins);
            // Each purchase config contributes its store goodsID, so the handler is queried for
            // the full catalogue in one call.
            List<InPurchaseGoodsConfigData> logGoodsConfigs = ConfigDataMgr.Ins.getAllInPurchaseGoodsConfigData();
            if(sdkHandler !=null)
                sdkHandler.QueryPurchase(logGoodsConfigs.Select(a => a.goodsID).ToArray());
            // CheckDisplayInpurchase already sets the property itself; here its return value is
            // assigned again.
            IsDisplayInpurchase = CheckDisplayInpurchase();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }


    /// <summary>
    /// Defaults to false until Init or CheckDisplayInpurchase sets it.
    /// </summary>
    public static bool IsDisplayInpurchase
    {
        get;
        private set;
    }

    #region RewardVideo
    /// <summary>
    /// Checked in order: editor mode grants the reward at once, purchased ad removal grants it
    /// without a video, a ready video is shown, and otherwise the player only gets a not-ready tip.
    /// </summary>
    public static void ShowRewardVideo(System.Action _OnReward,string strScene)
    {
        if (!bIsEditor)
        {
            if (GameDataMgr.Ins.IsRemoveAd)
            {
                _OnReward?.Invoke();
            }
            else if (IsRewardVideoReady())
            {
                Debug.Log("BeginShow RewardVideo");
                OnVideoReward = _OnReward;
                sdkHandler?.ShowRewardVideo(strScene, (eSdkCode code, string msg) =>
                {
                    Debug.Log(string.Format("EndShow RewardVideo code:{0} msg:{1}", code, msg));
                    // Only SDK_Success grants the reward; a cancel and any other code end with
                    // just the log line.
                    switch (code)
                    {
                        case eSdkCode.RETCODE_SDK_CANCEL:
                            break;
                        case eSdkCode.SDK_Success:
                            _OnReward?.Invoke();
                            break;
                    }
                });
            }
            else
            {
                ToolsMgr.ShowTipsByKey("str_video_notready");
            }
        }
        else
        {
            _OnReward?.Invoke();
        }
    }

    #endregion

    #region Interstitial

    /// <summary>
    /// Nothing is shown in editor mode, without a handler, after ad removal, or when the handler
    /// reports it cannot show one; the result code is only logged.
    /// </summary>
    public static void ShowInterstitial(string strScene = null)
    {
        if (!bIsEditor && sdkHandler != null)
        {
            if (GameDataMgr.Ins.IsRemoveAd)
            {
                return;
            }
            if (!sdkHandler.CanShowInterstitial)
            {
                Debug.Log("Can Not Show Interstitial");
                return;
            }
            Debug.Log("BeginShow Interstitial");
            sdkHandler.ShowInterstitial(strScene, (eSdkCode code, string msg) =>
            {
                Debug.Log(string.Format("EndShow Interstitial code:{0} msg:{1}", code, msg));
                switch (code)
                {
                    case eSdkCode.SDK_Success:
                        break;
                    default:
                        break;
                }
            });
            return;
        }
        return;
    }

    #endregion

    /// <summary>
    /// The SubEventId name becomes the only key and strVal its value, so a call without strVal
    /// sends one entry whose value is "EventValue".
    /// </summary>
    public static void Event(EventId_New eventId, SubEventId key, string strVal = "EventValue")
    {
        if (bIsEditor)
        {
            return;
        }
        try
        {
            string _eventid = eventId.ToString();
            Dictionary<string, string> _key = new Dictionary<string, string>();
            _key.Add(key.ToString(), strVal);
            sdkHandler?.Event(_eventid, _key);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }
    /// <summary>
    /// Same as the overload above, but the key string is used as given.
    /// </summary>
    public static void Event(EventId_New eventId,string key, string strVal = "EventValue")
    {
        if (bIsEditor)
        {
            return;
        }
        try
        {
            string _eventid = eventId.ToString();
            Dictionary<string, string> _key = new Dictionary<string, string>();
            _key.Add(key, strVal);
            sdkHandler?.Event(_eventid, _key);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }
    #endregion

    #region GA
    /// <summary>
    /// Like the other event methods below, it is dropped in editor mode, and any handler exception
    /// is logged and swallowed so analytics never interrupts gameplay.
    /// </summary>
    public static void Event_GameLoading()
    {
        if (bIsEditor)
        {
            return;
        }
        try
        {
            sdkHandler?.Event_GameLoading();
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public static void Event_GameEnter()
    {
        if (bIsEditor)
        {
            return;
        }
        try
        {
            sdkHandler?.Event_GameEnter();
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public static void Event_LevelStart(int nMissionID)
    {
        if (bIsEditor)
        {
            return;
        }
        try
        {
            sdkHandler?.Event_LevelStart(nMissionID);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }
    /// <summary>
    /// bPass tells the handler whether the mission ended in a win or a loss.
    /// </summary>
    public static void Event_LevelEnd(int nMissionID, bool bPass)
    {
        if (bIsEditor)
        {
            return;
        }
        try
        {
            sdkHandler?.Event_LevelEnd(nMissionID, bPass);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public static void Event_OnUpdatePlayerLevel(int nLevel)
    {
        if (bIsEditor)
        {
            return;
        }
        try
        {
            sdkHandler?.Event_OnUpdatePlayerLevel(nLevel);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }
    #endregion
    public static void Event_OnUserGuideStep(string strEvent)
    {
        if (bIsEditor)
        {
            return;
        }
        try
        {
            sdkHandler?.Event_OnUserGuideStep(strEvent);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }



    #region Inpurchase

    /// <summary>
    /// The GM test switch and editor mode return true without updating the property. Otherwise the
    /// remote key "iap_display" is read with true as its fallback. With a null handler,
    /// displayValue is null and reading Value throws InvalidOperationException, so the catch
    /// returns false and the property keeps its earlier value.
    /// </summary>
    public static bool CheckDisplayInpurchase()
    {
        if (GameMgr.GameSetting.bGMTest)
        {
            return true;
        }
        if (bIsEditor)
        {
            return true;
        }
        try
        {
            bool? displayValue = sdkHandler?.GetValueKey("iap_display", true);
            IsDisplayInpurchase = displayValue.Value;
            return IsDisplayInpurchase;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        return false;
    }
    /// <summary>
    /// In editor mode success fires at once. On device, the config ID is mapped to the store
    /// goodsID and the purchase goes to the handler. A config lookup that returns null throws on
    /// goodsID, which is logged, and neither callback fires.
    /// </summary>
    public static void Purchase(int goodsConfigID, System.Action _OnPaySuccess,System.Action _OnPayFail =null)
    {
        if (bIsEditor)
        {
            _OnPaySuccess?.Invoke();
        }
        else
        {
            try
            {
                // A null handler makes this comparison false. A missing network only shows a tip,
                // and the purchase still goes ahead.
                if (sdkHandler?.GetNetworkType() == "NO_NETWORK")
                {
                    ToolsMgr.ShowTipsByKey("str_net_connectfail");
                }
                string strCfgKey = ConfigDataMgr.Ins.getInPurchaseGoodsConfigData(goodsConfigID).goodsID;
                // These fields store the callbacks, while the result lambda below calls the
                // parameters it captured.
                OnPaySuc = _OnPaySuccess;
                OnPayFail = _OnPayFail;
                nCurPayGoodsConfigID = goodsConfigID;
                sdkHandler?.Purchase(strCfgKey, (eSdkCode code, string msg) =>
                {
                    Debug.Log(string.Format("BuyProductId code:{0} msg:{1}", code, msg));
                    switch (code)
                    {
                        // Before the success callback runs, the purchase is reported to analytics
                        // with the config's USD price and goodsID; if the config lookup returns
                        // null, only the report is skipped.
                        case eSdkCode.SDK_Success:
                            var logCfg = ConfigDataMgr.Ins.getInPurchaseGoodsConfigData(nCurPayGoodsConfigID);
                            if(logCfg != null)
                            {
                                sdkHandler?.Event_BuyProduct(logCfg.priceUSD,logCfg.goodsID);
                            }
                            ToolsMgr.ShowTipsByKey("str_pay_suc");
                            _OnPaySuccess?.Invoke();
                            break;
                        // A cancel is handled like any other failure: the same tip is shown and
                        // the same fail callback runs.
                        case eSdkCode.RETCODE_SDK_CANCEL:
                            ToolsMgr.ShowTipsByKey("str_pay_fail");
                            _OnPayFail?.Invoke();
                            break;
                        default:
                            ToolsMgr.ShowTipsByKey("str_pay_fail");
                            _OnPayFail?.Invoke();
                            break;
                    }
                });
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    /// <summary>
    /// Unlike most calls here, there is no editor check. OnResume is called only on SDK_Success,
    /// with the handler's product IDs. On failure only a tip is shown, and with a null handler
    /// nothing happens.
    /// </summary>
    public static void ResumePurchase(System.Action<string[]> OnResume)
    {
        try
        {
            sdkHandler?.ResumePurchase((eSdkCode code, string[] productIDs) =>
            {
                Debug.Log(string.Format("ResumePurchase code:{0} productIDs:{1}", code, productIDs));
                switch (code)
                {
                    case eSdkCode.SDK_Success:
                        ToolsMgr.ShowTipsByKey("str_resumepurchase_suc");
                        OnResume?.Invoke(productIDs);
                        break;
                    default:
                        ToolsMgr.ShowTipsByKey("str_resumepurchase_fail");
                        break;
                }
            });
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
    #endregion Inpurchase

    #region Login
    /// <summary>
    /// Editor mode always reports Fail, so code that waits for a successful login never takes that
    /// path in the editor. On device, any code other than SDK_Success becomes Fail. A synchronous
    /// exception also reports Fail before it is logged as an error.
    /// </summary>
    public static void Login(System.Action<eSDKResultType> _OnLoginSuccess)
    {
        OnLogin = _OnLoginSuccess;
        if (!bIsEditor)
        {
            try
            {
                sdkHandler?.Login((eSdkCode code, string msg) =>
                {
                    Debug.Log(string.Format("Login code:{0} msg:{1}", code, msg));
                    switch (code)
                    {
                        case eSdkCode.SDK_Success:
                            _OnLoginSuccess?.Invoke(eSDKResultType.Success);
                            break;
                        default:
                            _OnLoginSuccess?.Invoke(eSDKResultType.Fail);
                            break;
                    }
                });
            }
            catch (Exception e)
            {
                _OnLoginSuccess.Invoke(eSDKResultType.Fail);
                Debug.LogError(e);
            }
        }
        else
        {
            _OnLoginSuccess.Invoke(eSDKResultType.Fail);
        }
    }
    #endregion

    #region data
    public static void SaveGameData(string strData, System.Action<eSDKResultType> _OnSaveGameData)
    {
    }
    public static void LoadGameData(System.Action<eSDKResultType, string> OnLoadSuccess)
    {
    }
    #endregion
    #region Others
    public static void RestartGame()
    {
    }

    public static void SubmitLeaderBoardScore(eLeaderBoardType boardType, long lScore )
    {
    }

    public static void ShowLoaderBoard(eLeaderBoardType boardType)
    {
    }

    public static void FeedBackSubmit(string strDesc, string strContactWay, string strGameData)
    {
    }
    /// <summary>
    /// Forwarded to the handler even in editor mode; tsToNotify is passed as given, and exceptions
    /// are only logged.
    /// </summary>
    public static void SetLocalNotification(string strID, string strTitle, string strContent, System.TimeSpan tsToNotify)
    {
        try
        {
            sdkHandler?.SetLocalNotification(strID, strTitle, strContent, tsToNotify);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
    public static void GetActivities(string strChannel, string strLanguage, System.Action<eSDKResultType, List<ActivityModle>> _OnGetActivity)
    {
    }

    #endregion

    #region Ad
    public static bool IsRewardVideoReady()
    {
        return sdkHandler.IsRewardVideoReady;
    }
    #endregion

    #region Post URL

    /// <summary>
    /// Capitalized keys win over lowercase ones, so {"Code":1,"code":2} gives Code 1. A missing
    /// code stays -1 and a missing message stays empty. JObject.Parse throws if the text is not a
    /// JSON object.
    /// </summary>
    static RespondModle1 GetResFromJson(string strRes)
    {
        int nCode = -1;
        string strMsg = "";

        JObject jsonObject = JObject.Parse(strRes);
        JToken jt1, jt2;

        if (jsonObject.TryGetValue("Code", out jt1))
        {
            nCode = jt1.Value<int>();
        }
        else if (jsonObject.TryGetValue("code", out jt1))
        {
            nCode = jt1.Value<int>();
        }
        if (jsonObject.TryGetValue("Msg", out jt2))
        {
            strMsg = jt2.Value<string>();
        }
        else if (jsonObject.TryGetValue("msg", out jt2))
        {
            strMsg = jt2.Value<string>();
        }
        
        return new RespondModle1() { Code = nCode, Msg = strMsg };
    }
    /// <summary>
    /// Same key rules as GetResFromJson, plus a Data/data field read as a string, which stays empty
    /// when absent.
    /// </summary>
    static RespondModle2 GetResWithDataFromJson(string strRes)
    {
        int nCode = -1;
        string strMsg = "";
        string strData = "";

        JObject jsonObject = JObject.Parse(strRes);
        JToken jt1, jt2, jt3;

        if (jsonObject.TryGetValue("Code", out jt1))
        {
            nCode = jt1.Value<int>();
        }
        else if(jsonObject.TryGetValue("code", out jt1))
        {
            nCode = jt1.Value<int>();
        }
        if (jsonObject.TryGetValue("Msg", out jt2))
        {
            strMsg = jt2.Value<string>();
        }
        else if (jsonObject.TryGetValue("msg", out jt2))
        {
            strMsg = jt2.Value<string>();
        }
        if (jsonObject.TryGetValue("Data", out jt3))
        {
            strData = jt3.Value<string>();
        }
        else if (jsonObject.TryGetValue("data", out jt3))
        {
            strData = jt3.Value<string>();
        }
        return new RespondModle2() { Code = nCode, Msg = strMsg, data = strData };
    }
    /// <summary>
    /// Reads only the status code, with -1 when neither Code nor code is present.
    /// </summary>
    static RespondModle3 GetCodeResFromJson(string strRes)
    {
        int nCode = -1;
        JObject jsonObject = JObject.Parse(strRes);
        JToken jt1;
        if (jsonObject.TryGetValue("Code", out jt1))
        {
            nCode = jt1.Value<int>();
        }
        else if (jsonObject.TryGetValue("code", out jt1))
        {
            nCode = jt1.Value<int>();
        }
        return new RespondModle3() { Code = nCode };
    }
    /// <summary>
    /// Each element of the "data" array becomes one ActivityModle. A missing "data" key returns an
    /// empty list, and missing string fields come through as null.
    /// </summary>
    public static List<ActivityModle> GetActivitiesFromJson(string strRes)
    {
        JObject jsonObject = JsonConvert.DeserializeObject<JObject>(strRes);
        List<ActivityModle> modles = new List<ActivityModle>();

        JToken jt1;
        if (jsonObject.TryGetValue("data", out jt1))
        {
            var objects = jt1.Count<JToken>();
            for (int i = 0; i < objects; i++)
            {
                string strID = jt1[i].Value<string>("activityid");
                string strInfo = jt1[i].Value<string>("activityinfo");
                string strExtraData = jt1[i].Value<string>("extradata");
                long lStart = jt1[i].Value<long>("starttime");
                long lEnd = jt1[i].Value<long>("endtime");
                string strPrice = jt1[i].Value<string>("price");
                string strOriginalprice = jt1[i].Value<string>("originalprice");
                string strGoodsID = jt1[i].Value<string>("priceid");
                // TimeZone.ToLocalTime treats this Unspecified date as UTC, so origin is the Unix
                // epoch in local time. In a UTC+8 zone it is 1970-01-01 08:00, and starttime 86400
                // becomes 1970-01-02 08:00.
                DateTime origin = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                DateTime dtStart = origin.Add(System.TimeSpan.FromSeconds(lStart));
                // Recomputes the same origin before the end time is derived.
                origin = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                DateTime dtEnd = origin.Add(System.TimeSpan.FromSeconds(lEnd));

                // Each gameitems entry needs iteminfo in the form "id;count"; any other number of
                // parts is skipped. With iteminfo "1001;5" and num "2" the entry becomes {1001, 5,
                // 2}. InvariantCulture keeps a value like "1.5" parsing the same on any device
                // locale.
                var rewardTk = jt1[i].Value<JToken>("gameitems");
                List<double[]> listReward = new List<double[]>();
                for (int j = 0; j < rewardTk.Count<JToken>(); j++)
                {
                    string strInfo2 = rewardTk[j].Value<string>("iteminfo");
                    string strNum = rewardTk[j].Value<string>("num");
                    string[] strs = strInfo2.Split(';');
                    if (strs.Length == 2)
                    {
                        double id = System.Convert.ToDouble(strs[0], CultureInfo.InvariantCulture);
                        double count = System.Convert.ToDouble(strs[1], CultureInfo.InvariantCulture);
                        double price = System.Convert.ToDouble(strNum, CultureInfo.InvariantCulture);
                        listReward.Add(new double[] { id, count, price });
                    }
                }
                double[][] rewards = listReward.ToArray();
                // Prices are converted with InvariantCulture; a null price string converts to 0
                // rather than throwing.
                ActivityModle modle = new ActivityModle()
                {
                    strID = strID,
                    strInfo = strInfo,
                    strExtraData = strExtraData,
                    rewards = rewards,
                    dtStart = dtStart,
                    dtEnd = dtEnd,
                    fPrice = Convert.ToSingle(strPrice, CultureInfo.InvariantCulture),
                    fOriginalPrice = Convert.ToSingle(strOriginalprice, CultureInfo.InvariantCulture),
                    strGoodsID = strGoodsID
                };
                modles.Add(modle);
            }
        }
        return modles;
    }
    #endregion

    #endregion
}
