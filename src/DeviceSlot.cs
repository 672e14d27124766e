/*
 * Draws one device cell from a DeviceSlotData. OnReset stores the data and derives three flags
 * from config and game data: coin cost, owned and finished. It then sets the finished, level, add
 * and tip markers, and calls ItemStatus. ItemStatus combines those flags with the selection state
 * to pick the icon tint and background sprite, so the flags must be set before it runs.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class DeviceSlot : UIItemSlot
{
    public Image img_IconBg;
    public Image img_Icon;

    public GameObject go_Finish;
    public GameObject go_Add;

    public GameObject go_Lvl;
    public Text txt_Lvl;

    public GameObject go_LvlTip;

    DeviceSlotData slotData;
    bool bCoin;
    bool bOwn;
    bool bFinish;

    protected override void OnReset()
    {
        slotData = GetItemData<DeviceSlotData>();

        // The cost type is read only from the first entry in lvlConfigIDs, so the coin tint
        // reflects the device's first level config.
        var cfg = Singleton<ConfigDataMgr>.Ins.getDeviceLvlConfigData(slotData.deviceConfig.lvlConfigIDs[0], true);
        bCoin = cfg.costType == (int)eCostType.Coin;
        bOwn = slotData.deviceData.nLvl > 0;
        // With a max level of 5, an nLvl of 5 shows the finished marker and hides the level badge,
        // even though the device is owned.
        bFinish = slotData.deviceData.nLvl >= Singleton<GameDataMgr>.Ins.GetDeviceMaxLvl(slotData.nDeviceID);

        go_Finish.SetActive(bFinish);
        go_Lvl.SetActive(!bFinish && bOwn);
        txt_Lvl.text = slotData.deviceData.nLvl.ToString();
        // The add marker needs an unowned device that can currently level up. The next line also
        // hides it while the slot is selected.
        go_Add.SetActive(!bOwn && Singleton<GameDataMgr>.Ins.IsDeviceCanLvlUp(slotData.nAreaID, slotData.nRoomID, slotData.nDeviceID) == eResultType.Success);
        go_Add.SetActive(!slotData.bSelected && go_Add.activeSelf);

        ItemStatus();
        if (slotData != null)
        {
            // The level-up tip requires the device to be both unlocked and upgradable. Like the
            // add marker, it is suppressed on the selected slot.
            go_LvlTip.SetActive(Singleton<GameDataMgr>.Ins.IsDeviceUnlock(slotData.nAreaID, slotData.nRoomID, slotData.nDeviceID)  && Singleton<GameDataMgr>.Ins.IsDeviceCanLvlUp(slotData.nAreaID, slotData.nRoomID, slotData.nDeviceID) == eResultType.Success);
            go_LvlTip.SetActive(!slotData.bSelected && go_LvlTip.activeSelf);
        }
    }

    void ItemStatus()
    {
        img_Icon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(slotData.deviceConfig.IconName, ResouceType.Icon);
        img_Icon.color = new Color(1, 1, 1, bOwn ? 0 : 0.7f);
        if (slotData.bSelected)
        {
            img_IconBg.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource("icon_bg_0", ResouceType.UI);
            // Selected slots tint by cost type. Unselected coin devices are drawn white, and
            // non-coin devices get the same tint in both states.
            img_Icon.color = ToolsMgr.ParseHtmlColor(bCoin ? "#5742FF" : "#F59A16");
        }
        else
        {
            img_IconBg.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(bOwn ? "icon_bg_2" : "icon_bg_1", ResouceType.UI);
            img_Icon.color = ToolsMgr.ParseHtmlColor(bCoin ? "#FFFFFF" : "#F59A16");
        }
    }
}
