/*
 * Marks a scene point for movers. Init, run on Awake, copies the transform's position and rotation
 * into a serialized WayPointInfo, which the properties expose. Curve settings sit beside it, and
 * Init overrides some of them.
 */
using System;
using UnityEngine;

public class WayPoint : MonoBehaviour
{
    [Header("是否是曲线")]public bool bUseCurve = true;
    [HideInInspector] public int curveResolution = 6;
    [Header("曲线弯曲度")] public float curveHeight = 1f;           //抛物线弯曲高度
    [Header("是否使用自定义曲线方向")] public bool bUseCustomCurveDirection = true;
    [Header("自定义曲线方向")]public Vector3 curveDirection;
    [SerializeField] private WayPointInfo info;

    const string gizmospath = "Assets/Editor/CarGizmo.obj";

    public WayPointInfo Info { get { return info; } }
    public Vector3 CarPosition { get { return info.pos; } }
    public Quaternion CarRotation { get { return info.rot; } }
    public float SpeedRate { get { return info.fSpeedRate; } }
    public int Index { get { return info.nIndex; } set { info.nIndex = value; } }

    private void Awake()
    {
        Init();
    }
    public void Init()
    {
        info.pos = transform.position;
        info.rot = transform.rotation;

        // Init overwrites any inspector value of curveResolution: 6 when curved and 0 otherwise.
        if (bUseCurve)
            curveResolution = 6;
        else
            curveResolution = 0;

        // Without a custom direction, curveDirection takes the transform's right axis as it is at
        // Init time.
        if(!bUseCustomCurveDirection)
        {
            curveDirection = transform.right;
        }
    }
}

/// <summary>
/// WayPointInfo is a struct, so Info hands out a copy, while the Index setter writes to the stored
/// field.
/// </summary>
[System.Serializable]
public struct WayPointInfo : IRotationPoint, IPoint
{
    public Vector3 pos { get; set; }
    public Quaternion rot { get; set; }
    public eWayPointType wayPointType;
    [Header("速度倍率")]public float fSpeedRate;
    public int nIndex { get; set; }
}
