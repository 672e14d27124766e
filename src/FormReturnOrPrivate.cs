/*
 * Shows the outcome of a lost-and-found event and settles it when the player clicks. The form
 * reads everything from its param array: [0] result type, [1] reward type, [2] amount, [3]
 * customer id, [4] lost item type, [8] a flag that helps choose between the return and private
 * panels, and [9] the id passed to CleanOwnerLostProperty. OnReset only fills text, icons and the
 * plead amount. Each click handler clears the lost property, changes the player's currency,
 * adjusts worker mood when the item has an owner, and closes the form. The two ad handlers pay
 * nPleadReward, so OnReset must have run first.
 */
using System;
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Linq;

public class FormReturnOrPrivate : Form
{

    public GameObject go_Return;
    public GameObject go_ReturnSucceed;
    public GameObject go_ReturnFail;
    //归还成功
    public Image img_ReturnIcon1;
    public Image img_ReturnIcon2;
    public Image img_ReturnCustomerIcon;
    public Text txt_ReturnDesc;
    public Image img_ReturnGetValueIcon;
    public Text txt_ReturnGetValue;

    //归还失败
    public Image img_ReturnPenaltyValueIcon;
    public Text txt_ReturnPenaltyValue;

    public GameObject go_Private;
    public GameObject go_PrivateSucceed;
    public GameObject go_PrivateFail;

    //私藏成功
    public Text txt_PrivateSucceed;

    //私藏失败
    public Text txt_PrivateFail;

    public Image img_PrivateGetValueIcon;
    public Text txt_PrivateGetValue;

    public Image img_PrivatePenaltyValueIcon;
    public Text txt_PrivatePenaltyValue;

    public Text txt_AdsPleadReturn;
    public Text txt_AdsPleadPrivate;

    /// <summary>
    /// Diamond amount offered for watching an ad after a failed return or private attempt. OnReset
    /// rolls it and the two ad callbacks read it; it is 0 for every other result.
    /// </summary>
    private int nPleadReward;

