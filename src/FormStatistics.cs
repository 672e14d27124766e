/*
 * Fills a radar chart, a seven-day income bar chart and an achievement grid from GameDataMgr
 * counters. Awake caches statistics config 1 and the first bar's layout height, which OnReset uses
 * as full scale. For each radar axis, GetRate turns the value into a score against the config's
 * descending thresholds. The score is divided by 5 and tweened in. Bar heights are scaled against
 * the week's largest income.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using TMPro;
public class FormStatistics : Form
{
    public TMP_Text txtTitle, txtSurpass;

    public GameObject[] goStars;

    public RadarUI radar;

    public RectTransform[] rectDailyBars;

    public TMP_Text[] txtDailyVals;

    public UIItemGrid gridAchive;

    /// <summary>
    /// Authored layout height of the first bar, read once in Awake. A bar for the week's top income
    /// grows to this height plus 5.
    /// </summary>
    private float fBarStartHeight;

    private StatisticsConfigData config;

    //成就系统统计
    private readonly eStatisticsType[] AchieveStatisticsTypes = new eStatisticsType[]
    {
        eStatisticsType.MicroGameTimes,//挑战记录
        eStatisticsType.ClickAd_Director,//深入交流次数
        eStatisticsType.ClickAd_Brainwash,//催眠驯化次数

        eStatisticsType.ClickAd_Gang,//跟随暗示次数

        eStatisticsType.ClickAd_HideTip,//隐藏驯化次数
        eStatisticsType.WorkerRepairClean,//员工忠诚

        eStatisticsType.LostAndFoundSuccess,//寻物成功
    };

    private void Awake()
    {
        this.config = Singleton<ConfigDataMgr>.Ins.getStatisticsConfigData(1);
        this.fBarStartHeight = this.rectDailyBars[0].rect.height;
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnReset()
    {
        for (int i = 0; i < this.goStars.Length; i++)
        {
            // Star i is shown when i is below OwnStar, so 3 stars light indices 0 to 2.
            this.goStars[i].SetActive(i < Singleton<GameDataMgr>.Ins.OwnStar);
        }
        var day = TimeHandler.Now.GetDay();
        // The loop walks the enum values from Ridership to Star, and each value's int also serves
        // as the radar axis index.
        for (var rateType = eStatisticsRateType.Ridership; rateType <= eStatisticsRateType.Star; rateType++)
        {
            var nRateIndex = 0f;
            var curValue = 0d;
            switch (rateType)
            {
                case eStatisticsRateType.Ridership: //人流量
                    curValue = Singleton<GameDataMgr>.Ins.GetStatisticsOfDay(day, eStatisticsType.Ridership);
                    nRateIndex = this.GetRate(this.config.rate_ridership, curValue);
                    break;
                case eStatisticsRateType.Income://总收入
                    curValue = Singleton<GameDataMgr>.Ins.GetStatisticsOfDay(day, eStatisticsType.Income);
                    nRateIndex = this.GetRate(this.config.rate_income, curValue);
                    break;
                case eStatisticsRateType.Worker://员工指数
                    // The worker axis sums nMood over all workers instead of reading a daily
                    // counter.
                    curValue = Singleton<GameDataMgr>.Ins.GetAllWorkerData().Sum(a => a.Value.nMood);
                    nRateIndex = this.GetRate(this.config.rate_worker, curValue);
                    break;
                case eStatisticsRateType.MicroGame://小游戏收益
                    var dbMicroGameScore = Singleton<GameDataMgr>.Ins.GetStatisticsOfDay(day, eStatisticsType.MicroGameScore);
                    var nMicroGameTimes = (int)Singleton<GameDataMgr>.Ins.GetStatisticsOfDay(day, eStatisticsType.MicroGameTimes);
                    curValue = dbMicroGameScore / nMicroGameTimes;
                    nRateIndex = this.GetRate(this.config.rate_microGame, curValue);
                    break;
                case eStatisticsRateType.Star://酒店星级
                    curValue = Singleton<GameDataMgr>.Ins.OwnStar;
                    nRateIndex = this.GetRate(this.config.rate_star, curValue);
                    break;
            }
            // Scores map onto 0..1 of the axis: a score of 3 becomes 0.6, and the 0.5 fallback
            // becomes 0.1.
            var rateVal = nRateIndex / 5f;
            // Each tween closure needs its own axis index. A for-loop variable is shared across
            // iterations, so it is copied into a local first.
            var nIndex = (int)rateType;
            DOTween.To(a => { this.radar.SetProgress(nIndex, a); }, 0, rateVal, UnityEngine.Random.Range(0.5f, 1f));
        }
        this.txtTitle.text = Localization.Get(this.config.titlePerStar.GetOrLast(Singleton<GameDataMgr>.Ins.OwnStar));
        this.txtSurpass.text = string.Format(Localization.Get("str_surpassplayer"), this.config.surpassRatePerStar.GetOrLast(Singleton<GameDataMgr>.Ins.OwnStar).GetPercentStrFromFloat());

        var arrWeekIncomes = new double[7];
        var bigIncomeVal = 0d;

        for (var i = 0; i < 7; i++)
        {
            // i = 0 is today and i = 6 is six days back, so bar 0 shows today.
            var pastDay = TimeHandler.Now.AddDays(-i).GetDay();
            var income = Singleton<GameDataMgr>.Ins.GetStatisticsOfDay(pastDay, eStatisticsType.Income);
            arrWeekIncomes[i] = income;
            if (income > bigIncomeVal) bigIncomeVal = income;
        }

        for (var i = 0; i < 7; i++)
        {
            // Bars are relative to the week's best day: with a top of 1000, a day at 500 gets 0.5.
            // When every day is 0, all bars get 0 and no division by zero happens.
            var rateVal = bigIncomeVal == 0 ? 0f : (float)(arrWeekIncomes[i] / bigIncomeVal);
            var startHeight = 5f;
            var nIndex = i;
            // Heights tween from 5 up to 5 plus the scaled full height, which leaves a visible
            // stub for empty days. The same copied index keeps each closure on its own bar.
            DOTween.To(a => { this.rectDailyBars[nIndex].sizeDelta = new Vector2(this.rectDailyBars[nIndex].sizeDelta.x, a); },
                startHeight, rateVal * this.fBarStartHeight + startHeight, UnityEngine.Random.Range(0.5f, 1f));
            this.txtDailyVals[i].text = arrWeekIncomes[i].CountToKorM();
        }
        var data = new List<UIItemData>();
        // Adds one achievement slot per entry of AchieveStatisticsTypes, in array order.
        foreach (var type in this.AchieveStatisticsTypes)
        {
            var slotData = new StatisticsAchiveSlotData
            {
                statisticsType = type
            };
            data.Add(slotData);
        }
        this.gridAchive.DataProvider = data;
    }

    /// <summary>
    /// The thresholds are in descending order: reaching the highest of five scores 5, the lowest 1.
    /// If none is reached, it returns 0.5 to leave a small sliver on the radar.
    /// </summary>
    public float GetRate(double[] arrRates, double curVal)
    {
        // Example with thresholds {1000, 500, 200, 100, 50}: a value of 300 first passes at index
        // 2 and scores 5 - 2 = 3.
        for (int i = 0; i < arrRates.Length; i++)
        {
            if (curVal >= arrRates[i])
                return arrRates.Length - i;
        }

        return 0.5f;
    }

    public void OnClickDetail()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormSubStatistics>();
    }


}
