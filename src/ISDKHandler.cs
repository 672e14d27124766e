/*
 * Result codes for SDK calls and the contract an SDK adapter implements for ads, analytics events,
 * login, purchases, remote keys, network type and local notifications. Asynchronous operations
 * report back through an Action that receives an eSdkCode together with a string or a string
 * array, and Init receives a MonoBehaviour host. Ad readiness and interstitial permission are
 * settable properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public enum eSdkCode
{
    SDK_Fail,
    SDK_Success, //不要用success，与SDK命名冲突，导致统计类型失败
    SDK_UnKnown,
    RETCODE_SDK_CANCEL,
}


public interface ISDKHandler
{
    void Init(MonoBehaviour monoHandler);

    bool IsRewardVideoReady { get; set; }

    bool IsInterstitialReady { get; set; }

    bool CanShowInterstitial { get; set; }

    void ShowRewardVideo(string strScene, Action<eSdkCode, string> OnShowRes);

    void ShowInterstitial(string strScene, Action<eSdkCode, string> OnShowRes);

    void Event(string strEvent, Dictionary<string, string> dicVal);

    void Event_GameLoading();

    void Event_GameEnter();

    void Event_LevelStart(int nMissionID);

    void Event_LevelEnd(int nMissionID, bool bPass);
    void Event_OnUpdatePlayerLevel(int nLevel);

    void Event_OnUserGuideStep(string strEvent);

    void Event_BuyProduct(double dbPrice, string goodsID);

    void Login(Action<eSdkCode, string> OnLoginRes);

    void Purchase(string strID, Action<eSdkCode, string> OnPurchaseRes);

    void QueryPurchase(string[] strGoodsJson);

    /// <summary>
    /// Unlike Purchase, this reports a string array through its callback, so several results can
    /// arrive in one call.
    /// </summary>
    void ResumePurchase(Action<eSdkCode, string[]> OnPurchaseRes);

    bool GetValueKey(string strKey, bool bDefaultVal);

    string GetNetworkType();

    void SetLocalNotification(string strID, string strTitle, string strContent, TimeSpan tsToNotify);
}
