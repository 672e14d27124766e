/*
 * Shows a coin or diamond icon from param[0] and the amount from param[1], then closes itself
 * after 0.8 seconds through a timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class FormPenaltyTip : Form
{
    public Image img_Icon;
    public Text txt_Value;

    protected override void OnReset()
    {
        img_Icon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource((eRewardType)param[0] == eRewardType.Coin ? "icon_money" : "icon_Diamond", ResouceType.Icon);
        txt_Value.text = ToolsMgr.CountToKorM((double)param[1]);
        UnitySingleton<TimerMgr>.Ins.CreateUnityTimer(0.8f, new Callback(() =>
        {
            OnClickClose();
        }));
    }
}
