/*
 * Drives the device upgrade panel for one room. OnShow takes the area, room and device IDs from
 * param, and OnReset does the layout. OnReset focuses the camera on the device in the scene and
 * lists the room's devices in the left grid. On the right it shows room progress, property slots,
 * the level slider, and a coin or diamond upgrade button chosen by the next level's cost type.
 * Grid selection, room switching and successful upgrades change the IDs or CurItemData and then
 * call Dirty to run the refresh again. OnClose undoes the camera focus, HUD messages and scene
 * previews.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;


public class FormDevice : Form
{
    public UIItemGrid grid;
    public Text txt_Title;
    public Slider sld_CountRoom;
    public Text txt_SldCountRoom;
    public Slider sld;
    public Text txt_SldValue;
    public Image img_ItemIcon;
    public Text txt_ItemName;
    public Text txt_ItemDesc;
    public Image img_BtnLvlUpCoin;
    public Button btn_BtnLvlUpCoin;
    public Button go_BtnLvlUpDiamind;
    public Image img_BtnLvlUpDiamind;
    public Text txt_LvlUpCostCoin;
    public Text txt_LvlUpCostDiamind;
    public GameObject go_ItemFinish;
    public Text txt_Limit;
    public GameObject go_locked;
    public GameObject go_BtnNext;
    public GameObject go_BtnLast;
    public UIItemGrid gridPropertySlot;
    public GridLayoutGroup layoutGroup;
    public RectTransform rectTransform;
    public UIItemGrid gridIncomeSlot;

    // 升级按钮动效
    public Animator animBtn;
    /// <summary>
    /// The selected device slot. When it is null, OnReset rebuilds it from nAreaID, nRoomID and
    /// nDeviceID; otherwise OnReset keeps the slot and config that OnItemSelect set.
    /// </summary>
    private DeviceSlotData CurItemData;
    private DeviceConfigData CurDeviceConfig;
    /// <summary>
    /// Can be null for a device that is not yet unlocked. The code then falls back to nextLvlConfig
    /// for the name, description and property type.
    /// </summary>
    private DeviceLvlConfigData curLvlConfig;
    /// <summary>
    /// Overwritten with curLvlConfig at max level, so later reads of cost type and name still have
    /// a config.
    /// </summary>
    private DeviceLvlConfigData nextLvlConfig;
    private BaseDevice curDevice;

    /// <summary>
    /// Computed in OnReset and checked again by OnClickLvlUpCoin, unless the ignore-star-limit
    /// setting is on.
    /// </summary>
    private bool bCanLvlUp_Coin;

    // 外部指定
    private int nDeviceID;
    private int nRoomID;
    private int nAreaID;
    void Awake()
    {
        grid._OnSelect = OnItemSelect;
    }

    protected override void OnShow()
    {
        // Clearing the selection makes the next OnReset build the slot from the IDs just read.
        CurItemData = null;
        nAreaID = (int)param[0];
        nRoomID = (int)param[1];
        nDeviceID = (int)param[2];
    }

    protected override void OnReset()
    {
        // Effects on the previously focused device are turned off before curDevice is replaced.
        // Otherwise they would stay on after a room or device switch.
        if (curDevice != null)
        {
            curDevice.ShowUnlockDevicePreview(false);
            curDevice.ShowDeviceFocusEff(false);
            ShowQueuePreview(false);
        }

        curDevice = GameMgr.Ins.CurBath.GetDeviceByID(nAreaID, nRoomID, nDeviceID);
        ShowSwitchBtn();
        CamFocusDevice();
        // Hides the HUD level-up flags and the main UI while the panel is open; OnClose publishes
        // the reverse.
        MsgMgr.Ins.Publish(GameMsg.HUDLvlupFlag_HideOrShow, false);
        MsgMgr.Ins.Publish(GameMsg.Main_out);
        // This only runs when nothing is selected, on first show or after a room switch. After a
        // grid selection, CurDeviceConfig was already set by OnItemSelect.
        if (CurItemData == null)
        {
            CurItemData = new DeviceSlotData();
            CurItemData.nRoomID = nRoomID;
            CurItemData.nDeviceID = nDeviceID;
            var roomData = GameDataMgr.Ins.GetRoomData(nAreaID, CurItemData.nRoomID);
            CurItemData.deviceData = roomData.GetDeviceData(nDeviceID);
            CurDeviceConfig = ConfigDataMgr.Ins.getDeviceConfigData(nDeviceID);

            if (CurDeviceConfig == null)
            {
                return;
            }
        }

        curLvlConfig = GameDataMgr.Ins.GetDeviceCurLvlConfig(nAreaID, nRoomID, nDeviceID);
        nextLvlConfig = GameDataMgr.Ins.GetDeviceNextLvlConfig(nAreaID, nRoomID, nDeviceID);

        // Level 0 means the device is not yet unlocked, so it shows the unlock preview instead of
        // the focus effect.
        if (CurItemData.deviceData.nLvl == 0)
        {
            curDevice.ShowUnlockDevicePreview(true);
            curDevice.ShowDeviceFocusEff(false);
        }
        else
        {
            curDevice.ShowUnlockDevicePreview(false);
            curDevice.ShowDeviceFocusEff(true);
        }

        // Left
        AreaData areaData = GameDataMgr.Ins.GetCurAreaData(nAreaID);
        List<UIItemData> datas = new List<UIItemData>();
        // One slot per device in the current room. Only the slot whose ID matches the current
        // selection is flagged as selected.
        foreach (KeyValuePair<int, DeviceData> pair in areaData.GetRoomData(nRoomID).dictDeviceData)
        {
            DeviceSlotData slotData = new DeviceSlotData();
            slotData.nDeviceID = pair.Key;
            slotData.nRoomID = nRoomID;
            slotData.nAreaID = nAreaID;
            slotData.deviceData = pair.Value;
            slotData.bSelected = pair.Key == CurItemData.nDeviceID;
            slotData.deviceConfig = ConfigDataMgr.Ins.getDeviceConfigData(pair.Key);
            datas.Add(slotData);
        }

        grid.DataProvider = datas;

        // Right
        var roomConfig = ConfigDataMgr.Ins.getRoomConfigData(nRoomID);
        txt_Title.text = string.Format(Localization.Get(roomConfig.areaName), roomConfig.grid);

        var (assetNowNum, assetTotalNum) = GameDataMgr.Ins.RoomProgress(nAreaID, nRoomID);
        sld_CountRoom.maxValue = assetTotalNum;
        sld_CountRoom.value = assetNowNum;
        // The percentage is truncated toward zero, for example 3 of 8 assets gives 37.5, shown as
        // "37%".
        txt_SldCountRoom.text = (int)(assetNowNum * 1f / assetTotalNum * 100) + "%";
        gridPropertySlot.DataProvider = ShowDevicePropertyType();
        // More than two property slots get negative spacing so they overlap to fit; two or fewer
        // are spread 80 apart.
        layoutGroup.spacing = new Vector2(gridPropertySlot.DataProvider.Count > 2 ? -35 : 80, 0);
        // Forces the layout to use the new spacing immediately instead of on a later layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        int nCurLvl = CurItemData.deviceData.nLvl;
        int nMaxLvl = GameDataMgr.Ins.GetDeviceMaxLvl(nDeviceID);
        sld.maxValue = nMaxLvl;
        sld.value = nCurLvl;
        txt_SldValue.text = nCurLvl + "/" + nMaxLvl;
        img_ItemIcon.sprite = ResMgr.Ins.GetSpriteResource(CurDeviceConfig.IconName, ResouceType.Icon);

        bool bReachLimit = CurItemData.deviceData.nLvl >= nMaxLvl;
        go_ItemFinish.SetActive(bReachLimit);
        go_locked.SetActive(false);
        txt_Limit.gameObject.SetActive(false);
        if (bReachLimit)
        {
            // At max level the current config stands in for the next one, so the name fallback and
            // icon tint below still have data.
            nextLvlConfig = curLvlConfig;
            go_BtnLvlUpDiamind.gameObject.SetActive(false);
            btn_BtnLvlUpCoin.gameObject.SetActive(false);
        }
        else
        {
            // Entries 0 to 3 of QueueID pair with the Wash, SPA, Game and Dining areas. A queue
            // device whose area is still locked shows the lock icon and hides both upgrade
            // buttons.
            bool bCanLvlUp = true;
            // 设备严格按顺序解锁
            if (CurItemData.nDeviceID == ConfigDataMgr.GlobalData.QueueID[0] && !GameDataMgr.Ins.IsAreaUnlock(eAreaType.Wash) ||
                CurItemData.nDeviceID == ConfigDataMgr.GlobalData.QueueID[1] && !GameDataMgr.Ins.IsAreaUnlock(eAreaType.SPA) ||
                CurItemData.nDeviceID == ConfigDataMgr.GlobalData.QueueID[2] && !GameDataMgr.Ins.IsAreaUnlock(eAreaType.Game) ||
                CurItemData.nDeviceID == ConfigDataMgr.GlobalData.QueueID[3] && !GameDataMgr.Ins.IsAreaUnlock(eAreaType.Dining)
                )
            {
                bCanLvlUp = false;
            }
            go_locked.SetActive(!bCanLvlUp);
            img_BtnLvlUpCoin.gameObject.SetActive(bCanLvlUp);
            go_BtnLvlUpDiamind.gameObject.SetActive(bCanLvlUp);

            if (bCanLvlUp)
            {
                // The next level's cost type decides which of the two buttons is visible; the
                // other is hidden.
                bool bCost_Coin = nextLvlConfig.costType == (int)eCostType.Coin;
                // A coin upgrade needs all three: coin cost type, enough gold, and a Success
                // result from IsDeviceCanLvlUp.
                bCanLvlUp_Coin = bCost_Coin && GameDataMgr.Ins.Gold >= nextLvlConfig.lvlupCosts &&
                                 GameDataMgr.Ins.IsDeviceCanLvlUp(nAreaID, nRoomID, nDeviceID) == eResultType.Success;
                img_BtnLvlUpCoin.gameObject.SetActive(bCost_Coin && !bReachLimit);
                btn_BtnLvlUpCoin.enabled = bCanLvlUp_Coin;
                img_BtnLvlUpCoin.sprite = ResMgr.Ins.GetSpriteResource(bCanLvlUp_Coin ? "icon_button1" : "icon_button0", ResouceType.UI);

                go_BtnLvlUpDiamind.gameObject.SetActive(!bCost_Coin && !bReachLimit);
                bool bCanDiamind = !bCost_Coin && GameDataMgr.Ins.Diamond >= nextLvlConfig.lvlupCosts &&
                                   GameDataMgr.Ins.IsDeviceCanLvlUp(nAreaID, nRoomID, nDeviceID) == eResultType.Success;
                go_BtnLvlUpDiamind.enabled = bCanDiamind;
                img_BtnLvlUpDiamind.sprite = ResMgr.Ins.GetSpriteResource(bCanDiamind ? "icon_button2" : "icon_button0", ResouceType.UI);

                if (bCanLvlUp_Coin || bCanDiamind)
                {
                    // 开动效
                    animBtn.speed = 1;
                }
                else
                {
                    // Stops the button animation and resets its scale, so a half-played pulse is
                    // not left frozen on screen.
                    animBtn.speed = 0;
                    animBtn.transform.localScale = Vector3.one;
                }

                // Both cost labels get the same value, since only one of the two buttons is
                // visible.
                txt_LvlUpCostCoin.text = txt_LvlUpCostDiamind.text = ToolsMgr.CountToKorM(nextLvlConfig.lvlupCosts);
                // Not having enough stars only shows a hint here; the coin click handler is what
                // actually blocks on it.
                if (nextLvlConfig.starLimit > GameDataMgr.Ins.OwnStar)
                {
                    txt_Limit.text = string.Format(Localization.Get("str_lvlupLimit"), nextLvlConfig.starLimit);
                    txt_Limit.gameObject.SetActive(true);
                }
                else
                {
                    txt_Limit.gameObject.SetActive(false);
                }
            }
        }

        // The income grid uses the device's own property list (bTitle false) instead of the
        // room's.
        gridIncomeSlot.DataProvider = ShowDevicePropertyType(false);
        txt_ItemName.text = Localization.Get(curLvlConfig == null ? nextLvlConfig.deviceName : curLvlConfig.deviceName);
        txt_ItemDesc.text = Localization.Get(curLvlConfig == null ? nextLvlConfig.deviceDesc : curLvlConfig.deviceDesc);
        // The icon tint follows the next level's cost type, coin or not.
        img_ItemIcon.color = ToolsMgr.ParseHtmlColor(nextLvlConfig.costType == (int)eCostType.Coin ? "#5742FF" : "#F59A16");
    }
    /// <summary>
    /// Grid callback. It takes the selected slot's IDs as the panel's current IDs and calls Dirty,
    /// so OnReset redraws around that device. Because CurItemData is left non-null, OnReset keeps
    /// this slot rather than rebuilding it.
    /// </summary>
    public void OnItemSelect(UIItemSlot selected)
    {
        CurItemData = selected.GetItemData<DeviceSlotData>();
        if (CurItemData == null)
            return;

        // The config is looked up by the device data's own ID, while nDeviceID below comes from
        // the slot.
        CurDeviceConfig = ConfigDataMgr.Ins.getDeviceConfigData(CurItemData.deviceData.nID);
        if (CurDeviceConfig == null)
            return;

        nAreaID = CurItemData.nAreaID;
        nRoomID = CurItemData.nRoomID;
        nDeviceID = CurItemData.nDeviceID;
        // Slot movement is turned off around the Dirty call and turned back on right after.
        grid.SetSlotMove(false);
        Dirty();
        grid.SetSlotMove(true);
    }

    public void OnClickLvlUpCoin()
    {
        // Clicks are ignored while the star effect is showing.
        if (GameDataMgr.Ins.bShowStarEff)
        {
            return;
        }
        // With the ignore-star-limit setting on, both the affordability check and the star check
        // are skipped.
        if (!GameMgr.GameSetting.bIgnoreStarLimit)
        {
            if (!bCanLvlUp_Coin)
            { return; }

            if (nextLvlConfig.starLimit > GameDataMgr.Ins.OwnStar)
            {
                ToolsMgr.ShowTipsByKey("str_lack_star");
                return;
            }
        }

        if (GameDataMgr.Ins.DeviceLvlUp(nAreaID, nRoomID, CurItemData.nDeviceID))
        {
            // Gold is deducted only after DeviceLvlUp returns true. The amount comes from
            // nextLvlConfig as captured by the last OnReset.
            GameDataMgr.Ins.Gold -= nextLvlConfig.lvlupCosts;
            GameDataMgr.Ins.UpdateLostProperty();
            // Task progress receives the device level as read after the upgrade call.
            GameDataMgr.Ins.SetTaskProgressByDeviceID(CurItemData.nDeviceID, CurItemData.deviceData.nLvl);
            ShowLvlupEff();
            // Dirty re-runs OnReset so the slider, costs and buttons reflect the new level.
            Dirty();
        }
    }

    public void OnClickBuy()
    {
        if (GameDataMgr.Ins.bShowStarEff)
        {
            return;
        }
        if (!GameMgr.GameSetting.bIgnoreStarLimit)
        {
            // Unlike the coin path, only the diamond balance is checked here, and that check is
            // skipped when the ignore-star-limit setting is on.
            if (GameDataMgr.Ins.Diamond < nextLvlConfig.lvlupCosts)
            {
                return;
            }
        }

        if (GameDataMgr.Ins.DeviceLvlUp(nAreaID, nRoomID, CurItemData.nDeviceID))
        {
            GameDataMgr.Ins.Diamond -= nextLvlConfig.lvlupCosts;
            GameDataMgr.Ins.SetTaskProgressByDeviceID(CurItemData.nDeviceID, CurItemData.deviceData.nLvl);
            ShowLvlupEff();
            Dirty();
        }
    }

    public void OnClickNextRoom()
    {
        SwitchRoom(true);
    }
    public void OnClickLastRoom()
    {
        SwitchRoom(false);
    }
    void SwitchRoom(bool bNext)
    {
        // A result of 0 or below means there is no room in that direction, and the method returns
        // without refocusing the camera.
        int switchRoomID = GameMgr.Ins.SwitchRoom(bNext, nRoomID, nAreaID);
        if (switchRoomID > 0)
        {
            var config_RoomNext = ConfigDataMgr.Ins.getRoomConfigData(switchRoomID);
            nRoomID = switchRoomID;
            // A room without the selected device (another area's, or a hall room of other
            // devices) gets its first device. CurItemData is cleared so OnReset rebuilds it from
            // the new room's device.
            if (!config_RoomNext.ownDeviceIDs.Contains(nDeviceID))
            {
                // Takes the first device listed for the new room and moves to that room's area.
                nDeviceID = config_RoomNext.ownDeviceIDs[0];
                nAreaID = config_RoomNext.areaID;
            }
            CurItemData = null;

            Dirty();
            // Updates the next and previous arrows for the new room.
            ShowSwitchBtn();
        }
        else
        {
            return;
        }
        CamFocusDevice();
    }
    void ShowSwitchBtn()
    {
        (bool bLast, bool bNext) = GameMgr.Ins.ShowSwitchBtn(nRoomID);
        go_BtnNext.SetActive(bNext);
        go_BtnLast.SetActive(bLast);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Focusing on the origin releases the camera from the device.
        GameMgr.Ins.gameMainCamera.Focus(Vector3.zero);
        MsgMgr.Ins.Publish(GameMsg.HUDLvlupFlag_HideOrShow, true);
        MsgMgr.Ins.Publish(GameMsg.Main_in);
        if (curDevice != null)
        {
            curDevice.ShowUnlockDevicePreview(false);
            curDevice.ShowDeviceFocusEff(false);
            ShowQueuePreview(false);
        }
    }

    public void OnClick()
    {
        // If a task was in progress, the panel jumps to the current task's target before closing.
        if (GameMgr.Ins.bDoTasking)
        {
            GameMgr.Ins.GoDoTasks(GameDataMgr.Ins.CurTaskProgress().nID);
        }
        OnClickClose();
    }

    private void CamFocusDevice()
    {
        if (null != curDevice)
        {
            GameMgr.Ins.gameMainCamera.Focus(curDevice.transform.position);
            ShowQueuePreview(true);
        }
    }

    /// <summary>
    /// Toggles the max-count preview on the queue tied to the current device. Only devices listed
    /// in QueueID are affected, and the device's first property type chooses which of the four
    /// queues is used. Any other property type returns without changing anything.
    /// </summary>
    public void ShowQueuePreview(bool bShow)
    {
        if (curDevice != null)
        {
            if (ConfigDataMgr.GlobalData.QueueID.Contains(curDevice.ID))
            {
                ManQueue queue = null;

                switch ((eRoomPropertyType)curDevice.config.propertyType[0])
                {
                    case eRoomPropertyType.QueueWash:
                        queue = GameMgr.Ins.CurBath.GetQueueFromType(eAreaType.Wash);
                        break;
                    case eRoomPropertyType.QueueSPA:
                        queue = GameMgr.Ins.CurBath.GetQueueFromType(eAreaType.SPA);
                        break;
                    case eRoomPropertyType.QueueGame:
                        queue = GameMgr.Ins.CurBath.GetQueueFromType(eAreaType.Game);
                        break;
                    case eRoomPropertyType.QueueDining:
                        queue = GameMgr.Ins.CurBath.GetQueueFromType(eAreaType.Dining);
                        break;
                    default:
                        return;
                }
                queue.ShowQueueMaxCountPreview(bShow);
            }
        }
    }
    private void ShowLvlupEff()
    {
        ToolsMgr.ShowEffPoolObject(ConstHandler.ResName_Eff_DeviceUpgrade, sld.transform, Vector3.zero, 1, 0, 1);
    }

    /// <summary>
    /// Builds the property slots for either grid. With bTitle true, it uses the room's property
    /// list and room-wide current values such as service time and income per minute. With bTitle
    /// false, it uses the device's own list with the values returned by NextDeviceLvlIncome. If the
    /// device has no current-level config, the next level's config is used instead.
    /// </summary>
    List<UIItemData> ShowDevicePropertyType(bool bTitle = true)
    {
        // 下一级
        var (income, time) = GameDataMgr.Ins.NextDeviceLvlIncome(nAreaID, nRoomID, nDeviceID);
        DeviceConfigData deviceConfigData = ConfigDataMgr.Ins.getDeviceConfigData(nDeviceID);
        var curLvlConfig = GameDataMgr.Ins.GetDeviceCurLvlConfig(nAreaID, nRoomID, nDeviceID);
        if (curLvlConfig == null)
        {
            curLvlConfig = GameDataMgr.Ins.GetDeviceNextLvlConfig(nAreaID, nRoomID, nDeviceID);
        }
        // 当前
        float curTime = GameDataMgr.Ins.ServiceTime(nAreaID, nRoomID);
        double curIncome = GameDataMgr.Ins.RoomIncomeEachMiniute(nAreaID, nRoomID);
        var listType = bTitle ? ConfigDataMgr.Ins.getRoomConfigData(nRoomID).propertyType : deviceConfigData.propertyType;
        List<UIItemData> list = new List<UIItemData>();
        foreach (int nType in listType)
        {
            PropertySlotData slotData = new PropertySlotData();
            slotData.roomPropertyType = (eRoomPropertyType)nType;
            // A property the device does not have still gets a slot, but its next value is 0.
            bool bHas = deviceConfigData.propertyType.Contains(nType);
            switch ((eRoomPropertyType)nType)
            {
                case eRoomPropertyType.Income:
                    if (bTitle)
                    {
                        slotData.curValue = curIncome;
                        // The default increase is time × (60 / curTime), for example 5 × (60 / 20)
                        // = 15.
                        slotData.nextValue = (bHas ? time : 0) * (60 / curTime);

                        if (curLvlConfig.propertyType == (int)ePropertyType.minusTime)
                        {
                            // For minusTime, the new rate is income per service × 60 / (curTime −
                            // time), minus the current rate. E.g. 30/min at 20 s with −5 s gives
                            // 10 × 4 − 30 = 10.
                            slotData.nextValue = GameDataMgr.Ins.RoomIncomeEachMiniute(nAreaID, nRoomID) / (60f / curTime) * (60 / (curTime - time)) -
                                                 GameDataMgr.Ins.RoomIncomeEachMiniute(nAreaID, nRoomID);
                        }
                        else if (curLvlConfig.propertyType == (int)ePropertyType.timeAdd)
                        {
                            // Here time is a fraction, so the saved time is curTime × time. For
                            // example, 20 s and 0.25 give 5 s, and 30/min becomes 10 × 60 / 15 −
                            // 30 = 10.
                            double serviceTime = curTime - curTime * (1 - time);
                            slotData.nextValue = GameDataMgr.Ins.RoomIncomeEachMiniute(nAreaID, nRoomID) / (60f / curTime) * (60 / (curTime - serviceTime)) -
                                                 GameDataMgr.Ins.RoomIncomeEachMiniute(nAreaID, nRoomID);
                        }
                    }
                    else
                    {
                        slotData.curValue = income;
                        slotData.nextValue = bHas ? time : 0;
                    }
                    break;
                case eRoomPropertyType.Time:
                    // The room view always takes this branch. The device view takes it only when
                    // the property type is not timeAdd.
                    if (bTitle || curLvlConfig.propertyType != (int)ePropertyType.timeAdd)
                    {
                        if (curLvlConfig.propertyType != (int)ePropertyType.timeAdd)
                        {
                            slotData.curValue = curTime;
                            slotData.nextValue = bHas ? time : 0;
                        }
                        else
                        {

                            slotData.curValue = curTime;
                            // For timeAdd the next value is the seconds saved, for example 20 ×
                            // 0.25 = 5.
                            slotData.nextValue = curTime - curTime * (1 - time);
                        }
                    }
                    else
                    {
                        // With timeAdd the device view shows percentages, so fractions are
                        // scaled by 100.
                        slotData.curValue = -income * 100;
                        slotData.nextValue = bHas ? curLvlConfig.propertyType == (int)ePropertyType.timeAdd ? time * 100 : time : 0;
                    }
                    break;
                case eRoomPropertyType.QueueWash:
                case eRoomPropertyType.QueueSPA:
                case eRoomPropertyType.QueueGame:
                case eRoomPropertyType.QueueDining:
                    // Current capacity of the queue named by the slot's type.
                    slotData.curValue = GameDataMgr.Ins.Capacity((eRoomPropertyType)nType);
                    slotData.nextValue = bHas ? time : 0;
                    break;
                case eRoomPropertyType.Ridership:
                    slotData.curValue = GameDataMgr.Ins.Ridership();
                    slotData.nextValue = bHas ? time : 0;
                    break;
                case eRoomPropertyType.MaintainerSpeed:
                    slotData.curValue = GameDataMgr.Ins.MaintainerMoveSpeed();
                    slotData.nextValue = bHas ? time : 0;
                    break;
                case eRoomPropertyType.Exp:
                    {
                        if (!bTitle)
                        {
                            // Experience is shown only in the device view and only below max
                            // level; at max level it reads 0.
                            slotData.curValue = GameDataMgr.Ins.GetDeviceMaxLvl(nDeviceID) > CurItemData.deviceData.nLvl ? curLvlConfig.exp : 0;
                        }

                        break;
                    }
            }

            slotData.bTitle = bTitle;
            // Every slot carries the level config's property type so the slot view can format its
            // values.
            slotData.propertyType = (ePropertyType)curLvlConfig.propertyType;
            list.Add(slotData);
        }

        return list;
    }


}
