/*
 * Groups the rooms of one area and keeps their visuals, flags and customer seating in step with
 * saved game data. Init gathers the room components under transRoomRoot and finds the area config
 * whose areaType matches. It pairs each room with config.ownRoomID by index, then refreshes lock
 * visuals and flags. Awake wires message-bus and currency events to those refreshes, and each
 * subscription is disposed with the component through AddTo. Customers are seated by scanning
 * rooms in list order, and each room scans its devices for the first idle service point.
 * BaseAreaRoom applies the same pattern one level down, binding devices by index and choosing at
 * most one device to flag.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UniRx;
using Tool.Database;

/// <summary>
/// 房间区域
/// </summary>
public class BaseArea : MonoBehaviour
{    
    public Transform transRoomRoot;   //所有房间
    public Transform transUnlockRoot;   //解锁显示节点
    public Transform transLockRoot;   //未解锁显示节点    
    public Transform transEffRoot;  //特效节点

    public GameObject goBtnClickBuild;  //建造

    /// <summary>
    /// Returns 0 while config is null, that is, before Init or when no area config matched
    /// areaType.
    /// </summary>
    public int ID
    {
        get
        {
            if (config != null)
                return config.ID;
            else
                return 0;
        }
    }

    /// <summary>
    /// Init assigns the first area config row whose areaType equals (int)areaType; FirstOrDefault
    /// leaves it null when no row matches.
    /// </summary>
    public Tool.Database.AreaConfigData config;
    public eAreaType areaType;
    /// <summary>
    /// Order matters: Init pairs listRooms[i] with config.ownRoomID[i], so the child order under
    /// transRoomRoot must follow the config's room order.
    /// </summary>
    public List<BaseAreaRoom> listRooms { get; protected set; } = new List<BaseAreaRoom>();

    [HideInInspector]
    public Bath OwnBath;

    private BaseHUDItem hudBuildFlag;   //当前区域可解锁的标识

    void Awake()
    {
        // The payload is (areaID, roomID). Only the matching room is re-initialised, which reloads
        // its config and devices, and the build effect plays at its position; SPA rooms scale the
        // effect to 1.5 instead of 1.
        Singleton<MsgMgr>.Ins.Subscribe<(int, int)>(GameMsg.Area_BuildRoom, (x) =>
        {
            if (ID ==x.Item1)
            {
                foreach (var t in listRooms)
                {
                    if (t.ID == x.Item2)
                    {
                        t.Init(this, t.ID);

                        var size = areaType == eAreaType.SPA ? 1.5f : 1f;
                        ToolsMgr.ShowEffPoolObject(ConstHandler.ResName_Eff_Build_Common, t.transEffRoot, t.transform.position + new Vector3(0, 0.1f,0),2f,0.2f, size);
                        break;
                    }
                }
            }
        }).AddTo(this);

        // Building the whole area refreshes every room and flag, then plays the common build
        // effect at the area's own position at scale 2.
        Singleton<MsgMgr>.Ins.Subscribe<int>(GameMsg.Area_BuildArea, (x) =>
        {
            if (ID == x)
            {
                RefreshArea();
                ToolsMgr.ShowEffPoolObject(ConstHandler.ResName_Eff_Build_Common, transEffRoot, transform.position + new Vector3(0, 0.1f, 0), 2f, 0.2f, 2f);
            }
        }).AddTo(this);

        //刷新这个区域
        Singleton<MsgMgr>.Ins.Subscribe<int>(GameMsg.Area_RefreshArea, (x) =>
        {
            // Every BaseArea subscribes, so a payload of 0 refreshes all areas at once; any other
            // value refreshes only the area whose ID matches.
            if (x == 0)
            {
                //全刷新
                RefreshArea();
                return;
            }

            if (ID == x)
            {
                RefreshArea();
            }
        }).AddTo(this);

        // A gold or diamond change can change what the player can afford, so the area, room and
        // device flags are rebuilt.
        Singleton<GameDataMgr>.Ins.OnGetGold.Subscribe((x) =>
        {
            RefreshAreaCanLvlupFlag();
        }).AddTo(this);

        Singleton<GameDataMgr>.Ins.OnGetDiamond.Subscribe((x) =>
        {
            RefreshAreaCanLvlupFlag();
        }).AddTo(this);

        // Room ID 0 opens the build form for the area itself; a room's own button passes its real
        // room ID instead.
        goBtnClickBuild.GetOrAddComponent<ColliderClick>().SetClickListener(() =>
        {
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormBuildRoom>(ID, 0);
        });
    }

    public void Init(Bath bath)
    {
        // This overload fills the given list with every BaseAreaRoom under transRoomRoot,
        // replacing what listRooms held before.
        transRoomRoot.GetComponentsInChildren(listRooms);

        var allAreas = Singleton<ConfigDataMgr>.Ins.getAllAreaConfigData();
        config = allAreas.FirstOrDefault((a) => { return a.areaType == (int)areaType; });
        OwnBath = bath;
        //初始化房间
        for (int i=0;i< listRooms.Count;i++)
        {
            // Assumes config is non-null and ownRoomID has at least listRooms.Count entries; room
            // i gets the i-th configured ID.
            listRooms[i].Init(this, config.ownRoomID[i]);
        }

        // Runs after every room has its config, because RefreshArea calls RefreshRoom, which looks
        // up saved data by room ID.
        RefreshArea();
    }

    void RefreshArea()
    {
        bool bUnlock = Singleton<GameDataMgr>.Ins.IsAreaUnlock(areaType);

        // The two roots are exclusive: exactly one of the unlocked and locked displays is active.
        transUnlockRoot.gameObject.SetActive(bUnlock);
        transLockRoot.gameObject.SetActive(!bUnlock);

        for (int i=0;i<listRooms.Count;i++)
        {
            listRooms[i].RefreshRoom();
        }

        // Published after the rooms refresh so that listeners of Queue_MaxCountChange see the new
        // unlock state.
        Singleton<MsgMgr>.Ins.Publish(GameMsg.Queue_MaxCountChange);

        RefreshAreaCanLvlupFlag();
    }

    /// <summary>
    /// 当前区域下有房间可解锁，则显示区域可建造状态
    /// </summary>
    public void RefreshAreaCanLvlupFlag()
    {
        // The old flag is recycled first, so repeated refreshes never stack more than one HUD flag
        // on the area.
        if (hudBuildFlag != null)
        {
            HUDCanvas.Recycle(hudBuildFlag);
            hudBuildFlag = null;
        }

        // The area build flag appears only while the area is still locked and the data manager
        // reports it can be built.
        if(Singleton<GameDataMgr>.Ins.IsAreaUnlock(areaType) == false && Singleton<GameDataMgr>.Ins.IsAreaCanBuild(ID))
        {
            hudBuildFlag = HUDCanvas.SetHUDBuildFlag(this, transform);
        }

        // Rooms rebuild their own flags whether or not the area is unlocked.
        foreach (var t in listRooms)            
        {
            t.RefreshRoomCanlvlupFlag();
        }
    }

    /// <summary>
    /// Returns the first idle point in room order, or null when no room has one; IsAreaFull depends
    /// on that null.
    /// </summary>
    public ServicePt GetIdleRoomServicePt()
    {
        foreach(var t in listRooms)
        {
            var pt = t.GetIdlePt();
            if (pt != null)
                return pt;
        }

        return null;
    }

    /// <summary>
    /// Uses the same scan as GetIdleRoomServicePt, but also seats the man at the point it finds and
    /// returns that room; it returns null and seats nobody when the area is full.
    /// </summary>
    public BaseAreaRoom EnterAMan(BaseMan man)
    {
        foreach (var t in listRooms)
        {
            var pt = t.GetIdlePt();
            if (pt != null)
            {
                t.EnterAMan(man, pt);
                return t;
            }                
        }

        return null;
    }

    /// <summary>
    /// Stops at the first room that releases the customer and records the area move by shifting
    /// CurOwnAreaType into PreOwnAreaType. If no room holds the customer, both fields are left
    /// unchanged.
    /// </summary>
    public void LeaveACustomer(Customer customer)
    {
        foreach (var t in listRooms)
        {
            if (t.LeaveAMan(customer))
            {
                customer.PreOwnAreaType = customer.CurOwnAreaType;
                customer.CurOwnAreaType = eAreaType.Null;
                return;
            }
        }
    }

    /// <summary>
    /// A device that is hidden or broken/dirty offers no idle point, so such devices also count
    /// toward the area being full.
    /// </summary>
    public bool IsAreaFull
    {
        get
        {
            return GetIdleRoomServicePt() == null;
        }
    }
}

/// <summary>
/// A room inside an area whose devices come from the inspector-set listDevices, matched to
/// config.ownDeviceIDs by index.
/// </summary>
public class BaseAreaRoom : DirtyNode
{
    public Transform transLock, transUnlock, transEffRoot;

    public GameObject goBtnClickBuild;  //建造按钮

    public BaseArea OwnArea { get; protected set; }

    public List<BaseDevice> listDevices;

    public Tool.Database.RoomConfigData config;
    public int ID
    {
        get
        {
            if (config != null)
                return config.ID;
            else
                return 0;
        }
    }

    private BaseHUDItem hudCanLvlupFlag; //当前房间里可解锁的设计设备的标识

    protected virtual void Awake()
    {
        // The payload is (areaID, roomID, deviceID). Only the device whose area, room and ID all
        // match reloads its model and plays the build effect.
        Singleton<MsgMgr>.Ins.Subscribe<(int,int,int)>(GameMsg.Room_RefreshDevice, (x) => 
        {
            if (OwnArea.ID == x.Item1 && ID == x.Item2)
            {
                foreach(var t in listDevices)
                {
                    if (t.ID == x.Item3)
                    {
                        t.RefreshDevice(x.Item3);
                        t.ShowBuildEff();
                        break;
                    }
                }
            }
        }).AddTo(this);

        goBtnClickBuild.GetOrAddComponent<ColliderClick>().SetClickListener(() =>
        {
            // Opens the same build form as the area button, but with this room's ID.
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormBuildRoom>(OwnArea.ID, ID);
        });
    }

    /// <summary>
    /// Order: the area reference and room config first, then ClearDevices hides every device, then
    /// the devices get configs, and RefreshRoom loads their models.
    /// </summary>
    public void Init(BaseArea area, int nRoomID)
    {
        OwnArea = area;
        config = Singleton<ConfigDataMgr>.Ins.getRoomConfigData(nRoomID);
        
        ClearDevices();

        // No saved room data means the room is locked; RefreshRoom below sets the same toggles
        // again from the same data.
        if (Singleton<GameDataMgr>.Ins.GetRoomData(OwnArea.config.ID, config.ID) == null)
        {
            transLock.gameObject.SetActive(true);
            transUnlock.gameObject.SetActive(false);
        }
        // Devices past ownDeviceIDs.Length are hidden by ClearDevices but get no config here.
        for (int i=0;i< config.ownDeviceIDs.Length;i++)
        {
            listDevices[i].Init(this, config.ownDeviceIDs[i]);
        }

        RefreshRoom();
    }

    public void RefreshRoom()
    {
        foreach(var t in listDevices)
        {
            // An ID of 0 means the device has no config, so there is nothing to load for it.
            if(t.ID > 0)
                t.RefreshDevice(t.ID);
        }
        
        var roomData = Singleton<GameDataMgr>.Ins.GetRoomData(OwnArea.ID, ID);
        var bUnlock = roomData != null;

        transLock.gameObject.SetActive(!bUnlock);
        transUnlock.gameObject.SetActive(bUnlock);
    }

    private void ClearDevices()
    {
        foreach (var t in listDevices)
        {
            t.ClearDevice();
        }
    }

    /// <summary>
    /// 当前房间有可解锁/可升级标识
    /// </summary>
    public void RefreshRoomCanlvlupFlag()
    {
        if (hudCanLvlupFlag != null)
        {
            HUDCanvas.Recycle(hudCanLvlupFlag);
            hudCanLvlupFlag = null;
        }

        // Room-level flag: shown when unlocking this room would succeed.
        if(Singleton<GameDataMgr>.Ins.IsRoomCanUnlock(OwnArea.ID, ID) == eResultType.Success)
        {
            hudCanLvlupFlag = HUDCanvas.SetHUDLvlupFlag(this, null, false, transform);
        }

        // At most one device is flagged. An unlockable device beats an upgradable one; if neither
        // exists, device is null and every device flag is cleared.
        var device = GetFirstDeviceCanUnlock();
        if(device == null)
            device = GetFirstDeviceCanLvlup();

        foreach(var t in listDevices)
        {
            t.RefreshDeviceCanLvlupFlag(t == device);
        }
    }

    /// <summary>
    /// 当前房间里第一个可解锁的设备对象
    /// </summary>
    /// <returns></returns>
    public BaseDevice GetFirstDeviceCanUnlock()
    {
        // Candidates have saved data at level 0 and pass the level-up check; devices that are not
        // present in listDevices, and queue devices, are excluded.
        List<BaseDevice> canUnlockList= new List<BaseDevice>();
        foreach(var t in config.ownDeviceIDs)
        {
            var deviceData = Singleton<GameDataMgr>.Ins.GetDeviceData(OwnArea.ID, ID, t);
            if (deviceData != null)
            {
                if (deviceData.nLvl == 0 && Singleton<GameDataMgr>.Ins.IsDeviceCanLvlUp(OwnArea.ID, ID, t) == eResultType.Success)
                {
                    var d = GetDeviceByID(t);
                    if (d && d.IsQueueDevice == false)
                        canUnlockList.Add(d);
                }
            }               
        }

        return GetMaxPriorityDevice(canUnlockList);
    }

    /// <summary>
    /// 当前房间里第一个可升级的设备对象
    /// </summary>
    /// <returns></returns>
    public BaseDevice GetFirstDeviceCanLvlup()
    {
        List<BaseDevice> canLvlupList = new List<BaseDevice>();
        foreach (var t in config.ownDeviceIDs)
        {
            // Unlike the unlock scan, this has no saved-data or level check, so level-0 devices
            // that pass the level-up check also qualify.
            if (Singleton<GameDataMgr>.Ins.IsDeviceCanLvlUp(OwnArea.ID, ID, t) == eResultType.Success)
            {
                var d = GetDeviceByID(t);
                if (d && d.IsQueueDevice == false)
                    canLvlupList.Add(d);
            }
        }

        return GetMaxPriorityDevice(canLvlupList);
    }

    /// <summary>
    /// Highest config.priority wins, and because the comparison is strict, ties keep the earlier
    /// candidate. With priorities 2, 5, 5 the first 5 is chosen; an empty list gives null.
    /// </summary>
    private BaseDevice GetMaxPriorityDevice(List<BaseDevice> devices)
    {
        BaseDevice device = null;
        foreach (var d in devices)
        {
            if (device == null)
            {
                device = d;
            }
            else
            {
                if (d.config.priority > device.config.priority)
                    device = d;
            }
        }

        return device;
    }

    /// <summary>
    /// 根据ID拿到当前房间里的设备对象
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public BaseDevice GetDeviceByID(int nID)
    {
        foreach(var t in listDevices)
        {
            if (t.ID == nID)
                return t;
        }

        return null;
    }

    /// <summary>
    /// 技师服务
    /// </summary>
    /// <param name="bService"></param>
    public void TechnicianService(bool bService)
    {
        // Starts or stops every technician in the room. The Wash and SPA effects each use a single
        // field per room, so only the first call creates an effect and later calls just re-show
        // it.
        foreach(var t in listDevices)
        {
            if(t.deviceTechnician != null)
            {
                t.deviceTechnician.BeginService(bService);
                if (OwnArea.areaType == eAreaType.Wash)
                {
                    ShowWashingEff(bService, t.deviceTechnician);
                }

                if(OwnArea.areaType == eAreaType.SPA)
                {
                    // t.ownRoom is this room, so every device here that has a service point
                    // contributes its first point.
                    foreach(var d in t.ownRoom.listDevices)
                    {
                        if(d.listPts.Count > 0)
                            ShowSPAEff(bService, d.listPts[0]);
                    }
                }
            }
        }
    }

    public ServicePt GetIdlePt()
    {
        foreach(var t in listDevices)
        {
            var pt = t.GetIdlePt();
            if (pt != null)
                return pt;
        }

        return null;
    }

    public void EnterAMan(BaseMan man, ServicePt pt)
    {
        // The point's own device records the occupant, not necessarily the device that the room
        // scan found.
        pt.OwnDevice.EnterAMan(man, pt);
    }

    public bool LeaveAMan(BaseMan man)
    {
        foreach(var t in listDevices)
        {
            // Stops at the first device that holds the man, so only one device records the release
            // and its use count.
            if(t.dicOwnMan.ContainsValue(man))
            {
                t.LeaveAMan(man);
                return true;
            }
        }

        return false;
    }

    //当前房间里存在故障设备/肮脏设备
    public bool IsRoomBrokenOrDirty()
    {
        foreach (var t in listDevices)
        {
            if(t.IsBrokenOrDirty)
                return true;
        }

        return false;
    }

    private GameObject goEff_Washing;   //洗衣特效
    private GameObject goEff_SPA;   //SPA效果
    
    /// <summary>
    /// Created once at the technician's local offset (0, 0.2, 0.6); later shows re-activate it
    /// without moving it. Hiding recycles it and clears the field, so the next show places it
    /// again.
    /// </summary>
    private void ShowWashingEff(bool bShow, Device_Technician deviceTechnician)
    {
        if (bShow)
        {
            if (goEff_Washing == null)
            {
                goEff_Washing = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(ConstHandler.ResName_Eff_Washing, transEffRoot, ResouceType.PrefabItem);

                //设置位置                
                var pos = deviceTechnician.transform.TransformPoint(new Vector3(0, 0.2f, 0.6f));

                goEff_Washing.transform.position = pos;
            }
            else
            {
                goEff_Washing.SetActive(true);
            }
        }
        else
        {
            UnitySingleton<ResMgr>.Ins.RecycleObj(goEff_Washing);
            goEff_Washing = null;
        }    
    }

    /// <summary>
    /// Same lifecycle as the washing effect, placed at the given service point's position.
    /// </summary>
    private void ShowSPAEff(bool bShow, ServicePt pt)
    {
        if (bShow)
        {
            if (goEff_SPA == null)
            {
                goEff_SPA = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(ConstHandler.ResName_Eff_SPA, transEffRoot, ResouceType.PrefabItem);

                //设置位置                
                var pos = pt.Position;

                goEff_SPA.transform.position = pos;
            }
            else
            {
                goEff_SPA.SetActive(true);
            }
        }
        else
        {
            UnitySingleton<ResMgr>.Ins.RecycleObj(goEff_SPA);
            goEff_SPA = null;
        }
    }
}
