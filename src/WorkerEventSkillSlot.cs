/*
 * Shows one worker property row. OnReset reads the config and level from the slot data, while
 * SetProp takes them directly, adds a plus sign and leaves the icon unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;

public class WorkerEventSkillSlot : UIItemSlot
{
    public Text  txtPropType;
    public Text  txtVal;
    public Image img_NatureIcon;

    protected override void OnReset()
    {
        WorkerEventSkillSlotData dt = GetItemData<WorkerEventSkillSlotData>();

        txtPropType.text = dt.configData.name;
        // The property level is 1-based, so level 1 reads param index 0.
        float val = dt.configData.param.GetOrLast(dt.nPropLvl-1);
        txtVal.text = ToolsMgr.GetPercentStrFromFloat(val);

        img_NatureIcon.sprite = ResMgr.Ins.GetSpriteResource(dt.configData.iconName, ResouceType.Icon);
    }

    public void SetProp(WorkerPropertyConfigData configData, int nPropLvl)
    {
        txtPropType.text = configData.name;
        float val = configData.param.GetOrLast(nPropLvl-1);
        txtVal.text = "+" + ToolsMgr.GetPercentStrFromFloat(val);
    }
}
