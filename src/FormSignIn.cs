/*
 * A sign-in form that lists one DaySlotData per sign-in config entry, in config order. It claims
 * the reward through GameDataMgr and then marks itself dirty.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
public class FormSignIn : Form
{
	public UIItemGrid grid;

	protected override void OnReset()
	{
		List<SignInConfigData> arr = Singleton<ConfigDataMgr>.Ins.getAllSignInConfigData();
		List<UIItemData> list = new List<UIItemData>();
		foreach (SignInConfigData item in arr)
		{
			DaySlotData daySlotData = new DaySlotData();
			daySlotData.nID = item.ID;
			list.Add(daySlotData);
		}
		this.grid.DataProvider = list;
	}

	public void OnClickGetReward()
	{
		Singleton<GameDataMgr>.Ins.DoGetSigninReward(false);
		Dirty();
	}
}
