/*
 * Shows or hides one star from its slot data; MapSlot builds these to show how many stars are
 * owned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 星星s界面的滚动列表元素
/// </summary>
public class StarSlot : UIItemSlot {

	public GameObject go_Star;

	protected override void OnReset() {
		var slotData = this.GetItemData<StarSlotData>();
		go_Star.SetActive(slotData.bShow);
	}
}

public class StarSlotData : UIItemData {
	public bool bShow;
}
