/*
 * Clickable build marker that opens the room-building form for its area, with room 0.
 */
using UnityEngine;

public class HUDBuildFlag : BaseHUDItem
{
    private BaseArea area = null;

    public void Init(BaseArea area)
    {
        this.area = area;
    }
    public void OnClick()
    {
        if (area != null)
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormBuildRoom>(area.ID, 0);
    }
}
