/*
 * Waiting icon over a device; clicking it only shows the repairing tip.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HUDWait : BaseHUDItem
{
    public void OnClick()
    {
        ToolsMgr.ShowTipsByKey("str_repairing");
    }
}
