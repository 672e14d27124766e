/*
 * Shows job candidates the player can hire, either as a new worker or as a replacement for an
 * existing one. OnShow reads the replace flag and the replaced worker's ID from the form
 * parameters. OnReset shows that worker's card when there is one, fills the candidate grid and
 * chooses between the ad and diamond refresh buttons. A grid click hires the candidate, dismisses
 * the old worker in replace mode, and publishes update messages. Update shows the countdown to the
 * next refresh and triggers the refresh when it is due.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 找工作界面
/// </summary>
public class FormWorkerFindJob : Form {
	//外部关联
	public UIGridFancy		grid;
	public Text				txt_Time;
	public GameObject		go_Time;
	public GameObject		go_BtnAds;
	public GameObject		go_BtnDiamond;
	public Text				txt_Diamonds;			//刷新消耗钻石数
	public Text				txt_TimeNoWorker;		//打工人为空时显示，刷新等待
	public GameObject		go_BtnAdsNoWorker;		//打工人为空时显示，通过视频刷新
	public GameObject		go_BtnDiamondNoWorker;	//打工人为空时显示，通过钻石刷新
	public Text				txt_DiamondsNoWorker;	//刷新消耗钻石数
	public GameObject		go_NoWorker;

	public Vector2 v2_SizeNormal;
	public Vector2 v2_Size;
	public Vector3 v3_PosNormal;
	public Vector3 v3_Pos;

	public GameObject go_CurWorker;
	public Image img_CurWorkerIcon;
	public Text txt_CurWorkerName;
	public Text txt_CurWorkerLvl;
	public Slider sld_CurWorkerMood;
	public Image img_CurWorkerNatureIcon;
	public UIItemGrid grid_Cur;
	public RectTransform rectGrid;
	public RectTransform curRectGrid;


	bool                bIsReplace;
	int                 nReplaceWorkerID;
	int                 nRefreshCost;			//刷新消耗数
	WorkerData          curWorkerData = null;
	bool bNoWorker;

	//组件获取
	void Awake() {
		// The click handler's argument goes straight to HireAWorker as a worker ID.
		grid.OnCellClicked(nWorkerID => {
			if (!bIsReplace) {
				//雇佣
				if (GameDataMgr.Ins.HireAWorker(nWorkerID) == eResultType.Success) {
					MsgMgr.Ins.Publish(GameMsg.Update_FormOwnWorker);//刷新数据
					MsgMgr.Ins.Publish(GameMsg.Bath_CreateAWorker, nWorkerID);//打工人底座上有新的打工人
					//刷新状态
					Dirty();
				}
			}
			else {
				//替换
				if (GameDataMgr.Ins.HireAWorker(nWorkerID) == eResultType.Success) {
					// The old worker leaves only after the hire succeeds, so a failed hire keeps
					// them.
					GameDataMgr.Ins.LeaveAWorker(nReplaceWorkerID);//原本打工人离职
					MsgMgr.Ins.Publish(GameMsg.Update_FormOwnWorker);//刷新数据
					Dirty();//刷新状态
					MsgMgr.Ins.Publish(GameMsg.Bath_ReplaceAWorker, (nReplaceWorkerID, nWorkerID));//打工人底座上替换人
				}
			}
		});
	}

	protected override void OnShow() {
		// param[0] must be a bool. A missing second parameter means ID 0.
		bIsReplace = (bool)this.param[0];
		nReplaceWorkerID = this.param.Length <= 1 ? 0 : (int)this.param[1];
		// Only IDs above 1 load a current worker; otherwise OnReset hides the current-worker card.
		curWorkerData = nReplaceWorkerID > 1 ? GameDataMgr.Ins.GetAllWorkerData()[nReplaceWorkerID] : null;
	}

	protected override void OnReset() {
		if(curWorkerData != null) {
			go_CurWorker.SetActive(true);
			// When the current-worker card is shown, the candidate grid takes the alternate size
			// and position set in the inspector.
			rectGrid.sizeDelta = v2_Size;
			rectGrid.localPosition = v3_Pos;
			var curWorkerConfig = ConfigDataMgr.Ins.getWorkerConfigData(curWorkerData.nID);
			img_CurWorkerIcon.sprite = ResMgr.Ins.GetSpriteResource(curWorkerConfig.uiName);
			txt_CurWorkerName.text = Localization.Get(curWorkerConfig.name);
			txt_CurWorkerLvl.text = string.Format(ConstHandler.FmtLevel, curWorkerData.nLvl);
			sld_CurWorkerMood.maxValue = 100;
			sld_CurWorkerMood.value = curWorkerData.nMood;
			img_CurWorkerNatureIcon.sprite = ResMgr.Ins.GetSpriteResource("icon_characterNature" + curWorkerConfig.natureType);
			//调整当前属性表格
			var curWorkerPropertyDatas = GameDataMgr.Ins.GetWorkerProperty(curWorkerData.nID, curWorkerData.nLvl);
			List<UIItemData> curWorkerPropertySlotDatas = new List<UIItemData>();
			foreach (var workerPropertyData in curWorkerPropertyDatas) {
				WorkerPropertyItemData slotData = new WorkerPropertyItemData();
				slotData.configData = workerPropertyData.Item1;
				slotData.nPropLvl = workerPropertyData.Item2;
				curWorkerPropertySlotDatas.Add(slotData);
			}
			grid_Cur.DataProvider = curWorkerPropertySlotDatas;
			// Forces the layout now so the property grid has its correct size in the same frame.
			LayoutRebuilder.ForceRebuildLayoutImmediate(curRectGrid);
		} else {
			go_CurWorker.SetActive(false);
			rectGrid.sizeDelta = v2_SizeNormal;
			rectGrid.localPosition = v3_PosNormal;
		}


		//从数据上获取所有候选角色的配置
		List<UIItemDataFancy> datas = new List<UIItemDataFancy>();
		var allData = GameDataMgr.Ins.GetCurWorkerDataFindJob();
		foreach (var data in allData) {
			WorkerData workerData = data.Value;
			WorkerFindSlotData slotData = new WorkerFindSlotData();
			WorkerConfigData workerConfig = ConfigDataMgr.Ins.getWorkerConfigData(workerData.nID);
			slotData.workerData = workerData;
			slotData.workerConfig = workerConfig;
			datas.Add(slotData);
		}
		grid.UpdateData(datas);
		//从数据上获取下一次刷新时间
		bNoWorker = datas.Count == 0;
		go_NoWorker.SetActive(bNoWorker);
		go_Time.SetActive(!bNoWorker);
		//从数据上获取刷新状态
		bool bRefreshAds = GameDataMgr.Ins.JobRefreshNum > ConfigDataMgr.GlobalData.jobRefreshTime[0];
		go_BtnAds.SetActive(bRefreshAds);
		go_BtnDiamond.SetActive(!bRefreshAds);
		go_BtnAdsNoWorker.SetActive(bRefreshAds);//打工人为空时显示刷新按钮（视频界面）
		go_BtnDiamondNoWorker.SetActive(!bRefreshAds);//（钻石界面）
		//从配置中获取刷新消耗数
		nRefreshCost = ConfigDataMgr.GlobalData.jobRefreshCost;
		txt_DiamondsNoWorker.text = txt_Diamonds.text = nRefreshCost.CountToKorM();
	}

	void Update() {
		// While the refresh time is in the future, the countdown text is updated every frame. Once
		// that time has passed, RefreshJob(true) is called, and it is called again on every frame
		// where the time is still not in the future.
		if (GameDataMgr.Ins.JobRefreshTime > TimeHandler.Now) {
			txt_TimeNoWorker.text = txt_Time.text = string.Format(Localization.Get( bNoWorker? "str_jobUpdate2": "str_jobUpdate1"), ToolsMgr.GetDeltaTimeStrFromNow(GameDataMgr.Ins.JobRefreshTime));
		}
		else {
			GameDataMgr.Ins.RefreshJob(true);
		}
	}

	public void OnClickRefreshDiamond() {
		//扣除钻石
		if(nRefreshCost> GameDataMgr.Ins.Diamond) {
			return;
		}
		GameDataMgr.Ins.Diamond -= nRefreshCost;
		GameDataMgr.Ins.RefreshJob(false);
		Dirty();
	}

	public void OnClickRefreshAds() {
		ToolsMgr.ShowRewardVideo(() => {
			GameDataMgr.Ins.RefreshJob(false);
			Dirty();
		}, SubEventId_AD.refreshJob);
	}
}
