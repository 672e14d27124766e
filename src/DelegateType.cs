using UnityEngine;

/// <summary>
/// 热更重载
/// </summary>
public delegate void OnReLoad();
