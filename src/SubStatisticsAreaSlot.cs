/*
 * Fills one row of the area statistics list from its slot data. The area comes from the current
 * bath by type, and its lock state toggles the lock and unlock flags. Title and icon are set for
 * every area, while income per minute, service time and the best and worst flags are set only for
 * unlocked areas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Tool.Database;
using TMPro;

public class SubStatisticsAreaSlot : UIItemSlot
{
    public Image    imgIcon;
    public TMP_Text txtTitle;
    public TMP_Text txtVal_Income;
    public TMP_Text txtVal_ServiceSpeed;

    public GameObject goLockFlag;
    public GameObject goUnlockFlag;
    public GameObject goGoodFlag;
    public GameObject goBadFlag;

    private SubStatisticsAreaSlotData data;

    protected override void OnReset()
    {
        data = GetItemData<SubStatisticsAreaSlotData>();

        if (data != null)
        {
            BaseArea area = GameMgr.Ins.CurBath.GetAreaFromType(data.areaType);
            bool bIsLock = !GameDataMgr.Ins.IsAreaUnlock(area.areaType);
            
            goLockFlag.SetActive(bIsLock);
            goUnlockFlag.SetActive(!bIsLock);
            
            AreaConfigData config = ConfigDataMgr.Ins.getAreaConfigData(area.ID, true);
            txtTitle.text = Localization.Get(config.areaName);
            imgIcon.sprite = ResMgr.Ins.GetSpriteResource(config.area_Icon, ResouceType.Icon);
            
            // Locked areas stop here, so their income and speed texts and the good and bad flags
            // are left as they were.
            if (bIsLock) return;

            double balance = GameDataMgr.Ins.AreaIncomeEachMinute(area.ID);
            txtVal_Income.text = string.Format(Localization.Get("str_permin"), ToolsMgr.CountToKorM(balance));
            txtVal_ServiceSpeed.text = GameDataMgr.Ins.AreaServiceTime(area.ID).ToString();

            goGoodFlag.SetActive(data.bIsIncomeHighest);
            // When an area is both highest and lowest, for example the only unlocked one, only the
            // good flag shows.
            goBadFlag.SetActive(!data.bIsIncomeHighest && data.bIsIncomeLowest);
        }
    }
}