    protected override void OnReset()
    {
        this.nPleadReward = 0;
        var type = (eLostAndFoundResult)this.param[0];
        // The return panel is used only when param[8] is positive and the result is a return
        // outcome. Every other case falls to the private panel, including returnSucceed with
        // param[8] of 0.
        var bIsReturn = (int)this.param[8] > 0 && (type == eLostAndFoundResult.returnFail || type == eLostAndFoundResult.returnSucceed);
        this.go_Return.SetActive(bIsReturn);
        this.go_Private.SetActive(!bIsReturn);
        //归还成功/失败
        this.go_ReturnSucceed.SetActive(type == eLostAndFoundResult.returnSucceed);
        this.go_ReturnFail.SetActive(type == eLostAndFoundResult.returnFail);
        //私藏成功/失败
        this.go_PrivateSucceed.SetActive(type == eLostAndFoundResult.privateSucceed || (type == eLostAndFoundResult.returnSucceed && (int)this.param[8] == 0));
        this.go_PrivateFail.SetActive(type == eLostAndFoundResult.privateFail);
        var cusId = (int)this.param[3];

        if (bIsReturn && (int)this.param[8] > 0)
        {
            // Both item icons get the same sprite, chosen by lost item type; for example, type 3
            // loads lostFound_icon_3.
            this.img_ReturnIcon1.sprite = this.img_ReturnIcon2.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource("lostFound_icon_" + (int)this.param[4]);
            this.img_ReturnCustomerIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(Singleton<ConfigDataMgr>.Ins.getCustomerConfigData(cusId).iconName);
        }


        // reward is a local copy used only for display; the click handlers read param[2] again and
        // do their own conversion.
        var rewardType = (eRewardType)this.param[1];
        var reward = (double)this.param[2];
        // CoinIncome is minutes of the bath's income, paid and shown in gold.
        if (rewardType == eRewardType.CoinIncome)
        {
            rewardType = eRewardType.Coin;
            reward *= Singleton<GameDataMgr>.Ins.BathIncomeEachMiniute();
        }

        // These branches mirror the panel choice above, so the children filled here are the ones
        // just made visible.
        if (type == eLostAndFoundResult.returnSucceed && (int)this.param[8] > 0)
        {
            this.img_ReturnGetValueIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(rewardType == eRewardType.Coin ? "icon_money" : "icon_Diamond");
            this.txt_ReturnGetValue.text = string.Format(Localization.Get("str_willget"), ToolsMgr.CountToKorM(reward));
            // Without a customer id, the return description keeps whatever text it already had.
            if (cusId > 0)
            {
                // GetRandomChild picks one trait id from the customer's returnSucceedInfo. Its
                // localized text receives the localized lost item name as argument {0}.
                var traitIds = Singleton<ConfigDataMgr>.Ins.getCustomerConfigData(cusId).returnSucceedInfo.ToList();
                var rdId = traitIds.GetRandomChild();
                this.txt_ReturnDesc.text = string.Format(Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(rdId).strTrait), Localization.Get($"str_lostType_{(int)this.param[4]}"));
            }
        }
        else if (type == eLostAndFoundResult.returnFail)
        {
            this.img_ReturnPenaltyValueIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(rewardType == eRewardType.Coin ? "icon_money" : "icon_Diamond");
            // The penalty is displayed by putting a minus sign in front of the formatted amount.
            this.txt_ReturnPenaltyValue.text = "-" + ToolsMgr.CountToKorM(reward);
            // The failure description comes from the customer's returnFailInfo traits and is
            // formatted with the lost item name.
            this.txt_ReturnDesc.text = string.Format(Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(Singleton<ConfigDataMgr>.Ins.getCustomerConfigData((int)this.param[3]).returnFailInfo.ToList().GetRandomChild()).strTrait), Localization.Get($"str_lostType_{(int)this.param[4]}"));
            // With int bounds, Random.Range excludes the upper bound: pleadAdsReward of [10, 20]
            // yields 10 to 19.
            this.nPleadReward = UnityEngine.Random.Range(
                    ConfigDataMgr.GlobalData.pleadAdsReward[0], 
                    ConfigDataMgr.GlobalData.pleadAdsReward[1]);
            this.txt_AdsPleadReturn.text = string.Format(Localization.Get("str_willget"), ToolsMgr.CountToKorM(this.nPleadReward));
        }
        else if (type == eLostAndFoundResult.privateSucceed || (type == eLostAndFoundResult.returnSucceed && (int)this.param[8] == 0))
        {
            this.img_PrivateGetValueIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(rewardType == eRewardType.Coin ? "icon_money" : "icon_Diamond");
            this.txt_PrivateGetValue.text = string.Format(Localization.Get("str_willget"), ToolsMgr.CountToKorM(reward));

            if (cusId > 0)
            {
                // This format call passes a third argument, the numeric reward, so private-success
                // trait texts can embed the amount as {1}.
                this.txt_PrivateSucceed.text = string.Format(Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(Singleton<ConfigDataMgr>.Ins.getCustomerConfigData(cusId).privateSucceedInfo.ToList().GetRandomChild()).strTrait), Localization.Get($"str_lostType_{(int)this.param[4]}"), reward);
            }
            else if (type != eLostAndFoundResult.returnSucceed)
            {
                this.txt_PrivateSucceed.text = string.Format(Localization.Get("str_noOwnerPrivate"), Localization.Get($"str_lostType_{(int)this.param[4]}"), reward);
            }
            else
            {
                this.txt_PrivateSucceed.text = string.Format(Localization.Get("str_noOwnerReturn"), Localization.Get($"str_lostType_{(int)this.param[4]}"), reward);
            }

        }
        else if (type == eLostAndFoundResult.privateFail)
        {
            this.img_PrivatePenaltyValueIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(rewardType == eRewardType.Coin ? "icon_money" : "icon_Diamond");
            this.txt_PrivatePenaltyValue.text = "-" + ToolsMgr.CountToKorM(reward);

            if (cusId > 0)
            {
                // Without a customer, txt_PrivateFail is left unchanged, but the plead reward
                // below is still rolled.
                this.txt_PrivateFail.text = string.Format(Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(Singleton<ConfigDataMgr>.Ins.getCustomerConfigData(cusId).privateFailInfo.ToList().GetRandomChild()).strTrait), Localization.Get($"str_lostType_{(int)this.param[4]}"));
            }

            
            this.nPleadReward = UnityEngine.Random.Range(
                    ConfigDataMgr.GlobalData.pleadAdsReward[0],
                    ConfigDataMgr.GlobalData.pleadAdsReward[1]);
            this.txt_AdsPleadPrivate.text = string.Format(Localization.Get("str_willget"), ToolsMgr.CountToKorM(this.nPleadReward));
        }

    }


    //归还成功
    //领取奖励
    public void OnClickReturnSucceed()
    {
        // Every settle handler clears the lost property first, so the item is removed whether the
        // player gains or loses.
        Singleton<GameDataMgr>.Ins.CleanOwnerLostProperty((int)this.param[9]);
        if ((eRewardType)this.param[1] == eRewardType.Coin)
        {
            var v = (double)this.param[2];
            Singleton<GameDataMgr>.Ins.Gold += v;
            ToolsMgr.ShowGetGoldFlyEff(v);
        }
        else if ((eRewardType)this.param[1] == eRewardType.Diamond)
        {
            var v = (double)this.param[2];
            Singleton<GameDataMgr>.Ins.Diamond += v;
            ToolsMgr.ShowGetDiamondFlyEff(v);
        }
        else if ((eRewardType)this.param[1] == eRewardType.CoinIncome)
        {
            // CoinIncome stores minutes of bath income rather than a flat amount. For example, 5 ×
            // 200 per minute pays 1000 gold.
            var v = (double)this.param[2] * Singleton<GameDataMgr>.Ins.BathIncomeEachMiniute();
            Singleton<GameDataMgr>.Ins.Gold += v;
            ToolsMgr.ShowGetGoldFlyEff(v);
        }
        // Only an item with an owner affects worker mood. A successful return is the one outcome
        // that passes true to EventWorkerMood.
        if ((int)this.param[3] > 0)
        {
            Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.SocialButterfly, true);
        }

        // Only this handler records LostAndFoundSuccess, the counter FormStatistics lists among
        // its achievements.
        Singleton<GameDataMgr>.Ins.AddStatistics(eStatisticsType.LostAndFoundSuccess, 1);
        this.OnClickClose();
    }

    //归还失败
    public void OnClickReturnPenalty()
    {
        Singleton<GameDataMgr>.Ins.CleanOwnerLostProperty((int)this.param[9]);
        if ((eRewardType)this.param[1] == eRewardType.Coin)
        {
            // The penalty subtracts the raw param[2] from the matching currency.
            Singleton<GameDataMgr>.Ins.Gold -= (double)this.param[2];
        }
        else if ((eRewardType)this.param[1] == eRewardType.Diamond)
        {
            Singleton<GameDataMgr>.Ins.Diamond -= (double)this.param[2];
        }
        // FormPenaltyTip receives the reward type and the negated amount; for example, a 500
        // penalty is passed as -500.
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormPenaltyTip>((eRewardType)this.param[1], -(double)this.param[2]);
        if ((int)this.param[3] > 0)
        {
            Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.SocialButterfly, false);
        }

        this.OnClickClose();
    }

    //归还失败 看广告补偿
    public void OnClickReturnAds()
    {
        // All settlement runs inside the callback given to ShowRewardVideo, and the form stays
        // open until that callback runs. This path never deducts param[2]; it pays nPleadReward in
        // diamonds whatever param[1] is.
        ToolsMgr.ShowRewardVideo(() =>
        {
            Singleton<GameDataMgr>.Ins.CleanOwnerLostProperty((int)this.param[9]);
            Singleton<GameDataMgr>.Ins.Diamond += this.nPleadReward;
            ToolsMgr.ShowGetDiamondFlyEff(this.nPleadReward);
            if ((int)this.param[3] > 0)
            {
                Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.SocialButterfly, false);
            }
            this.OnClickClose();
        }, SubEventId_AD.returnFail);
    }

    //私藏成功
    //领取奖励
    public void OnClickPrivateSucceed()
    {
        // Pays out the same way as a successful return. The difference is that mood gets false and
        // no success statistic is recorded.
        Singleton<GameDataMgr>.Ins.CleanOwnerLostProperty((int)this.param[9]);
        if ((eRewardType)this.param[1] == eRewardType.Coin)
        {
            var v = (double)this.param[2];
            Singleton<GameDataMgr>.Ins.Gold += v;
            ToolsMgr.ShowGetGoldFlyEff(v);
        }
        else if ((eRewardType)this.param[1] == eRewardType.Diamond)
        {
            var v = (double)this.param[2];
            Singleton<GameDataMgr>.Ins.Diamond += v;
            ToolsMgr.ShowGetDiamondFlyEff(v);
        }
        else if ((eRewardType)this.param[1] == eRewardType.CoinIncome)
        {
            var v = (double)this.param[2] * Singleton<GameDataMgr>.Ins.BathIncomeEachMiniute();
            Singleton<GameDataMgr>.Ins.Gold += v;
            ToolsMgr.ShowGetGoldFlyEff(v);
        }
        if ((int)this.param[3] > 0)
        {
            Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.SocialButterfly, false);
        }

        this.OnClickClose();
    }

    //私藏失败
    public void OnClickPrivatePenalty()
    {
        // Mirrors OnClickReturnPenalty for the private panel, including the negated amount sent to
        // FormPenaltyTip.
        Singleton<GameDataMgr>.Ins.CleanOwnerLostProperty((int)this.param[9]);
        if ((eRewardType)this.param[1] == eRewardType.Coin)
        {
            Singleton<GameDataMgr>.Ins.Gold -= (double)this.param[2];
        }
        else if ((eRewardType)this.param[1] == eRewardType.Diamond)
        {
            Singleton<GameDataMgr>.Ins.Diamond -= (double)this.param[2];
        }
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormPenaltyTip>((eRewardType)this.param[1], -(double)this.param[2]);

        if ((int)this.param[3] > 0)
        {
            Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.SocialButterfly, false);
        }

        this.OnClickClose();
    }

    //私藏失败 看广告补偿
    public void OnClickPrivateAds()
    {
        // Same flow as OnClickReturnAds, but the ad event is tagged privateFail.
        ToolsMgr.ShowRewardVideo(() =>
        {
            Singleton<GameDataMgr>.Ins.CleanOwnerLostProperty((int)this.param[9]);
            Singleton<GameDataMgr>.Ins.Diamond += this.nPleadReward;
            ToolsMgr.ShowGetDiamondFlyEff(this.nPleadReward);
            if ((int)this.param[3] > 0)
            {
                Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.SocialButterfly, false);
            }
            this.OnClickClose();
        }, SubEventId_AD.privateFail);
    }
}
