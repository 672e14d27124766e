/*
 * Turns a property row's current and next values into an icon and localized text. For each room
 * property type, OnReset picks an icon, a scale and a format key. Title rows use the device title
 * keys and other rows use the plain keys. Each key has a variant that includes the next value when
 * that value is above zero; Exp rows instead switch on the current value.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 属性界面的滚动列表元素
/// </summary>
public class PropertySlot : UIItemSlot {
	//外部管理
	public Image img_Icon;
	public Text txt_Value; 
	bool bTitle;

	protected override void OnReset() {
		var slotData = this.GetItemData<PropertySlotData>();
		// bTitle is kept in a field so the color helpers below can use it.
		bTitle = slotData.bTitle;
		//属性资源和描述
		string iconName = "icon_money";
		string curDesc = "";
		// Values go through CountToKorM before formatting. A next value of zero or less becomes an
		// empty string.
		string curValue = slotData.curValue.CountToKorM();
		string nextValue = slotData.nextValue>0? slotData.nextValue.CountToKorM():"";
		switch (slotData.roomPropertyType) {
			case eRoomPropertyType.Income:
				iconName = "icon_money";
				if (slotData.nextValue > 0) {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome1" : "str_time2"), curValue, nextValue);
				} else {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome2" : "str_time4"), curValue);
				}
				img_Icon.transform.localScale = Vector3.one * 0.7f;
				break;
			case eRoomPropertyType.Time:
				iconName = "icon_time";
				// Only non-title rows of type timeAdd take the percentage branch. Title rows and
				// other types use the time keys.
				if (bTitle || slotData.propertyType != ePropertyType.timeAdd) {
					if (slotData.nextValue > 0) {
						curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleTime1" : "str_time1"), curValue, nextValue);
					} else {
						curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleTime2" : "str_time3"), curValue);
					}
				} else {
					if (slotData.nextValue > 0) {
						// A current value of 0 gets no percent sign, while any other current value
						// does. The next value always gets one.
						curDesc = string.Format(Localization.Get("str_timeAdd1"), curValue + (slotData.curValue == 0 ? "" : "%"), nextValue + "%");
					} else {
						curDesc = string.Format(Localization.Get("str_timeAdd2"), curValue + (slotData.curValue == 0 ? "" : "%"));
					}
				}
				img_Icon.transform.localScale = Vector3.one;
				break;
			// The four queue types differ only in their icon and share the same keys.
			case eRoomPropertyType.QueueWash:
				iconName = "icon_footline";
				if (slotData.nextValue > 0) {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome3" : "str_income1"), curValue, nextValue);
				} else {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome4" : "str_income2"), curValue);
				}
				img_Icon.transform.localScale = Vector3.one;
				break;
			case eRoomPropertyType.QueueSPA:
				iconName = "icon_spaline";
				if (slotData.nextValue > 0) {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome3" : "str_income1"), curValue, nextValue);
				} else {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome4" : "str_income2"), curValue);
				}
				img_Icon.transform.localScale = Vector3.one;
				break;
			case eRoomPropertyType.QueueGame:
				iconName = "icon_plantline";
				if (slotData.nextValue > 0) {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome3" : "str_income1"), curValue, nextValue);
				} else {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome4" : "str_income2"), curValue);
				}
				img_Icon.transform.localScale = Vector3.one;
				break;
			case eRoomPropertyType.QueueDining:
				iconName = "icon_restaurantline";
				if (slotData.nextValue > 0) {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome3" : "str_income1"), curValue, nextValue);
				} else {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleIncome4" : "str_income2"), curValue);
				}
				img_Icon.transform.localScale = Vector3.one;
				break;
			// Ridership uses the title income keys whatever bTitle is.
			case eRoomPropertyType.Ridership:
				iconName = "icon_passenger";
				if (slotData.nextValue > 0) {
					curDesc = string.Format(Localization.Get("str_Device_titleIncome1"), curValue, nextValue);
				} else {
					curDesc = string.Format(Localization.Get("str_Device_titleIncome2"), curValue);
				}
				img_Icon.transform.localScale = Vector3.one;
				break;
			case eRoomPropertyType.MaintainerSpeed:
				iconName = "icon_time";
				if (slotData.nextValue > 0) {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleTime1" : "str_time1"), curValue, nextValue);
				} else {
					curDesc = string.Format(Localization.Get(bTitle ? "str_Device_titleTime2" : "str_time3"), curValue);
				}
				// Maintainer speed uses the time keys but a half-size icon.
				img_Icon.transform.localScale = Vector3.one * 0.5f;
				break;
			case eRoomPropertyType.Exp:
				iconName = "icon_exp";
				// Exp picks its key from the current value, not the next one.
				if (slotData.curValue > 0) {
					curDesc = string.Format(Localization.Get("str_exp1"), curValue);
				} else {
					curDesc = string.Format(Localization.Get("str_exp2"), curValue);
				}
				img_Icon.transform.localScale = Vector3.one;
				break;
		}
		// SetNativeSize resets the icon's size to the sprite's size, while the scale set above
		// still applies.
		img_Icon.sprite = ResMgr.Ins.GetSpriteResource(iconName);
		img_Icon.SetNativeSize();
		txt_Value.text = curDesc;
	}


	//带重载组合信息显示

	#region 重载信息组合
	/// <summary>
	/// 设施升级专属1级文字
	/// </summary>
	/// <param name="s1"></param>
	/// <returns></returns>
	private string PlayerWordsColor1(string s1) {
		// Wraps s1 in a white color tag on title rows and a different color otherwise, using the
		// bTitle from the last OnReset.
		return string.Format(bTitle ? "<color=#FFFFFF>{0}</color>" : "<color=#5742FF>{0}</color>", s1);
	}

	/// <summary>
	/// 升级数值专属2级文字
	/// </summary>
	/// <param name="s2"></param>
	/// <returns></returns>
	private string PlayerWordsColor2(string s2, eRoomPropertyType type) {
		// Exp values get one color tag and every other type gets another. Unlike the first helper,
		// this one ignores bTitle.
		return string.Format(
				type==eRoomPropertyType.Exp? "<color=#FF7624>{0}</color>": "<color=#0DB21E>{0}</color>", s2);
	}
	#endregion
}

/// <summary>
/// 属性界面的滚动列表元素数据
/// </summary>
public class PropertySlotData : UIItemData {
	public eRoomPropertyType roomPropertyType;
	public double curValue;
	public double nextValue;
	public bool bTitle;
	public ePropertyType propertyType;
}
