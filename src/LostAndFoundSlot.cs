/*
 * Fills one lost-and-found list cell. The customer's icon and name come from the customer config,
 * and the description comes from the owner's lost property entry keyed by the slot's ID.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 失物招领界面的滚动列表元素
/// </summary>
public class LostAndFoundSlot : UISlotFancy {
	public Image img_Icon;
	public Text txt_Name;
	public Text txt_Desc;
	LostAndFoundSlotData data;
	LostAndFoundConfigData config;

	public override void UpdateContent(UIItemDataFancy itemData) {
		data = itemData as LostAndFoundSlotData;
		if (data != null) {
			config = ConfigDataMgr.Ins.getLostAndFoundConfigData((int)data.type);
			CustomerConfigData configCustomer = ConfigDataMgr.Ins.getCustomerConfigData(data.nCustomerID);
			img_Icon.sprite = ResMgr.Ins.GetSpriteResource(configCustomer.iconName);
			txt_Name.text = Localization.Get(configCustomer.name);
			// nID must be a key of OwnerLostProperty's result, which is read afresh on every
			// update.
			txt_Desc.text = GameMgr.Ins.PropertyDesc(GameDataMgr.Ins.OwnerLostProperty()[data.nID]);
		}
	}
}

/// <summary>
/// 失物招领界面的滚动列表元素数据
/// </summary>
public class LostAndFoundSlotData : UIItemDataFancy {
	public int nID;
	public int nCustomerID;
	public int nAreaID;
	public int nColor;
	public int nTrait;
	public int nOtherAreaID;
	public eLostAndFoundType type;
}
