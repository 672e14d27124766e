/*
 * The start form waits for TimeHandler.Init, then initializes game data, starts the loading bar
 * and switches to the Enter scene. When the bar finishes, it turns on music, unloads itself from
 * the form cache and reports game entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Threading;

public class FormStart : Form
{
    public SimpleProgress loadingProgress;

    private bool isLoginning;

    protected void Start()
    {
        TimeHandler.Init(() =>
        {
            Login();
        });
    }

    protected void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // After the app resumes, a 5-second timer reruns Login if a login attempt is still
            // pending. AddTo ties the timer to this component so it is disposed with it.
            Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>
            {
                if (this.isLoginning)
                {
                    Login();
                }
            }).AddTo(this);
        }
    }

    private void Login()
    {
        Singleton<FileUtils>.Ins.GetWritePath("gameData.data");
        BeginGame();
    }

    private void SubLogin()
    {
        isLoginning = true;
        // isLoginning stays true until the SDK callback fires, whatever the result. On success
        // cloud data is loaded; on failure a tip is shown.
        SDKMgr.Login(delegate (eSDKResultType res)
        {
            this.isLoginning = false;
            if (res == eSDKResultType.Success)
            {
                SDKMgr.Event(EventId_New.system, SubEventId.system_login_suc_auto, "system_login_suc_auto");
                CloudDataMgr.LoadCloudData();
            }
            else
            {
                SDKMgr.Event(EventId_New.system, SubEventId.system_login_fail_auto, "system_login_fail_auto");
                ToolsMgr.ShowTipsByKey("str_login_fail");
            }
        });
    }
    private void BeginGame()
    {
        Singleton<GameDataMgr>.Ins.Init(() =>
        {
            // InitProgress starts before switchScene is called. The music, cache unload and enter
            // event all wait for the progress callback.
            this.loadingProgress.InitProgress(0.2f, () =>
            {
                UnitySingleton<GameSoundMgr>.Ins.setBgMusic(true);

                UnitySingleton<FormMgr>.Ins.UnloadInCache(this);
                SDKMgr.Event_GameEnter();
            });
            UnitySingleton<GameMgr>.Ins.switchScene(SceneType.Enter, 1);
        });
    }
}
