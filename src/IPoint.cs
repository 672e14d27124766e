/*
 * Interfaces for objects that expose a position, and optionally a rotation as well.
 */
using UnityEngine;

public interface IPoint
{
    Vector3 pos { get; }
}
public interface IRotationPoint : IPoint
{
    Quaternion rot { get; }
}
