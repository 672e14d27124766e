/*
 * Moves its GameObject along a BasePath with a DOTween path tween, or straight toward one
 * temporary waypoint in LateUpdate. InitPathMover must run first: it binds the IPathMoverOwner,
 * which supplies Speed and receives path messages, and then builds the tween through ChangePath.
 * The tween's waypoint callback calls OnReachPt, which advances nCurTargetPtIndex. LateUpdate
 * reads that index to choose the waypoint whose rotation the object turns toward. It stops the
 * mover once the index is -1 or past the end.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class PathMover : MonoBehaviour
{
    public BasePath path;
    /// <summary>
    /// -1 means there is no target waypoint, and LateUpdate stops movement when it sees it.
    /// </summary>
    public int nCurTargetPtIndex { get; private set; } = -1;
    private bool bMoveTmp = false;
    private bool bContineWayWhenReachTmp = false;
    protected IPathMoverOwner owner;
    protected WayPointInfo curTargetPtInfo;
    protected Tween tweenPath;
    protected float fOrigSpeed;
    public bool bMoving { get; private set; } = false;

    public float CurProgress
    {
        get
        {
            if (path == null) return 0;

            // With index 2 on a 5-waypoint path, progress is 0.4.
            return nCurTargetPtIndex / (float)path.arrWayptInfo.Length;
        }
    }

    public virtual void InitPathMover(BasePath defaultPath = null)
    {
        owner = GetComponent<IPathMoverOwner>();
        owner.pathMover = this;
        nCurTargetPtIndex = 0;
        ChangePath(defaultPath);
    }

    public void ChangePath(BasePath path)
    {
        nCurTargetPtIndex = 0;

        this.path = path;

        if (tweenPath != null)
        {
            tweenPath.Kill();
            tweenPath = null;
        }
        // Without a path only temporary moves run.
        if (path == null)
            return;

        // A throwaway tween is built only to measure the path length. The real tween's duration is
        // then length divided by owner speed: a length of 30 at speed 6 gives 5 seconds at a
        // constant, linear pace.
        Vector3[] poss = path.arrWayptInfo.Select(a => a.pos).ToArray();
        tweenPath = transform.DOPath(poss, fOrigSpeed, PathType.Linear, PathMode.Full3D);
        tweenPath.ForceInit();
        float lenth = tweenPath.PathLength();
        fOrigSpeed = owner.Speed;
        float fTime = lenth / fOrigSpeed;

        tweenPath.Kill();
        tweenPath = null;
        // The object snaps to the first waypoint so the new tween starts from the path's start.
        transform.position = poss[0];
        tweenPath = transform.DOPath(poss, fTime, PathType.Linear, PathMode.Full3D).SetEase(Ease.Linear);
        // DOTween passes the waypoint index, so OnReachPt receives the matching WayPointInfo.
        tweenPath.OnWaypointChange((a) =>
        {
            OnReachPt(path.arrWayptInfo[a]);
        });

        Move(true);
    }

    /// <summary>
    /// OnEnable resumes only when bMoving is set, so a mover stopped on purpose stays stopped after
    /// being re-enabled.
    /// </summary>
    private void OnDisable()
    {
        if (tweenPath != null)
            tweenPath.Pause();
    }

    private void OnEnable()
    {
        if (bMoving)
        {
            tweenPath.PlayForward();
        }
    }

    public void Move(bool bMove)
    {
        bMoving = bMove;
        if (bMoving)
        {
            // With no path there is no tween, so only bMoving changes and temporary moves still
            // run.
            tweenPath?.PlayForward();
        }
        else
        {
            tweenPath?.Pause();
        }
    }

    public void Restart()
    {
        nCurTargetPtIndex = 0;
        tweenPath?.Restart();
        Move(true);
    }

    public void MoveTmp(WayPointInfo pt, bool bContineWayWhenReachTmp = false)
    {
        bMoveTmp = true;
        curTargetPtInfo = pt;
        this.bContineWayWhenReachTmp = bContineWayWhenReachTmp;
        // Without continuing, the index is set to -1 on arrival, so the mover stops on the next
        // LateUpdate. With continuing, the kept index lets path-following resume.
        if (!bContineWayWhenReachTmp)
            nCurTargetPtIndex = 0;

        Move(true);
    }

    public virtual void LateUpdate()
    {
        if (bMoving == false)
            return;

        if (bMoveTmp)
        {
            transform.position = Vector3.MoveTowards(transform.position, curTargetPtInfo.pos, owner.Speed * curTargetPtInfo.fSpeedRate * Time.deltaTime);
            float fReachDist = 0.1f;
            // Above speed 40 the arrival radius widens from 0.1 to 3 units.
            if (owner.Speed > 40) fReachDist = 3;
            if (Vector3.Distance(transform.position, curTargetPtInfo.pos) < fReachDist)
            {
                OnReachPt(curTargetPtInfo);
            }
        }
        else
        {
            if (nCurTargetPtIndex < 0 || (path != null && nCurTargetPtIndex >= path.arrWayptInfo.Length))
            {
                nCurTargetPtIndex = -1;
                Move(false);
                return;
            }

            curTargetPtInfo = path.arrWayptInfo[nCurTargetPtIndex];
        }

        // The lerp factor is 0.05 times Speed each frame. At speed 20 or more it reaches 1, and
        // the rotation snaps straight to the target.
        transform.rotation = Quaternion.Lerp(transform.rotation, curTargetPtInfo.rot, 0.05f * owner.Speed);
    }

    public virtual void OnReachPt(WayPointInfo ptInfo)
    {
        if (bMoveTmp)
        {
            bMoveTmp = false;
            if (!bContineWayWhenReachTmp)
                nCurTargetPtIndex = -1;

            return;
        }

        // Reaching the last waypoint sends ReachEndOfPath and sets the index to -1, which stops
        // movement on the next LateUpdate.
        if (nCurTargetPtIndex == path.arrWayptInfo.Length - 1)
        {
            owner.OnPathMsg(ePathMsgType.ReachEndOfPath, null);
            nCurTargetPtIndex = -1;
        }
        else
        {
            // The next target comes from ptInfo.nIndex, so each waypoint's nIndex must match its
            // position in arrWayptInfo.
            nCurTargetPtIndex = ptInfo.nIndex + 1;
        }
    }
}
