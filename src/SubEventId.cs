/// <summary>
/// 二级事件id
/// </summary>
public enum SubEventId
{
    /// <summary>
    /// Each entry pairs a result with whether it came from an automatic or a manual attempt.
    /// </summary>
    system_login_suc_auto,//自动登录成功
    system_login_suc_manual,//手动登录成功
    system_login_fail_auto,//自动登录失败
    system_login_fail_manual,//手动登录失败
    system_getclouddata_suc_auto,//自动获取云端数据成功
    system_getclouddata_fail_auto,//自动获取云端数据失败
    system_getclouddata_suc_manual,//手动获取云端数据成功
    system_getclouddata_fail_manual,//手动获取云端数据失败
    system_time_net,//网络时间
    system_time_local,//本地时间


    task_guide_step//任务引导
}
/// <summary>
/// Placement names for rewarded ads; the entry names are likely sent as ad scene strings, so
/// renaming one changes the reported value.
/// </summary>
public enum SubEventId_AD
{
    turntable,//转盘
    stayWorker,//保留员工
    refreshJob,//职业刷新
    specialevent,//特殊事件
    returnFail,//智能回归失败
    privateFail,//智能找回领取失败
    privateLost,//智能找回失来物品
    getTaskReward,//任务领奖
    getMatch3DReward,//toys

}
