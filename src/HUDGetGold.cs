/*
 * Floating gold text that shows the formatted amount, plays its animation and recycles itself
 * after 1.5.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDGetGold : BaseHUDItem
{
    public Text txt;
    public Animation anim;

    public void Init(double dbCount)
    {
        txt.text = dbCount.CountToKorM();

        anim.Play();

        ToolsMgr.Timer(1.5f, ()=> 
        {
            HUDCanvas.Recycle(this);
        });
    }
}
