/*
 * Shows a confirmation panel for building either one room or a whole area, depending on whether a
 * positive room ID is passed. OnReset reads the area and room IDs from param and loads their
 * config. It then fills the name, icon, description, cost and star-condition line, and enables the
 * button only when CanBuildRoomOrArea reports success. OnClickBuild runs the same check again,
 * unless the ignore-star-limit setting is on. It then builds, publishes the matching build message
 * and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FormBuildRoom : Form
{
    public Text txt_Name;
    public Image img_Icon;
    public Text txt_NameDesc;
    public Image img_Btn;
    public Text txt_Cost;
    public Text txt_Condition;


    private int nRoomID;
    private int nAreaID;

    private Tool.Database.RoomConfigData roomConfigData;
    private Tool.Database.AreaConfigData areaConfigData;

    /// <summary>
    /// True when a positive room ID was passed. Both OnReset and OnClickBuild use it to choose
    /// between room building and area building.
    /// </summary>
    bool bRoom;
    private long lCost;
    /// <summary>
    /// Set from the gold balance but used only to color the cost text. Whether the button is
    /// enabled depends on CanBuildRoomOrArea alone.
    /// </summary>
    private bool bCanBuild;

    private Button btn;
    /// <summary>
    /// Caches the Button on the button image so OnReset can enable or disable clicks.
    /// </summary>
    void Awake()
    {
        btn = img_Btn.GetComponent<Button>();
    }
    protected override void OnReset()
    {
        // param[0] is the area ID and param[1] the room ID. A room ID of 0 or below means the
        // panel is building the area itself.
        nAreaID = (int)param[0];
        nRoomID = (int)param[1];

        bRoom = nRoomID > 0;
        if (bRoom)
        {
            roomConfigData = Singleton<Tool.Database.ConfigDataMgr>.Ins.getRoomConfigData(nRoomID);
        }
        areaConfigData = Singleton<Tool.Database.ConfigDataMgr>.Ins.getAreaConfigData(nAreaID);
        // If either config is missing, the method returns before touching any UI, so the panel
        // keeps whatever it showed last time.
        if (areaConfigData == null)
        {
            return;
        }
        if (bRoom)
        {
            if (roomConfigData == null)
            {
                return;
            }
            lCost = roomConfigData.buildCost;
            txt_Name.text = string.Format(Localization.Get(roomConfigData.areaName), roomConfigData.grid);
            img_Icon.sprite = ResMgr.Ins.GetSpriteResource(roomConfigData.area_Icon, ResouceType.Icon);
            txt_NameDesc.text = Localization.Get(roomConfigData.areaDesc);


            var condition = GameDataMgr.Ins.CanBuildRoomOrArea(nAreaID, nRoomID);
            eResultType eResult = condition.Item2;
            // The gold comparison only picks the cost text color.
            bCanBuild = GameDataMgr.Ins.Gold >= lCost;
            img_Btn.sprite = ResMgr.Ins.GetSpriteResource(eResult == eResultType.Success ? "icon_button1" : "icon_button0", ResouceType.UI);
            // Disabling the Button component stops clicks, while the sprite above shows the active
            // or inactive look.
            btn.enabled = eResult == eResultType.Success;
            txt_Cost.text = ToolsMgr.CountToKorM(lCost);
            txt_Cost.color = ToolsMgr.ParseHtmlColor(bCanBuild ? "#FFFFFF" : "#ED0F0F");
            // The room's star limit is inserted as plain text, whereas the area branch wraps its
            // limit in a rich-text color tag.
            txt_Condition.text = string.Format(Localization.Get("str_star_Condition"), roomConfigData.limit);
            txt_Condition.color = ToolsMgr.ParseHtmlColor(eResult == eResultType.Fail_Lack_Star ? "#D04D4D" : "#4D4D4D");
            // The condition line is visible only when the check failed for lack of stars; other
            // failure results disable the button without explaining why.
            txt_Condition.gameObject.SetActive(eResult == eResultType.Fail_Lack_Star);
        }
        else
        {
            lCost = areaConfigData.buildCost;
            txt_Name.text = Localization.Get(areaConfigData.areaName);
            img_Icon.sprite = ResMgr.Ins.GetSpriteResource(areaConfigData.area_Icon, ResouceType.Icon);
            txt_NameDesc.text = Localization.Get(areaConfigData.areaDesc);
            var condition = GameDataMgr.Ins.CanBuildRoomOrArea(nAreaID, nRoomID);
            eResultType eResult = condition.Item2;
            bCanBuild = GameDataMgr.Ins.Gold >= lCost;
            img_Btn.sprite = ResMgr.Ins.GetSpriteResource(eResult == eResultType.Success ? "icon_button1" : "icon_button0", ResouceType.UI);
            btn.enabled = eResult == eResultType.Success;
            txt_Cost.text = ToolsMgr.CountToKorM(lCost);
            txt_Cost.color = ToolsMgr.ParseHtmlColor(bCanBuild ? "#FFFFFF" : "#ED0F0F");
            txt_Condition.text = string.Format(Localization.Get("str_star_Condition"), string.Format("<color=#FF7624>{0}</color>", areaConfigData.limit));
            txt_Condition.color = ToolsMgr.ParseHtmlColor(eResult == eResultType.Fail_Lack_Star ? "#D04D4D" : "#4D4D4D");
            txt_Condition.gameObject.SetActive(eResult == eResultType.Fail_Lack_Star);

        }
    }

    public void OnClickBuild()
    {
        var condition = GameDataMgr.Ins.CanBuildRoomOrArea(nAreaID, nRoomID);
        bool bCan = condition.Item1;
        // This game setting overrides the Item1 result, so building can go ahead even when the
        // condition check fails.
        if (GameMgr.GameSetting.bIgnoreStarLimit)
        {
            bCan = true;
        }
        if (!bCan)
            return;
        if (bRoom)
        {
            // Cost checking is turned off in the build call, and this form does no gold comparison
            // before it.
            GameDataMgr.Ins.BuildRoom(nAreaID, nRoomID, bCheckCost: false);
            // Listeners receive the area and room IDs together as a tuple, while the area message
            // below carries only the area ID.
            MsgMgr.Ins.Publish(GameMsg.Area_BuildRoom, (nAreaID, nRoomID));
        }
        else
        {
            GameDataMgr.Ins.BuildArea(nAreaID, bCheckCost: false);
            MsgMgr.Ins.Publish(GameMsg.Area_BuildArea, nAreaID);
        }
        OnClickClose();
    }
    public void OnClick()
    {
        // Unlike the build path, closing through this handler clears the tasking flag first.
        GameMgr.Ins.bDoTasking = false;
        OnClickClose();
    }
}
