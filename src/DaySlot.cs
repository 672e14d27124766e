/*
 * Renders one sign-in day cell from a DaySlotData. It looks up the sign-in config for the day's
 * nID and returns early when there is none, leaving the cell as it was. Otherwise it shows either
 * the normal or the special variant. Both variants get the same text, sprites and colors, so
 * either one is complete when it is toggled on.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class DaySlot : UIItemSlot
{
    public GameObject go_Normal;
    public GameObject go_Special;

    public Image img_BgNormal;
    public Image img_bgSpecial;

    public Text txt_dayNormal;
    public Text txt_daySpecial;

    public GameObject go_GettedNormal;
    public GameObject go_GettedSpecial;

    public Image img_IconNormal;
    public Image img_IconSpecial;

    public Text txt_ValueNormal;
    public Text txt_ValueSpecial;

    public Image img_ValueTypeNormal;
    public Image txt_ValueTypeSpecial;

    bool bNormal;

    protected override void OnReset()
    {
        var data = GetItemData<DaySlotData>();
        var cfg = Singleton<ConfigDataMgr>.Ins.getSignInConfigData(data.nID, true);
        if (cfg == null) return;

        // Only day 7 uses the special layout, and every other ID shows the normal one.
        bNormal = data.nID != 7;
        go_Normal.SetActive(bNormal);
        go_Special.SetActive(!bNormal);

        var getted = Singleton<GameDataMgr>.Ins.IsSigninRewardGetted(data.nID);
        // The claimed state chooses between two background colors, and the claimed markers below
        // follow the same flag.
        img_BgNormal.color = img_bgSpecial.color = ToolsMgr.ParseHtmlColor(getted ? "#002757" : "#96CBC9");

        txt_dayNormal.text = txt_daySpecial.text = data.nID.ToString();

        go_GettedNormal.SetActive(getted);
        go_GettedSpecial.SetActive(getted);

        img_IconNormal.sprite = img_IconSpecial.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(cfg.rewardIcon, ResouceType.Icon);

        txt_ValueNormal.text = txt_ValueSpecial.text = ToolsMgr.CountToKorM(cfg.rewardValue);

        // rewardType 0 shows the gold icon, and any other value shows the diamond icon.
        img_ValueTypeNormal.sprite = txt_ValueTypeSpecial.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(cfg.rewardType == 0 ? "icon_Gold" : "icon_Diamond", ResouceType.Icon);
    }
}
