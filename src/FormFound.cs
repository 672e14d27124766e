/*
 * Shows a found item and lets the player return it or keep it privately. param[1] selects the
 * lost-property entry and param[4] picks the icon. Params 0, 2, 3 and 4, together with param[1],
 * feed the matching, description and outcome calls. If the entry has an owner, the owner panel is
 * filled; otherwise the lost panel offers a random private reward behind an ad. Each button gets
 * an outcome from GameDataMgr, opens FormReturnOrPrivate with it, and closes this form.
 */
using DG.Tweening;
using System;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class FormFound : Form
{
    public GameObject go_OwnerFound, go_OwnerLost;
    public Image img_IconFound, img_IconLost;
    public Text txt_DescFound, txt_DescLost;

    public Image img_OwnerIcon;
    public Text txt_OwnerDesc, txt_LostAdsValue;

    public Image img_valueIcon1, img_valueIcon2;
    public Text txt_PrivateValue, txt_OwnerName;

    /// <summary>
    /// The customer id from the lost entry. 0 selects the lost panel, and any positive value
    /// selects the found panel.
    /// </summary>
    private int OwnerID;
    /// <summary>
    /// Reset to 0 on each OnReset and set only in the no-owner branch, so a value from an earlier
    /// showing is never reused.
    /// </summary>
    private double privateReward;

    protected override void OnReset()
    {
        privateReward = 0;
        // param[1] is cast to int and used as the key into the table returned by
        // OwnerLostProperty.
        LostData lostData = Singleton<GameDataMgr>.Ins.OwnerLostProperty()[(int)param[1]];
        OwnerID = lostData.nCustomerID;
        go_OwnerLost.SetActive(OwnerID == 0);
        go_OwnerFound.SetActive(OwnerID > 0);

        // Both panels share one sprite, named from param[4].
        img_IconFound.sprite = img_IconLost.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource("lostFound_icon_"+(int)param[4], ResouceType.Icon);

        if (OwnerID > 0)
        {

            CustomerConfigData customerConfigData = Singleton<ConfigDataMgr>.Ins.getCustomerConfigData(OwnerID);
            img_OwnerIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(customerConfigData.iconName, ResouceType.Icon);
            txt_OwnerDesc.text = UnitySingleton<GameMgr>.Ins.PropertyDesc(lostData);
            txt_OwnerName.text = Localization.Get(customerConfigData.name);

            int matchID = Singleton<GameDataMgr>.Ins.MatchingThings((int)param[0], (int)param[4], (int)param[2], (int)param[3], (int)param[1]);
            LostMatchingConfigData lostMatchingConfigData = Singleton<ConfigDataMgr>.Ins.getLostMatchingConfigData(matchID);
        }

        else
        {
            LostMatchingConfigData lostMatchingConfigData = Singleton<ConfigDataMgr>.Ins.getLostMatchingConfigData(0);
            // privateSucceed[1] holds the reward type. Coin shows the money icon, and any other
            // type shows the diamond icon.
            img_valueIcon2.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(lostMatchingConfigData.privateSucceed[1]==(int)eRewardType.Coin?"icon_money":"icon_Diamond", ResouceType.Icon);
            
            // A random draw between privateSucceed[2] and [3]. For coin rewards it is scaled by
            // per-second income (per-minute income / 60), so the bounds count seconds of income;
            // for diamonds the draw is the amount itself. For example, a coin draw of 120 with 600
            // per minute gives 120 × 10 = 1200.
            privateReward = UnityEngine.Random.Range(lostMatchingConfigData.privateSucceed[2], lostMatchingConfigData.privateSucceed[3]) * (lostMatchingConfigData.privateSucceed[1] == (int)eRewardType.Coin ? Singleton<GameDataMgr>.Ins.BathIncomeEachMiniute() / 60d:1d) ;
            txt_LostAdsValue.text = string.Format(Localization.Get("str_willget"), ToolsMgr.CountToKorM(privateReward));
        }

        // One description, computed with whether an owner exists, is assigned to both panels.
        txt_DescLost.text = txt_DescFound.text = UnitySingleton<GameMgr>.Ins.PlayerDesc((int)param[0], (int)param[4], (int)param[2], (int)param[3], OwnerID > 0);
    }

    public void OnClickPrivate()
    {
        (eLostAndFoundResult result, int rewardType, double value, int matchID) returnThing = Singleton<GameDataMgr>.Ins.PrivateThing((int)param[0], (int)param[4], (int)param[2], (int)param[3], (int)param[1]);
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormReturnOrPrivate>(returnThing.result, returnThing.rewardType, returnThing.value, OwnerID,(int)param[4],(int)param[0], (int)param[2], (int)param[3],returnThing.matchID, (int)param[1]);
        OnClickClose();
    }

    public void OnClickReturn()
    {
        (eLostAndFoundResult result, int rewardType, double value, int matchID) returnThing = Singleton<GameDataMgr>.Ins.ReturnThing((int)param[0], (int)param[4], (int)param[2], (int)param[3], (int)param[1]);
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormReturnOrPrivate>(returnThing.result, returnThing.rewardType, returnThing.value, OwnerID, (int)param[4], (int)param[0], (int)param[2], (int)param[3], returnThing.matchID, (int)param[1]);
        OnClickClose();
    }

    public void OnClickAds()
    {

        ToolsMgr.ShowRewardVideo(() =>
        {
            (eLostAndFoundResult result, int rewardType, double value, int matchID) returnThing = Singleton<GameDataMgr>.Ins.PrivateThing((int)param[0], (int)param[4], (int)param[2], (int)param[3], (int)param[1]);

            // Unlike OnClickPrivate, this forwards privateReward from OnReset rather than the
            // value PrivateThing returns, so the amount shown on the ad button is the one passed
            // on.
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormReturnOrPrivate>(returnThing.result, returnThing.rewardType, privateReward, OwnerID, (int)param[4], (int)param[0], (int)param[2], (int)param[3], returnThing.matchID, (int)param[1]);
            OnClickClose();
        }, SubEventId_AD.privateLost);
    }

    /// <summary>
    /// Makes the same ReturnThing call and push as OnClickReturn.
    /// </summary>
    public void OnClickLostAndFound()
    {

        (eLostAndFoundResult result, int rewardType, double value, int matchID) returnThing = Singleton<GameDataMgr>.Ins.ReturnThing((int)param[0], (int)param[4], (int)param[2], (int)param[3], (int)param[1]);
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormReturnOrPrivate>(returnThing.result, returnThing.rewardType, returnThing.value, OwnerID, (int)param[4], (int)param[0], (int)param[2], (int)param[3], returnThing.matchID, (int)param[1]);
        OnClickClose();
    }

}
