/*
 * UI row for one worker property, showing its name and a plus-prefixed percent value picked from
 * the config's param list by level; OnReset also sets its icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkerPropertyItem : UIItemSlot
{
    public Text txtPropType;
    public Text txtVal;

    public Image img_NatureIcon;

    protected override void OnReset()
    {
        var data = GetItemData<WorkerPropertyItemData>();

        txtPropType.text = data.configData.name;
        // Level 1 reads param index 0 and level 3 reads index 2.
        var fVal = data.configData.param.GetOrLast(data.nPropLvl - 1);
        txtVal.text = "+" + ToolsMgr.GetPercentStrFromFloat(fVal);

        img_NatureIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(data.configData.iconName, ResouceType.Icon);
        img_NatureIcon.SetNativeSize();
    }

    /// <summary>
    /// Updates the name and value only, so the icon keeps whatever OnReset last set.
    /// </summary>
    public void SetProp(Tool.Database.WorkerPropertyConfigData configData, int nPropLvl)
    {
        txtPropType.text = configData.name;
        var fVal = configData.param.GetOrLast(nPropLvl - 1);
        txtVal.text = "+" + ToolsMgr.GetPercentStrFromFloat(fVal);
    }
}

/// <summary>
/// 职员属性条目数据
/// </summary>
public class WorkerPropertyItemData : UIItemData
{
    /// <summary>
    /// Property config and its level, whose value minus one OnReset uses as the param index.
    /// </summary>
    public Tool.Database.WorkerPropertyConfigData configData;
    public int nPropLvl;
}
