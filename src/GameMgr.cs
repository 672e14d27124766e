/*
 * Central scene-level controller: it switches between the logo, bath and match scenes, loads the
 * bath prefab into CurBath, and points the camera and a HUD cursor at whatever a chosen task asks
 * the player to do. Entering the game loads the scene additively, then LoadBath runs from the load
 * callback, so CurBath exists only after that callback; room switching, task guidance and device
 * lookups all read CurBath and the GameDataMgr/ConfigDataMgr singletons. hudHUDCursor is shared by
 * the task helpers, each recycling the previous cursor before placing a new one. Lost-item helpers
 * build localized, colour-tagged descriptions.
 */
using System;
using System.Collections.Generic;
using Tool.Database;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UnityEngine.UI;


public class GameMgr : UnitySingleton<GameMgr>
{
    /// <summary>
    /// Static shortcut so callers can read the settings without going through Ins.
    /// </summary>
    public static GameSetting GameSetting
    {
        get
        {
            return Ins.gameSetting;
        }
    }

    public GameSetting gameSetting = null;
    public Camera mainCamera = null;
    public Camera uiCamera = null;
    public GameMainCamera gameMainCamera = null;
    public Canvas uiCanvas = null;
    public Transform transBathRoot = null;
    /// <summary>
    /// Set by LoadBath; every room, device and area lookup here dereferences it, so those methods
    /// need a bath loaded first.
    /// </summary>
    public Bath CurBath { get; private set; }

    [HideInInspector]
    public MatchSceneBehaviour mGameMatchScene = null;

    /// <summary>
    /// Last SceneType requested through switchScene; Count means no switch has been requested yet.
    /// </summary>
    private SceneType mType = SceneType.Count;

    public eFormReturn returnForm;

    /// <summary>
    /// Once true, DeviceLvlup and BuildRoom check the player's gold before guiding; GoDoTasks sets
    /// it after its handler runs, so the first task guidance skips those checks.
    /// </summary>
    public bool bDoTasking;

    /// <summary>
    /// Starts at the current time on Awake.
    /// </summary>
    public DateTime dtLostAndFoundCD;

    /// <summary>
    /// The single task-guidance cursor; each helper recycles it before creating a new one so at
    /// most one is shown.
    /// </summary>
    private BaseHUDItem hudHUDCursor;

    protected override void Awake()
    {
        dtLostAndFoundCD = TimeHandler.Now;
    }

    //切到后台或退出时存档
    void OnApplicationPause(bool pause)
    {
        // Saves only when the app goes to the background, not when it resumes.
        if (pause)
            Singleton<GameDataMgr>.Ins.SaveGameData();
    }

    void OnApplicationQuit()
    {
        Singleton<GameDataMgr>.Ins.SaveGameData();
    }
    /// <summary>
    /// param is the build index of the scene to load for Enter and Game; Logo and BathScene ignore
    /// it.
    /// </summary>
    public void switchScene(SceneType type, int param = 0)
    {
        mType = type;
        switch (mType)
        {
            case SceneType.Logo:
                SceneManager.LoadScene(0);
                break;
            case SceneType.Enter:
                int sceneIndex = param;
                LoadGameScene(sceneIndex, obj =>
                {
                    // GetSceneAt takes a position in the list of loaded scenes, and the same param
                    // value is used here as the build index passed to LoadGameScene.
                    SceneManager.SetActiveScene(SceneManager.GetSceneAt(sceneIndex));
                    HUDCanvas.Show(true);
                    SDKMgr.Event_GameEnter();
                    // The bath must be loaded before FormMain and the pop-ups, since they can read
                    // CurBath.
                    LoadBath(Singleton<GameDataMgr>.Ins.SceneID);
                    UnitySingleton<FormMgr>.Ins.pushForm<FormMain>();
                    if (!Singleton<GameDataMgr>.Ins.IsSigninRewardGetted(Singleton<GameDataMgr>.Ins.SigninDay))
                        UnitySingleton<FormMgr>.Ins.pushPopForm<FormSignIn>();
                    // Shows the first guide entry, in config order, that has not been shown yet;
                    // nothing is pushed once every guide is shown.
                    var guideCfg = ConfigDataMgr.Ins.getAllGuideConfigData().Find(a => !Singleton<GameDataMgr>.Ins.IsGuideShowed(a.ID));
                    if (guideCfg != null)
                        UnitySingleton<FormMgr>.Ins.pushPopForm<FormGuide>(guideCfg.ID);
                });
                break;
            case SceneType.Game:
                HUDCanvas.Show(false);
                LoadGameScene(param, _ =>
                {
                    Singleton<GameDataMgr>.Ins.EnterGameInit();
                    // The match scene is looked up by build index 2 and its MatchSceneBehaviour is
                    // taken from the second root object, so that scene must keep this layout.
                    Scene gameScene = SceneManager.GetSceneByBuildIndex(2);
                    GameObject[] arRootObject = gameScene.GetRootGameObjects();
                    mGameMatchScene = arRootObject[1].GetComponent<MatchSceneBehaviour>();
                    UnitySingleton<FormMgr>.Ins.pushForm<FormGame>();
                });
                break;
            case SceneType.BathScene:
                HUDCanvas.Show(true);
                // Returning to the bath unloads the additively loaded match scene at build index 2
                // instead of reloading the bath.
                SceneManager.UnloadSceneAsync(2);
                UnitySingleton<FormMgr>.Ins.pushForm<FormMain>();
                break;
        }
    }

