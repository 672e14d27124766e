// Stand-in for the ad, billing, sign-in and analytics SDK behind ISDKHandler. No ad network, store
// or account service is here: ads play at once and succeed, a purchase answers unpaid, login fails,
// remote keys give the default asked for, and analytics events are printed to standard error.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SDKHandler : ISDKHandler
{
    public bool IsRewardVideoReady { get; set; } = true;

    public bool IsInterstitialReady { get; set; } = true;

    public bool CanShowInterstitial { get; set; } = true;

    public void Init(MonoBehaviour monoHandler)
    {
    }

    public void ShowRewardVideo(string strScene, Action<eSdkCode, string> OnShowRes)
    {
        OnShowRes?.Invoke(eSdkCode.SDK_Success, strScene);
    }

    public void ShowInterstitial(string strScene, Action<eSdkCode, string> OnShowRes)
    {
        OnShowRes?.Invoke(eSdkCode.SDK_Success, strScene);
    }

    public void Event(string strEvent, Dictionary<string, string> dicVal)
    {
        Print(strEvent + " " + string.Join(" ", dicVal));
    }

    public void Event_GameLoading() { Print("GameLoading"); }

    public void Event_GameEnter() { Print("GameEnter"); }

    public void Event_LevelStart(int nMissionID) { Print("LevelStart " + nMissionID); }

    public void Event_LevelEnd(int nMissionID, bool bPass) { Print("LevelEnd " + nMissionID + " " + bPass); }

    public void Event_OnUpdatePlayerLevel(int nLevel) { Print("UpdatePlayerLevel " + nLevel); }

    public void Event_OnUserGuideStep(string strEvent) { Print("UserGuideStep " + strEvent); }

    public void Event_BuyProduct(double dbPrice, string goodsID) { Print("BuyProduct " + goodsID + " " + dbPrice); }

    public void Login(Action<eSdkCode, string> OnLoginRes)
    {
        OnLoginRes?.Invoke(eSdkCode.SDK_Fail, "no account service");
    }

    public void Purchase(string strID, Action<eSdkCode, string> OnPurchaseRes)
    {
        OnPurchaseRes?.Invoke(eSdkCode.SDK_Fail, strID);
    }

    public void QueryPurchase(string[] strGoodsJson)
    {
    }

    public void ResumePurchase(Action<eSdkCode, string[]> OnPurchaseRes)
    {
        OnPurchaseRes?.Invoke(eSdkCode.SDK_Fail, new string[0]);
    }

    public bool GetValueKey(string strKey, bool bDefaultVal)
    {
        return bDefaultVal;
    }

    public string GetNetworkType()
    {
        return "NO_NETWORK";
    }

    public void SetLocalNotification(string strID, string strTitle, string strContent, TimeSpan tsToNotify)
    {
    }

    static void Print(string strEvent)
    {
        Console.Error.WriteLine("[sdk event] " + strEvent);
    }
}
