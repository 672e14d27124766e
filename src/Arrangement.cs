using UnityEngine;

/// <summary>
/// 用于排列
/// </summary>
public enum Arrangement
{
    /// <summary>
    /// Horizontal lays items out left to right; Vertical lays them out top to bottom.
    /// </summary>
    Horizontal, Vertical
}
