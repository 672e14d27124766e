/*
 * Lists the player's hired workers for a worker event and returns the chosen one through a
 * callback. OnShow takes the callback from the first form parameter. OnReset builds one slot per
 * worker, and each slot carries the device from the last broken-device message. A grid click
 * invokes the callback and closes the form. While the form is open it sets the game's return form,
 * which OnClose clears.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Tool.Database;

/// <summary>
/// 打工人事件弹窗
/// </summary>
public class FormWorkerEvent : Form {
	//外部关联
	public GameObject		go_NoWorker;
	public GameObject		go_WorkerInfo;
	public UIGridFancy		grid;
	Action<WorkerData> OnSelectWorker;
	BaseDevice baseDevice;

	//组件获取
	void Awake() {
		grid.OnCellClicked_Data(itemData => {
			OnSelectWorker?.Invoke((itemData as WorkerEventSlotData)?.workerData);
			CloseSelf();
		});
		MsgMgr.Ins.Subscribe(GameMsg.Update_FormOwnWorker, () => { Dirty(); });//订阅 更新已有打工人
		// This only stores the device; the slots built in the next OnReset carry it.
		MsgMgr.Ins.Subscribe<(BaseDevice baseDevice,int req)>(GameMsg.Worker_FindDirtyBrokenDevice, deviceInfo =>  {
			baseDevice = deviceInfo.baseDevice;
		}); //订阅，打工人事件清理旧设施故障
	}

	protected override void OnShow() {
		OnSelectWorker = null;
		if (param.Length > 0) {
			OnSelectWorker = (Action<WorkerData>)param[0];
		}
	}

	protected override void OnReset() {

		//从数据上获取所有已有打工人数据
		List<UIItemDataFancy> datas = new List<UIItemDataFancy>();
		var allWorkerData = GameDataMgr.Ins.GetAllWorkerData();
		bool showInfo = allWorkerData.Count != 0;
		go_NoWorker.SetActive(!showInfo);
		go_WorkerInfo.SetActive(showInfo);
		foreach (var workerData_kv in allWorkerData) {
			var workerData = workerData_kv.Value;
			WorkerEventSlotData slotData = new WorkerEventSlotData();
			WorkerConfigData workerConfig = ConfigDataMgr.Ins.getWorkerConfigData(workerData.nID);
			slotData.workerData = workerData;
			slotData.workerConfig = workerConfig;
			slotData.baseDevice = baseDevice;
			datas.Add(slotData);
		}
		// With one or two workers an empty slot is appended; with none, or with three or more,
		// nothing is added.
		if (datas.Count < 3 && datas.Count >= 1) {
			WorkerEventSlotData slotData = new WorkerEventSlotData();
			datas.Add(slotData);
		}
		grid.UpdateData(datas);

		UnitySingleton<GameMgr>.Ins.returnForm = eFormReturn.FormWorkerEvent;
	}

	public void OnClickGo() {
		UnitySingleton<FormMgr>.Ins.pushPopForm<FormWorkerFindJob>(false, 0);
		UnitySingleton<FormMgr>.Ins.PopForm(typeof(FormWorkerEvent));
	}

	protected override void OnClose() {
		UnitySingleton<GameMgr>.Ins.returnForm = eFormReturn.Null;
	}

}
