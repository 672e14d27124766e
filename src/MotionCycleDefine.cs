/*
 * Result, reward and SDK-result enumerations; eResultType defaults to Fail, but eSDKResultType
 * defaults to Success.
 */
using UnityEngine;


public enum eResultType
{
    Fail,
    Success,
    Fail_Lack_Gold,
    Fail_Lack_Diamond,
    Fail_Lack_Item,
    Fail_Lack_Star,
    Fail_LvlMax,
}

public enum eRewardType
{
    Coin,
    Diamond,
    CoinIncome,
}

public enum eSDKResultType
{
    Success,
    Fail,
}
