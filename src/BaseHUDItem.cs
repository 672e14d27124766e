/*
 * Base of head-up items, with a sort layer and the flags HUDCanvas reads to follow its owner or
 * hide with it.
 */
using UnityEngine;

public class BaseHUDItem : MonoBehaviour
{
    public int nSortLayer;// 排序层  UI->HUD->Guide
    public void FolllowOwner(Transform transOwner)
    {
        // Maps a point 2.7 units above the owner into UI space through the main camera.
        this.transform.position = ToolsMgr.GetUIPosFromWorldPos(UnitySingleton<GameMgr>.Ins.mainCamera, transOwner.position + new Vector3(0, 2.7f, 0));
        ToolsMgr.SetZToZero(this.transform);
    }

    /// <summary>
    /// 总是跟随宿主
    /// </summary>
    public bool bFollowOwnerAlways = true;
    /// <summary>
    /// 宿主隐藏,自己跟随隐藏
    /// </summary>
    public bool bHideWithOwner = true;
}
