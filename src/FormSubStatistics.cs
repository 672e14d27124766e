/*
 * A detail statistics form opened from FormStatistics. OnReset shows stars, title and surpass rate
 * the same way as that form. It then sums per-minute income and per-customer income over the
 * service areas that currently have area data, and shows ridership. Finally it builds one grid
 * slot per service area type, flagging the highest and lowest earners.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using TMPro;


public class FormSubStatistics : Form
{
    public TMP_Text txtTitle, txtSurpass;
    public TMP_Text txtTotalIncomePerMin;
    public TMP_Text txtRidership;
    public TMP_Text txtIncomePerCustomer;
    public GameObject[] goStars;
    public UIItemGrid gridAreas;


    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnReset()
    {
        for (int i = 0; i < this.goStars.Length; i++)
        {
            this.goStars[i].SetActive(i < Singleton<GameDataMgr>.Ins.OwnStar);
        }
        var config = Singleton<ConfigDataMgr>.Ins.getStatisticsConfigData(1);
        this.txtTitle.text = Localization.Get(config.titlePerStar.GetOrLast(Singleton<GameDataMgr>.Ins.OwnStar));
        this.txtSurpass.text = string.Format(Localization.Get("str_surpassplayer"), config.surpassRatePerStar.GetOrLast(Singleton<GameDataMgr>.Ins.OwnStar).GetPercentStrFromFloat());
        {
            var nTotalIncomePerMinute = 0d;
            var nIncomePerCus = 0d;
            var services = ConstHandler.ArrServiceAreaType;
            foreach (var type in services)
            {
                var areaData = Singleton<GameDataMgr>.Ins.GetCurAreaData(type);
                // Areas without current data are skipped in the totals, but they still get a slot
                // below.
                if (areaData == null) continue;
                nTotalIncomePerMinute += Singleton<GameDataMgr>.Ins.AreaIncomeEachMinute(areaData.nID);
                // Adds each area's average per-person room income over its room keys, so the
                // displayed figure is a sum of per-area averages. Every present area needs at
                // least one room, because Average throws on an empty sequence.
                nIncomePerCus += areaData.dicRoomData.Keys.Average(a => Singleton<GameDataMgr>.Ins.RoomIncomeEachPerson(areaData.nID, a));
            }
            this.txtTotalIncomePerMin.text = string.Format(Localization.Get("str_permin"), nTotalIncomePerMinute.CountToKorM());
            this.txtIncomePerCustomer.text = string.Format(Localization.Get("str_percustomer"), nIncomePerCus.CountToKorM());
        }
        //人流量
        this.txtRidership.text = string.Format(Localization.Get("str_permin"), Singleton<GameDataMgr>.Ins.Ridership());
        {
            var data = new List<UIItemData>();
            // Both flags default to Wash. Wash stays flagged when no area has data, and stays
            // highest when no income exceeds 0.
            var highestEarnType = eAreaType.Wash;
            var lowestEarnType = eAreaType.Wash;
            var nHighestEarn = 0d;
            // Highest starts at 0 and lowest at double.MaxValue, so the first present area always
            // sets the lowest. The strict comparisons keep the earlier area on ties.
            var nLowestEarn = double.MaxValue;
            var services = ConstHandler.ArrServiceAreaType;
            foreach (var type in services)
            {
                var areaData = Singleton<GameDataMgr>.Ins.GetCurAreaData(type);
                if (areaData == null) continue;
                var nIncome = Singleton<GameDataMgr>.Ins.AreaIncomeEachMinute(areaData.nID);
                if (nIncome > nHighestEarn)
                {
                    nHighestEarn = nIncome;
                    highestEarnType = areaData.areaType;
                }
                if (nIncome < nLowestEarn)
                {
                    nLowestEarn = nIncome;
                    lowestEarnType = areaData.areaType;
                }
            }
            foreach (var type in services)
            {
                var slotData = new SubStatisticsAreaSlotData
                {
                    areaType = type,
                    bIsIncomeHighest = type == highestEarnType,
                    bIsIncomeLowest = type == lowestEarnType
                };
                data.Add(slotData);
            }
            this.gridAreas.DataProvider = data;
        }
    }
}
