/*
 * Mood change tip showing a happy or gloomy icon and a signed value in green or red. It recycles
 * itself after 1.5.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDMood : BaseHUDItem
{
    public Image img;
    public Text txt;

    Timer timer;

    public void Init(bool bHappy, int value)
    {
        img.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(bHappy ? "icon_kaixin" : "icon_yumen", ResouceType.Icon);
        // With bHappy false and value 5, the placeholder receives -5.
        txt.text = string.Format(Localization.Get("str_moodTip"), (bHappy ? "+" : "-") + value);
        txt.color =ToolsMgr.ParseHtmlColor( bHappy ? "#4ED654" : "#D6664F");

        if (timer != null)
            UnitySingleton<TimerMgr>.Ins.DestroyTimer(eTimerName.MoodTip);

        timer = UnitySingleton<TimerMgr>.Ins.CreateTimer(eTimerName.MoodTip, 1.5f, () =>
        {
            HUDCanvas.Recycle(this);
        }, false);
    }
}
