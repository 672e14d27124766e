using System;
using UnityEngine;

/// <summary>
/// Radar chart: one corner point per axis, the axes spread evenly clockwise from the top; a value
/// of 1 puts the corner fRadius from the centre.
/// </summary>
public class RadarUI : MonoBehaviour
{
    public Transform[] arrPoints;
    public float fRadius = 100;

    public void SetProgress(int index, float value)
    {
        double dbAngle = Math.PI * 2 * index / arrPoints.Length;
        arrPoints[index].localPosition = new Vector3((float)Math.Sin(dbAngle), (float)Math.Cos(dbAngle), 0) * fRadius * value;
    }
}
