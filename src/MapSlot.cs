/*
 * Fills one map list cell from the bath config for the slot's ID. It sets the icon, name and
 * description, chooses between the current and go buttons by comparing the ID with the current
 * scene, and builds a row of stars.
 */
using System.Collections.Generic;
using FancyScrollView;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ip地图界面的滚动列表元素
/// </summary>
public class MapSlot : UIItemSlot {
	//外部管理
	public Image				img_Icon;
	public Text					txt_Name;
	public Text					txt_Desc;
	public GameObject			go_CurBtn;
	public GameObject			go_GoBtn;
	public UIItemGrid			grid_Star;
	MapSlotData slotData;

	protected override void OnReset() {
		slotData = this.GetItemData<MapSlotData>();
		if (slotData == null) {
			return;
		}
		BathConfigData configBath = ConfigDataMgr.Ins.getBathConfigData(slotData.nID);
		//关卡信息
		img_Icon.sprite = ResMgr.Ins.GetSpriteResource(configBath.bathIcon);
		txt_Name.text = Localization.Get(configBath.name);
		txt_Desc.text = Localization.Get(configBath.bathDesc);

		bool active = configBath.ID == GameDataMgr.Ins.SceneID;
		go_CurBtn.SetActive(active);
		go_GoBtn.SetActive(!active);
		//星级显示
		int ownStar = GameDataMgr.Ins.OwnStar;
		List<UIItemData> starDatas = new List<UIItemData>();
		for (int i = 0; i < configBath.starCount; i++) {
			StarSlotData starSlotData = new StarSlotData();
			// Star i is lit when OwnStar is at least i + 1; for example, with 5 stars configured
			// and OwnStar 2, the first two are lit. OwnStar is a single global value, not a value
			// kept per map.
			starSlotData.bShow = ownStar >= i + 1;
			starDatas.Add(starSlotData);
		}
		grid_Star.DataProvider = starDatas;
	}

	public void OnClickGo() {
	}

}

/// <summary>
/// Ip地图界面的滚动列表元素数据
/// </summary>
public class MapSlotData : UIItemData {
	public int nID;
}
