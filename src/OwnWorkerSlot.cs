/*
 * Fills an owned-worker cell and handles its buttons. With worker data it shows the name, icon,
 * level, nature, mood and property grid, plus the level-up cost and whether it is affordable,
 * unless the worker is at max level. Without worker data only the add button shows. Add and
 * replace both open the job-finding form and close the owned-worker form; replace passes true and
 * the worker's ID.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class OwnWorkerSlot : UISlotFancy {
	public GameObject		goWorkerInfo;
	public GameObject		goAddBtn;
	public GameObject		goCanLvlup;
	public GameObject		goCantLvlup;

	public Image			imgIcon;
	public Text				txtName;			//角色名称
	public Text				txtLvl;				//角色等级
	public Text				txtLvlupCost;		//角色升级消耗
	public Image			img_Nature;			//角色性格
	public Slider			sliderMood;			//角色心情
	public Image			img_Btn;
	public List<WorkerPropertyItem> listPropItems;
	public UIItemGrid		grid;
	public RectTransform		rectGrid;

	OwnWorkerSlotData data;

	public override void UpdateContent(UIItemDataFancy itemData) {
		data = itemData as OwnWorkerSlotData;
		if (data != null) {
			if (data.workerData != null) {
				//角色
				goWorkerInfo.SetActive(true);
				goAddBtn.SetActive(false);
				txtName.text = Localization.Get(data.workerConfig.name);
				imgIcon.sprite = ResMgr.Ins.GetSpriteResource(data.workerConfig.uiName);
				var workerPropDatas = GameDataMgr.Ins.GetWorkerProperty(data.workerConfig.ID, data.workerData.nLvl);
				txtLvl.text=string.Format(ConstHandler.FmtLevel, data.workerData.nLvl);
				img_Nature.sprite = ResMgr.Ins.GetSpriteResource("icon_characterNature" +data.workerConfig.natureType);

				// At or above the max level, the cost text and button sprite are left untouched.
				bool bLvlMax = data.workerData.nLvl >= GameDataMgr.Ins.GetWorkerMaxLvl(data.workerData.nID);
				goCanLvlup.SetActive(!bLvlMax);
				goCantLvlup.SetActive(bLvlMax);
				if (!bLvlMax) {
					var workerLvlData = GameDataMgr.Ins.GetWorkerCurLvlConfig(data.workerConfig.ID);
					txtLvlupCost.text =workerLvlData.lvlupCosts.CountToKorM();
					// The button sprite only reflects whether gold covers the cost; the click
					// still goes through DoWorkerLvlup.
					img_Btn.sprite = ResMgr.Ins.GetSpriteResource(GameDataMgr.Ins.Gold >= workerLvlData.lvlupCosts ? "icon_button1" : "icon_button0", ResouceType.UI);
				}

				//调整表格
				List<UIItemData> workerPropertySlotDatas = new List<UIItemData>();
				foreach (var workerPropertyData in workerPropDatas) {
					WorkerPropertyItemData slotData = new WorkerPropertyItemData();
					slotData.configData = workerPropertyData.Item1;
					slotData.nPropLvl = workerPropertyData.Item2;
					workerPropertySlotDatas.Add(slotData);
				}
				grid.DataProvider = workerPropertySlotDatas;

				//心情条
				sliderMood.maxValue = 100;
				sliderMood.value = data.workerData.nMood;

				// Forces the layout after the grid is filled so the cell has its final size in
				// this frame.
				LayoutRebuilder.ForceRebuildLayoutImmediate(rectGrid);
			}
			else {
				goWorkerInfo.SetActive(false);
				goAddBtn.SetActive(true);
			}
		}
	}

	public void OnClickAddWorker() {

		UnitySingleton<FormMgr>.Ins.pushPopForm<FormWorkerFindJob>(false,0);
		UnitySingleton<FormMgr>.Ins.PopForm(typeof(FormOwnWorker));
	}

	public void OnClickWorkerLvlup() {
		// On success the cell redraws itself, and a speed-change message carries the worker config
		// ID.
		if (GameDataMgr.Ins.DoWorkerLvlup(data.workerData.nID)== eResultType.Success) {
			UpdateContent(data);
			//刷新打工人速度加成
			MsgMgr.Ins.Publish(GameMsg.Worker_SpeedChanged, data.workerConfig.ID);
		}
	}

	public void OnClickReplaceWorker() {
		// Needs workerData. Its ID becomes the replaced worker in FormWorkerFindJob.
		UnitySingleton<FormMgr>.Ins.pushPopForm<FormWorkerFindJob>(true,data.workerData.nID);
		UnitySingleton<FormMgr>.Ins.PopForm(typeof(FormOwnWorker));
	}
}

public class OwnWorkerSlotData : UIItemDataFancy {
	public WorkerData workerData;
	public WorkerConfigData workerConfig;
}
