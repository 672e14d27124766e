using System;
using System.Collections.Generic;

/// <summary>
/// The saved root of the player's progress, written as JSON by GameDataMgr.SaveGameData.
/// </summary>
[Serializable]
public class PlayerData
{
    public int nVersion = DataVersion.VERSION_CURRENT;
    public DateTime dtSaveTime;
    public int nSceneID = 1;
    public Dictionary<int, BathData> dicBathData = new Dictionary<int, BathData>();
    public double dbDiamond;
    public bool bGameBGMOpen = true;
    public bool bGameSoundOpen = true;
    public bool bRemoveAd;
}
