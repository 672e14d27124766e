/*
 * Shows a technician event with two choices, read from an EventConfigData passed in param[0].
 * Watching a reward video grants param[0] diamonds and sets the ad cooldown. The normal button
 * grants gold worth param[1] minutes of bath income and sets the close cooldown. For HideTip
 * events, the ad choice passes true and the normal choice passes false to the Sophisticate mood. A
 * plain close only sets the close cooldown.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class FormEventTechnician : Form
{
    public Text txtTitle, txtIncomeDesc_Ad, txtIncomeDesc_Normal, txtDesc;
    public Image imgPic;

    private EventConfigData config;

    protected override void OnShow()
    {
        config = (EventConfigData)param[0];
    }

    protected override void OnReset()
    {
        txtTitle.text = Localization.Get(config.name);
        txtDesc.text = Localization.Get(config.desc);
        // The ad reward is a fixed diamond amount taken straight from param[0] and is not scaled
        // by income.
        txtIncomeDesc_Ad.text = string.Format(Localization.Get("str_willget"), ToolsMgr.CountToKorM(config.param[0]));
        // Per-minute income times param[1]. For example, 500 per minute and param[1] of 10 shows
        // 5000, the same gold that OnClickNormal grants.
        txtIncomeDesc_Normal.text = ToolsMgr.CountToKorM(Singleton<GameDataMgr>.Ins.BathIncomeEachMiniute() * config.param[1]);
        imgPic.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(config.icon, ResouceType.Icon);
    }

    public void OnClickAd()
    {
        ToolsMgr.ShowRewardVideo(()=>
        {
            UnitySingleton<GameMgr>.Ins.CurBath.SetEventCD((eEventType)config.type, config.cd_ad);
            double dia = config.param[0];
            Singleton<GameDataMgr>.Ins.Diamond += dia;
            ToolsMgr.ShowGetDiamondFlyEff(dia);
            if (config.type == (int)eEventType.HideTip)
            {
                Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.Sophisticate, true);
            }
            // The HideTip statistic is counted for any event type shown here, while the mood
            // change above applies only to HideTip.
            Singleton<GameDataMgr>.Ins.AddStatistics(eStatisticsType.ClickAd_HideTip, 1);
            CloseSelf();

        }, SubEventId_AD.specialevent, "HideTip");
    }

    public void OnClickNormal()
    {
        UnitySingleton<GameMgr>.Ins.CurBath.SetEventCD((eEventType)config.type, config.cd_close);

        double gold = Singleton<GameDataMgr>.Ins.BathIncomeEachMiniute() * config.param[1];
        Singleton<GameDataMgr>.Ins.Gold += gold;
        ToolsMgr.ShowGetGoldFlyEff(gold);

        if (config.type == (int)eEventType.HideTip)
        {
            Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.Sophisticate, false);
        }

        CloseSelf();
    }

    public override void OnClickClose()
    {
        base.OnClickClose();
        UnitySingleton<GameMgr>.Ins.CurBath.SetEventCD((eEventType)config.type, config.cd_close);
    }
}
