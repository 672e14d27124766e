using System;
using System.Collections.Generic;

/// <summary>
/// 玩家存档: the saved root of the player's progress, written as JSON by GameDataMgr.SaveGameData.
/// Gold, exp, stars, areas, workers, tasks and statistics live per bath in BathData.
/// </summary>
[Serializable]
public class PlayerData
{
    public int nVersion = DataVersion.VERSION_CURRENT;
    public DateTime dtSaveTime;
    public int nSceneID;    //当前浴场
    public Dictionary<int, BathData> dicBathData = new Dictionary<int, BathData>();
    public double dbDiamond;

    //设置
    public bool bGameBGMOpen = true;
    public bool bGameSoundOpen = true;
    public bool bRemoveAd;

    //签到: days taken in the current round of the sign-in table, and the day of the last one
    public int nSigninDays;
    public DateTime dtSignin;

    //转盘: free spins left on dtTurnTable's day; the first spin of the day needs no ad
    public int nTurnTableRemainTimes;
    public DateTime dtTurnTable;
    public bool bFirstTurnTableBuyed;

    //招聘刷新
    public int nJobRefreshNum;
    public DateTime dtJobRefreshTime;

    //引导
    public List<int> listGuideShowed = new List<int>();
}
