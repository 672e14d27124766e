/*
 * Builds a flat list of path point data from this object's WayPoint children and inserts quadratic
 * Bezier samples between each pair of neighbouring children. The result is exposed as arrWayptInfo
 * once Awake has run. Every child must carry a WayPoint component, and child order is path order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

public class BasePath : MonoBehaviour
{
    public WayPointInfo[] arrWayptInfo;
    public Color wayColor = Color.yellow;
    private const string gizmospath = "Assets/Editor/WayPtGizmo.fbx";
    /// <summary>
    /// Working list in path order. Init clears and refills it, then copies it into arrWayptInfo.
    /// </summary>
    private List<WayPointInfo> listWayptInfo = new List<WayPointInfo>();

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// 初始化路径信息
    /// </summary>
    private void Init()
    {
        listWayptInfo.Clear();
        List<WayPointInfo> temp = new List<WayPointInfo>();
        // Position the next entry will take in listWayptInfo, counting both child points and
        // inserted curve points.
        int curIndex = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            WayPoint curPoint = transform.GetChild(i).GetComponent<WayPoint>();

            // Renames each child's GameObject to its child order, so once curve points are
            // inserted the names no longer match the indices.
            curPoint.name = i.ToString();
            curPoint.Index = curIndex;
            curPoint.Init();

            curIndex++;
            listWayptInfo.Add(curPoint.Info);
            //===========================================
            //如果不是第一个点,并且曲线点数量大于0,插入曲率上的点到路径点列表里.
            //===========================================
            if (i > 0)
            {
                WayPoint lastPoint = transform.GetChild(i - 1).GetComponent<WayPoint>();
                lastPoint.Init();
                Vector3 lastPos = lastPoint.transform.position;
                Vector3 nowPos = curPoint.transform.position;

                // curveResolution splits the segment into that many steps, and count - 1 points
                // lie strictly between the two children, so a value of 0 or 1 adds none.
                int count = curPoint.curveResolution;

                float curveHeight = curPoint.curveHeight;
                Vector3 curveDirection = curPoint.curveDirection;

                // Bezier control point: the segment midpoint pushed along curveDirection by
                // curveHeight. For example, ends (0,0,0) and (4,0,0) with direction up and height
                // 2 give (2,2,0).
                Vector3 center = (lastPos + nowPos) * 0.5f + curveDirection * curveHeight;
                temp.Clear();

                // Restarts numbering right after the previous child, because the current child was
                // numbered before its curve points were known.
                curIndex = lastPoint.Index + 1;
                for (int j = 0; j < count - 1; j++)
                {
                    // A count of 4 gives t = 0.25, 0.5 and 0.75.
                    float t = (j + 1f) / count;
                    WayPointInfo newPoint = new WayPointInfo();
                    newPoint.wayPointType = eWayPointType.BezierPoint;
                    // A near-zero-length rotation can't be interpolated meaningfully, so identity
                    // is used when either end has one.
                    if (Quaternion.Dot(curPoint.Info.rot, curPoint.Info.rot) < Quaternion.kEpsilon || 
                        Quaternion.Dot(lastPoint.Info.rot, lastPoint.Info.rot) < Quaternion.kEpsilon)  
                    {
                        newPoint.rot = Quaternion.identity;
                    }
                    else
                    {
                        newPoint.rot = Quaternion.Lerp(lastPoint.Info.rot, curPoint.Info.rot, t);
                    }
                    
                    newPoint.fSpeedRate = curPoint.Info.fSpeedRate;
                    newPoint.nIndex = curIndex;
                    curIndex++;
                    newPoint.pos = GetBezierPoint(t, lastPos, center, nowPos);
                    temp.Add(newPoint);
                }

                //当前点的索引要重设.
                curPoint.Index = curIndex;
                // The current child's entry was appended last, so inserting after the previous
                // child leaves it last again. For example, previous at 2 and count 4 put the curve
                // points at 3..5 and the child at 6, which equals curIndex.
                listWayptInfo.InsertRange(listWayptInfo.IndexOf(lastPoint.Info) + 1, temp);
                // Writes the current child's Info into its slot again, read after its Index was
                // reset.
                listWayptInfo[curIndex] = curPoint.Info;
                curIndex++;
            }
        }
        arrWayptInfo = listWayptInfo.ToArray();
    }

    /// <summary>
    /// t为比例0~1
    /// </summary>
    public static Vector3 GetBezierPoint(float t, Vector3 start, Vector3 center, Vector3 end)
    {
        // Quadratic Bezier: t = 0 gives start and t = 1 gives end. At t = 0.5 it gives 0.25 start
        // + 0.5 center + 0.25 end, halfway between the segment midpoint and the control point, so
        // the example above peaks at (2,1,0).
        return (1 - t) * (1 - t) * start + 2 * t * (1 - t) * center + t * t * end;
    }
}
