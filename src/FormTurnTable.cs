/*
 * Runs a prize wheel. OnReset fills the segment icons and counts from the turntable config and
 * shows the free-spin count. OnClickAd starts a spin and spends one free spin, going through a
 * reward video first when the ad icon is shown. BeginTurn accelerates the wheel until a random
 * timer fires. Update then slows it and pays out the segment it stops on.
 */
using System;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// 幸运转盘界面
/// </summary>
public class FormTurnTable : Form {
	//外部关联
	public Transform	transTable;
	public Image[]		imgIcons;
	public Text[]		txtCounts;
	public GameObject	goAdIcon;
	public GameObject	goAd_CanClick;
	public GameObject	goAd_CantClick;
	public Text			txtRemainTimes;
	public Text			txtDiamondCount;

	//数据
	bool    bIsTurning;		//抽奖中
	float	fCurTurnSpeed	= 1500;
	bool    bSpeedUp;		//转盘在加速中

	//常量定义
	const int nCostDiamond = 50;
	const float fMaxTurnSpeed = 1500;
	const float fTimeTurnMin = 2f;
	const float fTimeTurnMax = 4f;

	void Update() {
		if (!bIsTurning) {
			return;
		}
		//转盘速度控制
		if (bSpeedUp) {
			fCurTurnSpeed = Mathf.Lerp(fCurTurnSpeed, fMaxTurnSpeed, 0.01f);
		} else {
			// Each frame keeps 96% of the speed, so from 1500 it falls below 1 after about 180
			// frames.
			fCurTurnSpeed = Mathf.Lerp(fCurTurnSpeed, 0, 0.04f);
		}
		//旋转
		transTable.Rotate(new Vector3(0, 0, Time.smoothDeltaTime * -fCurTurnSpeed));

		if (fCurTurnSpeed < 1) {
			bIsTurning = false;
			//获得奖励
			int rewardIndex = Mathf.FloorToInt((Vector3.Angle(new Vector3(0, 1, 0), transTable.up) + 30) / 60);
			// Segments 1 and 2 occur on both sides of the wheel. When the wheel's up vector points
			// right they are mirrored to 5 and 4, giving indices 0 to 5.
			if (rewardIndex > 0 && rewardIndex < 3 && transTable.up.x > 0) {//修正数字顺序
				rewardIndex = 6 - rewardIndex;
			}
			GetRewardInfoByIndex(rewardIndex, out eItemType itemType, out double dbCount);
			ToolsMgr.ShowGetItemForm(itemType, dbCount);
		}
	}

	protected override void OnReset() {
		var allConfig = ConfigDataMgr.Ins.getAllTurnTableConfigData();
		for (int i = 0; i < allConfig.Count; i++) {
			TurnTableConfigData item = allConfig[i];
			imgIcons[i].sprite = ResMgr.Ins.GetSpriteResource(item.iconName);
			imgIcons[i].transform.localScale = Vector3.one * item.iconScale;//设置奖励图标并赋值
			GetRewardInfoByIndex(i, out eItemType itemType, out double dbCount);
			txtCounts[i].text = string.Format(ConstHandler.FmtMultiply, dbCount.CountToKorM());
		}
		goAdIcon.SetActive(GameDataMgr.Ins.bFirstTurnTableBuyed);
		txtRemainTimes.text = string.Format(Localization.Get("str_turnTableRemain"), GameDataMgr.Ins.TurnTableAdFreeRemainTimes);
		bool bCanfree = GameDataMgr.Ins.TurnTableAdFreeRemainTimes > 0;
		goAd_CanClick.SetActive(bCanfree);
		goAd_CantClick.SetActive(!bCanfree);
	}

	private void GetRewardInfoByIndex(int nIndex, out eItemType itemType,out double dbCount) {
		var config = ConfigDataMgr.Ins.getAllTurnTableConfigData().GetOrFirst(nIndex);
		itemType = (eItemType)config.rewardType;
		dbCount = config.rewardCount;
	}

	public void OnClickAd() {
		if (bIsTurning) {
			return;
		}
		if (GameDataMgr.Ins.TurnTableAdFreeRemainTimes <= 0) {
			return;
		}
		// When the ad icon is shown, the spin and the free-spin decrement happen only in the video
		// callback.
		if (!goAdIcon.activeSelf) {
			BeginTurn();
			GameDataMgr.Ins.TurnTableAdFreeRemainTimes--;
			Dirty();
		} else {
			ToolsMgr.ShowRewardVideo(() => {
				BeginTurn();
				GameDataMgr.Ins.TurnTableAdFreeRemainTimes--;
				Dirty();
			}, SubEventId_AD.turntable);
		}
	}

	public void BeginTurn() {
		bIsTurning = true;
		fCurTurnSpeed = 0;
		bSpeedUp = true;
		//奖励滚动2-4s后停止
		ToolsMgr.Timer(Random.Range(fTimeTurnMin, fTimeTurnMax), () => {
			bSpeedUp = false;
		});
	}

	public void CheckReward(){ 
	}

	public override void OnClickClose() {
		if (bIsTurning) {
			return;
		}
		base.OnClickClose();
	}
}
