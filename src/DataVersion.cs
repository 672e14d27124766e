using Newtonsoft.Json;
using System;

/// <summary>
/// 数据版本
/// </summary>
[Serializable]
public class DataVersion
{
    /// <summary>
    /// 游戏版本
    /// </summary>
    public const int VERSION_CURRENT = 100;

}
