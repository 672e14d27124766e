/*
 * Path message kinds, the owner contract that exposes a speed and a PathMover and receives path
 * messages, and waypoint kinds.
 */
using UnityEngine;

public enum ePathMsgType
{
    ReachEndOfPath,
    BeginMove,
}
public interface IPathMoverOwner
{
    void OnPathMsg(ePathMsgType msg, object param = null);
    float Speed { get; }
    PathMover pathMover { get; set; }
}

public enum eWayPointType
{
    BezierPoint,
    Normal,
}
