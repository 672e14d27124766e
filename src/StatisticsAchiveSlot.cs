/*
 * Shows one statistics entry. The title key is built from the statistics type's name, and the
 * value is the total from GetStatisticsAll, shortened with CountToKorM.
 */
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatisticsAchiveSlot : UIItemSlot {

	public Image imgIcon;
	public TMP_Text txtTitle;
	public TMP_Text txtVal;

	StatisticsAchiveSlotData data;

	protected override void OnReset() {
		data = this.GetItemData<StatisticsAchiveSlotData>();
		if (data!=null) {
			txtTitle.text=Localization.Get("str_achive_" + data.statisticsType);
			txtVal.text =GameDataMgr.Ins.GetStatisticsAll(data.statisticsType).CountToKorM();
		}
	}
	
}

public class StatisticsAchiveSlotData : UIItemData {
	public eStatisticsType statisticsType;
}
