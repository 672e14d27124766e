/*
 * Shows a special-event popup built from an EventConfigData passed as the first form parameter,
 * and applies the outcome the player picks. OnShow stores the config. OnReset fills the texts,
 * chooses an income line and icon by event type, and instantiates the event's own icon prefab
 * under the panel background. Watching a reward video sets the ad cooldown, applies the event
 * effect, passes true to the mood change and closes. Closing passes false to the mood change and
 * sets the close cooldown. Every later method reads config, so OnShow must run before them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Tool.Database;


public class FormEvent : Form
{
    public Text txtTitle, txtIncomeDesc, txtDesc, txtBtn;
    public Image imgIncomeIcon;

    private GameObject goIcon;
    /// <summary>
    /// Set in OnShow. Each method casts its type field to eEventType to choose what to do.
    /// </summary>
    private EventConfigData config;

    protected override void OnShow()
    {
        config = (EventConfigData)param[0];
    }

    protected override void OnReset()
    {
        txtTitle.text = Localization.Get(config.name);
        txtDesc.text = Localization.Get(config.desc);
        txtBtn.text = Localization.Get(config.btnTxt);
        // Hidden first, so only Director and Gang, which assign a sprite, show the icon; any other
        // type leaves it off.
        imgIncomeIcon.gameObject.SetActive(false);

        switch ((eEventType)config.type)
        {
            case eEventType.Director:
                // The shown income is per-minute bath income times param[0], so param[0] counts
                // minutes. For example, 200 per minute and param[0] of 30 gives 6000, formatted by
                // CountToKorM. GetEventIncome grants the same product.
                txtIncomeDesc.text = string.Format(Localization.Get("str_eventincome_01"), ToolsMgr.CountToKorM(Singleton<GameDataMgr>.Ins.BathIncomeEachMiniute() * config.param[0]));
                imgIncomeIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource("icon_money", ResouceType.Icon);
                imgIncomeIcon.gameObject.SetActive(true);
                imgIncomeIcon.SetNativeSize();
                break;
            case eEventType.Brainwash:
                // param[0] is formatted as a percentage, while param[1] goes into the second
                // placeholder as it is.
                txtIncomeDesc.text = string.Format(Localization.Get("str_eventincome_02"), ToolsMgr.GetPercentStrFromFloat(config.param[0]), config.param[1]);
                break;
            case eEventType.Gang:
                txtIncomeDesc.text = string.Format(Localization.Get("str_eventincome_03"), config.param[0]);
                imgIncomeIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource("icon_event_yuangong", ResouceType.Icon);
                imgIncomeIcon.gameObject.SetActive(true);
                imgIncomeIcon.SetNativeSize();
                break;
        }

        // Kept in goIcon so that OnClose can destroy it, since each reset instantiates a new copy.
        goIcon = UnitySingleton<ResMgr>.Ins.GetResourceInstantiate(config.eventFormIcon, goPanelBg.transform, ResouceType.PrefabItem);
    }

    public void OnClickAd()
    {
        // The event name is passed to the reward-video call as a tag. Types outside these four
        // cases leave it null.
        string str = null;
        switch ((eEventType)config.type)
        {
            case eEventType.Director:
                str = "Director";
                break;
            case eEventType.Brainwash:
                str = "Brainwash";
                break;
            case eEventType.Gang:
                str = "Gang";
                break;
            case eEventType.HideTip:
                str = "HideTip";
                break;
        }
        // The callback passes true to WorkerMood, and OnClickClose passes false, so the two
        // outcomes push the mood of the same worker natures in opposite directions.
        ToolsMgr.ShowRewardVideo(()=>
        {
            UnitySingleton<GameMgr>.Ins.CurBath.SetEventCD((eEventType)config.type, config.cd_ad);
            GetEventIncome();
            WorkerMood(true);
            CloseSelf();
        }, SubEventId_AD.specialevent, str);
    }

    public override void OnClickClose()
    {
        base.OnClickClose();
        WorkerMood(false);
        // Closing without the video uses cd_close instead of cd_ad.
        UnitySingleton<GameMgr>.Ins.CurBath.SetEventCD((eEventType)config.type, config.cd_close);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // The null check and the reset to null keep a repeated close from destroying the same
        // object twice.
        if (goIcon != null)
        {
            GameObject.Destroy(goIcon);
            goIcon = null;
        }
    }

    /// <summary>
    /// Applies the rewarded effect for each event type and counts one ad click in the matching
    /// statistic. Types not listed here get nothing.
    /// </summary>
    private void GetEventIncome()
    {
        switch ((eEventType)config.type)
        {
            case eEventType.Director:
                // This is the same product that OnReset displays, so the granted gold matches the
                // shown text.
                double gold = Singleton<GameDataMgr>.Ins.BathIncomeEachMiniute() * config.param[0];
                Singleton<GameDataMgr>.Ins.Gold += gold;
                ToolsMgr.ShowGetGoldFlyEff(gold);
                Singleton<GameDataMgr>.Ins.AddStatistics(eStatisticsType.ClickAd_Director, 1);
                break;
            case eEventType.Brainwash:
                // Brainwash grants nothing here; it only publishes a message for its listeners to
                // act on.
                Singleton<MsgMgr>.Ins.Publish(GameMsg.Event_Start_BrainWash);
                Singleton<GameDataMgr>.Ins.AddStatistics(eStatisticsType.ClickAd_Brainwash, 1);
                break;
            case eEventType.Gang:
                // Spawns 25 customers, one every 0.3 s starting at once (i from 0 to 24), so the
                // last one arrives at 7.2 s. AddTo ties each timer to the current bath, so the
                // timers are disposed if that object is destroyed.
                for (int i = 0; i < 25; ++i)
                {
                    ToolsMgr.Timer(i * 0.3f, () =>
                    {
                        UnitySingleton<GameMgr>.Ins.CurBath.CreateACustomer();
                    }).AddTo(UnitySingleton<GameMgr>.Ins.CurBath);
                }
                Singleton<GameDataMgr>.Ins.AddStatistics(eStatisticsType.ClickAd_Gang, 1);
                break;
        }
    }

    /// <summary>
    /// Maps each event type to the worker natures it affects and passes the flag through. Director
    /// affects two natures, Brainwash and Gang one each, and any other type none.
    /// </summary>
    private void WorkerMood(bool bAddd)
    {
        switch ((eEventType)config.type)
        {
            case eEventType.Director:
                Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.MovieKing, bAddd);
                Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.Moneygrubber, bAddd);
                break;
            case eEventType.Brainwash:
                Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.SaltedFish, bAddd);
                break;
            case eEventType.Gang:
                Singleton<GameDataMgr>.Ins.EventWorkerMood(eWorkerNatureType.Timid, bAddd);
                break;
        }
    }
}
