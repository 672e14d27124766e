/*
 * Shows the mini-game result: the current and best scores, a reward tier picked from the score,
 * and a multiplier bar where an arrow sweeps until paused. Messages set the multiplier, and
 * GetReward pays reward × multiplier, records statistics, returns to the bath scene and resets the
 * customer count.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;
using UniRx;
using DG.Tweening;

public class FormMatch3DResult : Form
{
    public Text txt_CurScore;
    public Text txt_MaxScore;
    public Image img_ValueIcon;
    public Text txt_RewardValue;
    public MultiplySlot[] multiplySlots;
    public Text txt_MultiplyValue;
    public GameObject go_BtnPause;
    public GameObject go_BtnAds;
    public int nLength;
    public Transform transArrow;

    double score;
    int curMultiple;
    int rewardType;
    int rewardValue;

    void Awake()
    {
        Singleton<MsgMgr>.Ins.Subscribe<int>(GameMsg.Match3DResult, (a) =>
        {
            // Multiplier set through a Match3DResult message; GetReward multiplies the payout by
            // it.
            curMultiple = a;
            txt_MultiplyValue.text = "x" + curMultiple;
        }).AddTo(this);
    }
    protected override void OnReset()
    {
        curMultiple = 1;
        go_BtnPause.SetActive(true);
        go_BtnAds.SetActive(false);
        score = Singleton<GameDataMgr>.Ins.dbCurScore;
        txt_CurScore.text = string.Format(Localization.Get("str_sweepupCurScore"), ToolsMgr.CountToKorM(score));
        // The best score for the current bath is raised here, when the result is shown, before any
        // reward is taken.
        if(score > Singleton<GameDataMgr>.Ins.CurBathData.dbMatch3DMaxScore)
        {
            Singleton<GameDataMgr>.Ins.CurBathData.dbMatch3DMaxScore = score;
        }
        txt_MaxScore.text = string.Format(Localization.Get("str_sweepupMaxScore"), ToolsMgr.CountToKorM(Singleton<GameDataMgr>.Ins.CurBathData.dbMatch3DMaxScore));

        // Both stay 0 when there are no reward tiers, and GetReward then pays nothing.
        rewardValue = 0;
        rewardType = 0;
        foreach (var item in ConfigDataMgr.GlobalData.Match3DReward)
        {
            var rewardInfo = ConfigDataMgr.GlobalData.Match3DReward;
            // Picks the first tier whose threshold item[0] is at least the score, or the last tier
            // once the score is past its threshold; with tiers [100,0,50] and [500,1,10], a score
            // of 300 or 600 gives type 1 and value 10.
            if (item[0] >= score || item == rewardInfo[rewardInfo.Length - 1] && item[0] < score)
            {
                rewardValue = item[2];
                rewardType = item[1];
                break;
            }
        }
        img_ValueIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(rewardType == 0 ? "icon_money" : "icon_Diamond", ResouceType.Icon);
        img_ValueIcon.SetNativeSize();
        txt_RewardValue.text = "x" + ToolsMgr.CountToKorM(rewardValue);

        for (int i = 0; i < multiplySlots.Length; i++)
        {
            multiplySlots[i].Init(ConfigDataMgr.GlobalData.Match3DMultiply[i][0], i+1, ConfigDataMgr.GlobalData.Match3DMultiply[i][1]);
        }

        transArrow.DOKill();
        // nLength / 2 is integer division, e.g. 301 sweeps the arrow from -150 to 150, looping
        // every 0.4 s until paused.
        transArrow.localPosition = new Vector3(-nLength / 2, transArrow.localPosition.y, 0);
        transArrow.DOLocalMoveX(nLength / 2, 0.4f).SetEase(Ease.InOutCirc).SetLoops(-1);
    }

    public void OnClickGet()
    {
        // Taking the reward without the ad always pays at ×1, whatever a message set.
        curMultiple = 1;
        GetReward();
    }

    public void OnClickPause()
    {
        // Freezes the arrow where it is and swaps the pause button for the ad button.
        transArrow.DOKill();
        go_BtnPause.SetActive(false);
        go_BtnAds.SetActive(true);
    }

    public void OnClickAds()
    {
        // The ad path keeps curMultiple as last set by a message.
        ToolsMgr.ShowRewardVideo(() => GetReward(), SubEventId_AD.getMatch3DReward);
    }

    void GetReward()
    {
        if(rewardValue > 0)
        {
            if(rewardType == 0)
            {
                Singleton<GameDataMgr>.Ins.Gold += rewardValue * curMultiple;
                ToolsMgr.ShowGetGoldFlyEff(rewardValue * curMultiple);
            }
            else if(rewardType == 1)
            {
                Singleton<GameDataMgr>.Ins.Diamond += rewardValue * curMultiple;
                ToolsMgr.ShowGetDiamondFlyEff(rewardValue * curMultiple);
            }
        }

        Singleton<GameDataMgr>.Ins.AddStatistics(eStatisticsType.MicroGameScore, Singleton<GameDataMgr>.Ins.dbCurScore);
        Singleton<GameDataMgr>.Ins.AddStatistics(eStatisticsType.MicroGameTimes, 1);

        UnitySingleton<GameMgr>.Ins.switchScene(SceneType.BathScene, 1);

        // The count is set back to 0, the value at which the main screen's sweep-up meter appears
        // again.
        Singleton<GameDataMgr>.Ins.ServiceCustomerCount = 0;
        CloseSelf();
    }
}
