using System;
using UnityEngine;
/// <summary>
/// 活动配置数据实体
/// </summary>
public struct ActivityModle
{
    /// <summary>
    /// 活动ID
    /// </summary>
    public string strID;
    /// <summary>
    /// 活动信息
    /// </summary>
    public string strInfo;
    /// <summary>
    /// 携带数据（不同的活动之间的携带数据可以不同）
    /// 显示道具图标（未购买前）
    /// </summary>
    public string strExtraData;
    /// <summary>
    /// 奖励 下面二维数组进行解释： item1（道具1）[n1(道具1的数量),n2(道具1的类型ID，（0金币，1钻石，2道具）),n3(出现的百分比)]，item2（道具2）[n1(道具2的数量),n2(道具2的类型ID，（0金币，1钻石，2道具）),n3(出现的百分比)] item3.。。。
    /// </summary>
    public double[][] rewards;
    /// <summary>
    /// 开始时间
    /// </summary>
    public System.DateTime dtStart;
    /// <summary>
    /// 结束时间
    /// </summary>
    public System.DateTime dtEnd;
    /// <summary>
    /// 价格
    /// </summary>
    public float fPrice;
    /// <summary>
    /// 原价
    /// </summary>
    public float fOriginalPrice;
    /// <summary>
    /// 商品id
    /// </summary>
    public string strGoodsID;

}
