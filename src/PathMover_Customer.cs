/*
 * Customer path mover whose overrides only forward to PathMover unchanged.
 */
using UnityEngine;

/// <summary>
/// 顾客路径移动工具
/// </summary>
public class PathMover_Customer : PathMover
{
    public override void LateUpdate()
    {
        base.LateUpdate();
    }
    public override void OnReachPt(WayPointInfo ptInfo)
    {
        base.OnReachPt(ptInfo);
    }
}
