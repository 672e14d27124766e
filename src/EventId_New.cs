/// <summary>
/// 一级事件id，无法统计
/// </summary>
public enum EventId_New
{
    /// <summary>
    /// Values are ordered by position, so adding an entry anywhere other than the end shifts the
    /// numeric values of those after it.
    /// </summary>
    battlepass,//战斗充值
    task,//任务
    pur_send,//购买开始（停止做购买跳转等操作）
    pur_return,//购买回调（做相应购买披露）
    ad_click,//广告点击（设置禁用一段时间）
    ad_view,//停止广告后（检测再次请求）
    upgrade,//升级（版本升级接口）
    start_play,//开始游戏
    end_play,//结束游戏
    first_recharge,//首次充值成功
    system,//系统
    cost//消耗统计
}
