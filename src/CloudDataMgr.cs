/*
 * Fetches a saved game string from the SDK and reconciles it with local data. LoadCloudData runs
 * the async fetch and only records the string and a success flag. A later CheckCloudData call
 * parses it, then either saves locally, uploads local data, or offers a dialog whose second choice
 * writes the cloud copy to a file and restarts. The static flags make the check run at most once
 * after a successful load.
 */
using UnityEngine;

public class CloudDataMgr
{
    /// <summary>
    /// Raw cloud payload, held between the load callback and the check, then cleared once handled.
    /// </summary>
    private static string strCloudData = "";
    public static bool bCheckComplete = false;
    /// <summary>
    /// Set only by a successful load; until then CheckCloudData does nothing.
    /// </summary>
    private static bool bLoadSuc = false;

    public static void LoadCloudData()
    {
        // Without a logged-in SDK session no request is made, so bLoadSuc stays false.
        if (!SDKMgr.bLogin)
            return;
        SDKMgr.LoadGameData((eSDKResultType res, string strData) =>
        {
            if (res == eSDKResultType.Success)
            {
                SDKMgr.Event(EventId_New.system, SubEventId.system_getclouddata_suc_auto, "system_getclouddata_suc_auto");
                strCloudData = strData;
                bLoadSuc = true;
            } else
            {
                SDKMgr.Event(EventId_New.system, SubEventId.system_getclouddata_fail_auto, "system_getclouddata_fail_auto");
                ToolsMgr.ShowTipsByKey("str_sync_loadfail");
            }
        });
    }

    public static void CheckCloudData()
    {
        if (bCheckComplete || !bLoadSuc)
            return;
        // A null result from parsing counts as no usable cloud data, so the local state is saved
        // and the check is finished.
        PlayerData data = Singleton<GameDataMgr>.Ins.GetPlayerDataFromJson(strCloudData);
        if (data == null)
        {
            strCloudData = "";
            bCheckComplete = true;
            Singleton<GameDataMgr>.Ins.SaveGameData();
            return;
        }
        // If the parsed data passes IsNewerVersionData, the player picks between the two copies
        // instead of local data being uploaded silently.
        if (Singleton<GameDataMgr>.Ins.IsNewerVersionData(data))
        {
            ToolsMgr.ShowDialog(Localization.Get("str_sync_cloudnewer2"), Localization.Get("str_sync_uselocaldata"), Localization.Get("str_sync_useclouddata"), () =>
            {
                // Clearing the string and flagging completion first means a repeated check will
                // not show the dialog again.
                strCloudData = "";
                bCheckComplete = true;
                                Singleton<GameDataMgr>.Ins.SavePlayerDataToCloud(a => {
                                    if(a == eSDKResultType.Success)
                                    {
                                        ToolsMgr.ShowTipsByKey("str_sync_upload_Suc");
                                    }else
                                    {
                                        ToolsMgr.ShowTipsByKey("str_sync_upload_Fail");
                                    }

                                    return;
                                });
            }, () =>
            {
                // This choice does not set bCheckComplete; it writes the cloud copy to its own
                // file and restarts the game.
                UnitySingleton<FileMgr>.Ins.WriteFile<PlayerData>(data, "gameData_cloud.data");
                SDKMgr.RestartGame();
            });
        } else
        {
            strCloudData = "";
            bCheckComplete = true;
                            Singleton<GameDataMgr>.Ins.SavePlayerDataToCloud(a => {
                                    if(a == eSDKResultType.Success)
                                    {
                                        ToolsMgr.ShowTipsByKey("str_sync_upload_Suc");
                                    }else
                                    {
                                        ToolsMgr.ShowTipsByKey("str_sync_upload_Fail");
                                    }

                                    return;
                                });
        }
    }
}