    /// <summary>
    /// Loads the scene additively, so the current scene stays, and calls OnLoadingComplete with
    /// loadAsset, which stays null, once loading finishes.
    /// </summary>
    public void LoadGameScene(int sceneIndex, System.Action<object> OnLoadingComplete)
    {
        AsyncOperation mainSceneLoading = SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Additive);

        AsyncOperation[] arrLoadingOps = new AsyncOperation[1] {
            mainSceneLoading
        };

        object loadAsset = null;

        // 加载就绪则回调unitask
        if (arrLoadingOps != null)
        {
            IObservable<AsyncOperation> observables = null;
            foreach (var loading in arrLoadingOps)
            {
                // With the single operation in the array, observables ends up as that operation's
                // own observable and the subscription below follows it.
                var observable = loading.AsAsyncOperationObservable();

                if (observables == null)
                {
                    observables = observable;
                }

                Observable.Merge(observables, observable);
            }
            // The callback runs on the main thread at end of frame after the load completes, and
            // AddTo(this) ends the subscription if this component is destroyed.
            observables
                 .ObserveOnMainThread(MainThreadDispatchType.EndOfFrame)
                 .Subscribe(_ =>
                 {
                     // References are cleared after the call so a later emission cannot invoke the
                     // callback again.
                     OnLoadingComplete?.Invoke(loadAsset);
                     arrLoadingOps = null;
                     OnLoadingComplete = null;
                 }).AddTo(this);
        }
        // 否则延迟0.3s后回调unitask
        else
        {
            Observable.Timer(TimeSpan.FromSeconds(0.3f))
                .Subscribe(_ =>
                {
                    OnLoadingComplete?.Invoke(loadAsset);
                    arrLoadingOps = null;
                    OnLoadingComplete = null;
                }).AddTo(this);
        }
    }

    /// <summary>
    /// 换房间
    /// </summary>
    public int SwitchRoom(bool bNext, int nRoomID, int nAreaID)
    {
        // Walks the room sort order one step at a time in the chosen direction and returns the ID
        // of the first owned room whose devices are not broken, or 0 if the walk reaches the first
        // or last sort without finding one.
        int nextSort = Singleton<ConfigDataMgr>.Ins.getRoomConfigData(nRoomID).sort;
        RoomConfigData roomCfg = null;
        bool bOwn = false;
        while (!bOwn)
        {
            // Example: current sort 3 with bNext true tries 4, then 5 and so on; the first and
            // last entries of the room config list are taken as the lowest and highest sort.
            nextSort += bNext ? 1 : -1;
            (bOwn, roomCfg) = OwnRoom(nextSort);
            //没有这个房间
            if (!bOwn && (nextSort <= Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().FirstOrDefault().sort ||
                nextSort >= Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().LastOrDefault().sort))
            {
                roomCfg = null;
                break;
            }
            //房间有设备的损坏
            if (CurBath.IsRoomDeviceBroken(roomCfg.areaID, roomCfg.ID))
            {
                // A broken room is treated as not owned so the loop keeps walking, but the walk
                // ends when this room sits on the first or last sort.
                bOwn = false;
                roomCfg = null;

                if (!bOwn && (nextSort == Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().FirstOrDefault().sort ||
                 nextSort == Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().LastOrDefault().sort))
                {
                    break;
                }
            }
        }
        // Both stopping paths null roomCfg, which is why this returns 0.
        if (roomCfg == null)
        {
            return 0;
        }
        return roomCfg.ID;
    }

    /// <summary>
    /// 是否拥有房间
    /// </summary>
    public (bool, RoomConfigData) OwnRoom(int sort)
    {
        bool bHave = false;
        // Takes the first config with this sort; a sort with no config makes ElementAt(0) throw,
        // so callers must stay within the configured sort range.
        var roomCfg = Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().Where(a => a.sort == sort).ElementAt(0);
        // Ownership is true only when the area has data, its room dictionary has the room's key,
        // and GetRoomData also returns a value.
        if (Singleton<GameDataMgr>.Ins.GetCurAreaData(roomCfg.areaID) != null)
        {
            foreach (var v in Singleton<GameDataMgr>.Ins.GetCurAreaData(roomCfg.areaID).dicRoomData)
            {
                if (v.Key == roomCfg.ID)
                {
                    bHave = Singleton<GameDataMgr>.Ins.GetRoomData(roomCfg.areaID, v.Key) != null;
                }
            }
        }
        return (bHave, roomCfg);
    }

    /// <summary>
    /// Returns (left, right): whether a usable room lies at a lower or higher sort than roomID.
    /// </summary>
    public (bool, bool) ShowSwitchBtn(int roomID)
    {
        bool bShowLeft = false;
        bool bShowRight = false;
        // As in SwitchRoom, the first and last room configs give the sort bounds.
        int minSort = Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().FirstOrDefault().sort;
        int maxSort = Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().LastOrDefault().sort;
        int nextSort = Singleton<ConfigDataMgr>.Ins.getRoomConfigData(roomID).sort;
        // At either end only the inward button is offered, without checking whether that neighbour
        // is usable.
        if (nextSort == minSort)
        {
            return (false, true);
        }
        if (nextSort == maxSort)
        {
            return (true, false);
        }
        // The bound test happens before the decrement, so the scan can reach minSort; with minSort
        // 1 and a start of 3 it checks 2 and then 1 and stops.
        while (!bShowLeft && nextSort < maxSort && nextSort > minSort)
        {
            nextSort--;
            var roomCfg = Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().Where(a => a.sort == nextSort).ElementAt(0);

            if (roomCfg != null && Singleton<GameDataMgr>.Ins.CurBathData.dicAreaData.ContainsKey(roomCfg.areaID) &&
                Singleton<GameDataMgr>.Ins.GetCurAreaData(roomCfg.areaID).dicRoomData.ContainsKey(roomCfg.ID))
            {
                // Rooms in areas 5 and 6 count as reachable even if broken; rooms in other areas
                // must not be broken.
                if (roomCfg.areaID == 5 || roomCfg.areaID == 6)
                {
                    bShowLeft = true;
                }
                else
                {
                    bShowLeft = !CurBath.IsRoomDeviceBroken(roomCfg.areaID, roomCfg.ID);
                }
            }
        }

        // Restarts from the original sort for the upward scan, which mirrors the downward one.
        nextSort = Singleton<ConfigDataMgr>.Ins.getRoomConfigData(roomID).sort;
        while (!bShowRight && nextSort < maxSort && nextSort > minSort)
        {
            nextSort++;
            var roomCfg = Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().Where(a => a.sort == nextSort).ElementAt(0);
            if (roomCfg != null && Singleton<GameDataMgr>.Ins.CurBathData.dicAreaData.ContainsKey(roomCfg.areaID) &&
                Singleton<GameDataMgr>.Ins.GetCurAreaData(roomCfg.areaID).dicRoomData.ContainsKey(roomCfg.ID))
            {
                if (roomCfg.areaID == 5 || roomCfg.areaID == 6)
                {
                    bShowRight = true;
                }
                else
                {
                    bShowRight = !CurBath.IsRoomDeviceBroken(roomCfg.areaID, roomCfg.ID);
                }
            }
        }
        return (bShowLeft, bShowRight);
    }
    public void LoadBath(int nBathID)
    {
        var bathCfg = Singleton<ConfigDataMgr>.Ins.getBathConfigData(nBathID);
        // Instantiates the bath prefab named in the config under transBathRoot; the prefab needs a
        // Bath component for the next line.
        var bathObj = UnitySingleton<ResMgr>.Ins.GetResourceInstantiate(bathCfg.prefabName, transBathRoot, ResouceType.Bath);
        CurBath = bathObj.GetComponent<Bath>();
        CurBath.Init(bathCfg);
    }

    #region 失物处理
    public string PropertyDesc(LostData lostData)
    {
        // The trait text for nInfoID is the format string; it receives area name, lost type,
        // colour trait, trait, and an other-area sentence as {0} to {4}. A colour, trait or
        // other-area ID of 0 or less yields an empty colour tag.
        return string.Format(Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(lostData.nInfoID).strTrait),
            WordsColor(Localization.Get("str_area_" + lostData.nAreaID)),
            WordsColor(Localization.Get("str_lostType_" + (int)lostData.type)),
            WordsColor(lostData.nColor > 0 ? Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(lostData.nColor).strTrait) : ""),
            WordsColor(lostData.nTrait > 0 ? Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(lostData.nTrait).strTrait) : ""),
            WordsColor(lostData.nOtherAreaID > 0 ? string.Format(Localization.Get("str_otherStay"), Localization.Get("str_area_" + lostData.nOtherAreaID)) : "")
            );
    }

    /// <summary>
    /// Wraps text in a Unity rich-text tag so lost-item details render green.
    /// </summary>
    private string WordsColor(string s)
    {
        return string.Format("<color=#0DB21E>{0}</color>", s);
    }
    /// <summary>
    /// Chooses the found or lost template by bOwner and fills four slots: area, type, colour trait
    /// and trait, the last two empty when their ID is 0 or less.
    /// </summary>
    public string PlayerDesc(int areaID, int type, int nColorID, int nTraitiD, bool bOwner = false)
    {
        return string.Format(Localization.Get(bOwner ? "str_ownerFound" : "str_ownerLost"),
            PlayerWordsColor(Localization.Get("str_area_" + areaID)),
            PlayerWordsColor(Localization.Get("str_lostType_" + type)),
            PlayerWordsColor(nColorID > 0 ? Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(nColorID).strTrait) : ""),
            PlayerWordsColor(nTraitiD > 0 ? Localization.Get(Singleton<ConfigDataMgr>.Ins.getLostAndFoundTraitConfigData(nTraitiD).strTrait) : "")
            );
    }

    /// <summary>
    /// Orange rich-text tag, used for player descriptions to tell them apart from the green item
    /// details.
    /// </summary>
    private string PlayerWordsColor(string s)
    {
        return string.Format("<color=#FF7624>{0}</color>", s);
    }
    #endregion

    #region 任务
    public void GoDoTasks(int nTaskID)
    {
        TaskConfigData taskConfigData = Singleton<ConfigDataMgr>.Ins.getTaskConfigData(nTaskID);
        // Every level-up task type, including queue and car recycling, goes to DeviceLvlup; both
        // build-room types go to BuildRoom; task types not listed here do nothing.
        switch ((eTaskType)taskConfigData.taskType)
        {
            #region 解锁区域
            case eTaskType.UnlockArea:
                UnlockArea(taskConfigData);
                break;
            #endregion

            #region 搭建房间
            case eTaskType.BuildRoom_Foot:
                BuildRoom(taskConfigData);
                break;
            #endregion

            #region 所有设备的升级任务
            case eTaskType.Lvlup_Waiter:
            case eTaskType.Lvlup_FootChair:
            case eTaskType.Lvlup_Cabinet:
            case eTaskType.Lvlup_Bucket:
            case eTaskType.Lvlup_FootPlant:
            case eTaskType.Lvlup_FootTV:
            case eTaskType.Lvlup_Massager:
            case eTaskType.Lvlup_Bed:
            case eTaskType.Lvlup_Sofa:
            case eTaskType.Lvlup_Lamp:
            case eTaskType.Lvlup_SPAPlant:
            case eTaskType.Lvlup_SPATV:
            case eTaskType.Lvlup_GameEquip:
            case eTaskType.Lvlup_Purifier://净化机
            case eTaskType.Lvlup_Tip://小费机
            case eTaskType.Lvlup_AirConditioner:
            case eTaskType.Lvlup_Desk:
            case eTaskType.Lvlup_Chef:
            case eTaskType.Lvlup_DiningAC:
            case eTaskType.Lvlup_Platform:
            case eTaskType.Lvlup_FrontDesk:
            case eTaskType.Lvlup_HallSofa:
            case eTaskType.Lvlup_HallPlant:
                DeviceLvlup(taskConfigData);
                break;
            #endregion

            #region 排队
            case eTaskType.Lvlup_Queue:
                DeviceLvlup(taskConfigData);
                break;
            #endregion

            #region 车辆回收
            case eTaskType.Lvlup_Repair:
            case eTaskType.Lvlup_Clean:
                DeviceLvlup(taskConfigData);
                break;
            case eTaskType.Lvlup_RepairCar:
                DeviceLvlup(taskConfigData);
                break;
            #endregion

            #region 搭建房间
            case eTaskType.BuildRoom_SPA:
                BuildRoom(taskConfigData);
                break;
            #endregion
        }
        // The task form is closed even when the handler found nothing to point at.
        UnitySingleton<FormMgr>.Ins.PopForm(typeof(FormTask));
        bDoTasking = true;
    }
    private void DeviceLvlup(TaskConfigData taskConfig)
    {
        int areaID = 0;
        int roomID = 0;
        int nDeviceID = 0;

        // Takes the first device config tagged with this task type; a task type with no such
        // device makes ElementAt(0) throw.
        var deviceCfg = Singleton<ConfigDataMgr>.Ins.getAllDeviceConfigData().Where(a => a.taskType == taskConfig.taskType).ToList().ElementAt(0);
        int nTaskDeviceID = deviceCfg.deviceID;
        // Candidates are every room config whose device list contains that device, in config
        // order.
        var targetRooms = Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().Where(a =>
        a.ownDeviceIDs.ToList().Contains(nTaskDeviceID)
        ).ToList();

        foreach (var room in targetRooms)
        {
            areaID = room.areaID;
            roomID = room.ID;
            // Broken rooms are skipped; of the rest, the first owned room holding the device below
            // the task's target level is chosen.
            if (CurBath.IsRoomDeviceBroken(areaID, roomID)) continue;
            if (Singleton<GameDataMgr>.Ins.GetRoomData(areaID, roomID) != null)
            {
                foreach (var v in room.ownDeviceIDs)
                {
                    if (nTaskDeviceID == v && Singleton<GameDataMgr>.Ins.GetDeviceData(areaID, roomID, v).nLvl < taskConfig.target)
                    {
                        nDeviceID = v;
                        break;
                    }
                }
            }
            // nDeviceID stays 0 until a match is found, and 0 afterwards means no room qualified,
            // so nothing is focused.
            if (nDeviceID > 0)
            {
                break;
            }
        }
        if (nDeviceID == 0)
        {
            return;
        }
        if (bDoTasking)
        {
            // The price shown is the current level's upgrade cost if the device has a level,
            // otherwise the next level's; if gold is short, the device form opens instead of the
            // cursor.
            if ((Singleton<GameDataMgr>.Ins.GetDeviceData(areaID, roomID, nDeviceID).nLvl > 0 ? Singleton<GameDataMgr>.Ins.GetDeviceCurLvlConfig(areaID, roomID, nDeviceID).lvlupCosts
                : Singleton<GameDataMgr>.Ins.GetDeviceNextLvlConfig(areaID, roomID, nDeviceID).lvlupCosts) > Singleton<GameDataMgr>.Ins.Gold)
            {
                UnitySingleton<FormMgr>.Ins.PopForm(typeof(FormDevice));
                return;
            }
        }

        // The camera moves to the device before the broken check below, so even the tip case shows
        // the device.
        var device = CurBath.GetDeviceByID(areaID, roomID, nDeviceID);
        gameMainCamera.Focus(device.transform.position);
        if (CurBath.IsRoomDeviceBroken(areaID, roomID))
        {
            ToolsMgr.ShowTipsByKey("str_DeviceBrokenTip");
            return;
        }
        // Replaces any earlier guidance cursor with one on this device.
        if (hudHUDCursor) HUDCanvas.Recycle(hudHUDCursor);
        hudHUDCursor = HUDCanvas.SetHUDCursor(eCursorType.LvlupDevice, areaID, roomID, nDeviceID, device.transform);
    }

    /// <summary>
    /// 收入和顾客
    /// </summary>
    private void IncomeAndCustomer(TaskConfigData taskConfig)
    {

    }

    private void UnlockArea(TaskConfigData taskConfig)
    {
        // Only guides when the target area is not unlocked yet; target 1 to 4 map to wash, spa,
        // game and dining areas, other values do nothing.
        if (!Singleton<GameDataMgr>.Ins.CurBathData.dicAreaData.ContainsKey((int)taskConfig.target))
        {
            switch (taskConfig.target)
            {
                case 1:
                    gameMainCamera.Focus(CurBath.area_wash.transform.position);
                    if (hudHUDCursor) HUDCanvas.Recycle(hudHUDCursor);
                    hudHUDCursor = HUDCanvas.SetHUDCursor(eCursorType.BuildArea, 1, 0, 0, CurBath.area_wash.transform);
                    break;
                case 2:
                    gameMainCamera.Focus(CurBath.area_spa.transform.position);
                    if (hudHUDCursor) HUDCanvas.Recycle(hudHUDCursor);
                    hudHUDCursor = HUDCanvas.SetHUDCursor(eCursorType.BuildArea, 2, 0, 0, CurBath.area_spa.transform);
                    break;
                case 3:
                    gameMainCamera.Focus(CurBath.area_game.transform.position);
                    if (hudHUDCursor) HUDCanvas.Recycle(hudHUDCursor);
                    hudHUDCursor = HUDCanvas.SetHUDCursor(eCursorType.BuildArea, 3, 0, 0, CurBath.area_game.transform);
                    break;
                case 4:
                    gameMainCamera.Focus(CurBath.area_dining.transform.position);
                    if (hudHUDCursor) HUDCanvas.Recycle(hudHUDCursor);
                    hudHUDCursor = HUDCanvas.SetHUDCursor(eCursorType.BuildArea, 4, 0, 0, CurBath.area_dining.transform);
                    break;
            }

        }
    }
    private void BuildRoom(TaskConfigData taskConfig)
    {
        // Room configs are matched by task type, and the area is taken from the first match, so
        // all matches are expected to share one area.
        List<RoomConfigData> roomCfgs = Singleton<ConfigDataMgr>.Ins.getAllRoomConfigData().Where(a => a.taskType == taskConfig.taskType).ToList();
        if (roomCfgs.Count == 0) return;
        int areaID = roomCfgs[0].areaID;
        AreaData areaData = Singleton<GameDataMgr>.Ins.GetCurAreaData((eAreaType)areaID);

        int roomID = 0;
        foreach (var room in roomCfgs)
        {
            // Picks the first matching room not yet built; if all are built, roomID stays 0 and
            // the method returns.
            if (!areaData.dicRoomData.ContainsKey(room.ID))
            {
                roomID = room.ID;
                break;
            }
        }
        if (roomID == 0)
        {
            return;
        }
        // When guidance is active and the build costs more than the player's gold, nothing is
        // shown.
        if (bDoTasking && Singleton<ConfigDataMgr>.Ins.getRoomConfigData(roomID).buildCost > Singleton<GameDataMgr>.Ins.Gold)
        {
            return;
        }

        Vector3 pos = Vector3.zero;
        BaseAreaRoom node = null;
        // If the position stays at zero, the camera is not moved.
        foreach (var room in CurBath.GetAreaFromType((eAreaType)areaID).listRooms)
        {
            // No break, so if several scene rooms share the ID the last one wins.
            if (room.ID == roomID)
            {
                pos = room.transform.position;
                node = room;
            }
        }

        if (Vector3.zero != pos)
        {
            gameMainCamera.Focus(pos);
        }
        if (hudHUDCursor) HUDCanvas.Recycle(hudHUDCursor);
        // The cursor is attached to the found scene room, so the area's listRooms must contain a
        // room with this ID.
        hudHUDCursor = HUDCanvas.SetHUDCursor(eCursorType.BulidRoom, areaID, roomID, 0, node.transform);
    }
    #endregion

}
