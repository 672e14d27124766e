/*
 * Represents one room device, from its pooled model and service points to its occupants and
 * breakdown state. Init binds the config and resets the device to normal. RefreshDevice loads the
 * current level's model, collects service points, re-links any technician while keeping its
 * service state, and repositions customers already in service. Occupants are tracked in dicOwnMan
 * by service-point index. Leaving a non-office device counts a use that may make it dirty or
 * broken, and GetIdlePt then offers nothing until SetBrokenOrDirty(false). HUD flags and effects
 * are pooled objects that are recycled whenever their state changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Tool.Database;

public class BaseDevice : DirtyNode
{
    [HideInInspector]
    public BaseAreaRoom ownRoom;    //所属的房间实例
    [HideInInspector]
    public Device_Technician deviceTechnician;  //设备上的技师对象

    public Transform transPrefabRoot;   //设备模型节点
    public Transform transPtRoot;   //ServicePt节点
    public Transform transEffRoot;  //特效节点

    public Tool.Database.DeviceConfigData config;

    public int ID
    {
        get
        {
            if (config != null)
                return config.deviceID;
            else
                return 0;
        }
    }

    /// <summary>
    /// Changed only through SetBrokenOrDirty; IsBroken and IsDirty instead reflect which effect
    /// object currently exists.
    /// </summary>
    public bool IsBrokenOrDirty { get; private set; }
    public bool IsBroken { get { return goEff_Broken != null; } }
    public bool IsDirty { get { return goEff_Dirty != null; } }

    public Vector3 RepairPos { get { return transform.position; } }   //维修点

    /// <summary>
    /// Scans every area config on each read and is true if this device's ID is any area's queue
    /// device.
    /// </summary>
    public bool IsQueueDevice
    {
        get
        {
            var areaConfig = Singleton<ConfigDataMgr>.Ins.getAllAreaConfigData();
            foreach (var t in areaConfig)
            {
                if (ID == t.queueDeviceID)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public List<ServicePt> listPts { get; private set; } = new List<ServicePt>();

    /// <summary>
    /// The key is an index into listPts and the value is the occupant, so a free point is one whose
    /// index is absent.
    /// </summary>
    public Dictionary<int, BaseMan> dicOwnMan { get; private set; } = new Dictionary<int, BaseMan>();

    void Awake()
    {
        // Clears whatever sits under the model root before any pooled model is loaded there.
        transPrefabRoot.ClearChildrenImmediate();
    }

    public void Init(BaseAreaRoom room, int nDeviceID)
    {
        ownRoom = room;
        config = Singleton<ConfigDataMgr>.Ins.getDeviceConfigData(nDeviceID);

        // SetBrokenOrDirty ends by refreshing ownRoom's flags, so ownRoom has to be assigned
        // before this call.
        SetBrokenOrDirty(false);    //设置为正常状态
    }

    public void RefreshDevice(int nDeviceID)
    {
        var configData = Singleton<GameDataMgr>.Ins.GetDeviceCurLvlConfig(ownRoom.OwnArea.config.ID, ownRoom.config.ID, nDeviceID);
        // With no current-level config the device is not built yet, so it is cleared and hidden.
        if (configData == null)
        {            
            ClearDevice();
            return;
        }

        // Keeps the device active while its old model is recycled and its spots dropped before the
        // new level's model is placed.
        ClearDevice(false);
        
        //显示
        var goEquip = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(configData.prefabName, transPrefabRoot, ResouceType.Device);

        var officeRoom = ownRoom as Room_Office;

        // The room's first office device takes the room's shared office points; every other device
        // takes the first ServicePt found in its own model.
        if (officeRoom != null && ownRoom.listDevices.IndexOf(this) == 0)
        {
            //是前台区域的第1设备则，存在2个ServicePt
            foreach (var t in officeRoom.listOfficeIdlePt)
            {
                t.Init(this);
                listPts.Add(t);
            }
        }
        else
        {
            if (goEquip != null)
            {
                var servicePtObj = goEquip.GetComponentInChildren<ServicePt>();
                if (servicePtObj != null)
                {
                    servicePtObj.Init(this);
                    listPts.Add(servicePtObj);
                }
            }
        }

        if (goEquip != null)
        {
            // A non-empty localPos is read as x, y, z, so it needs at least three entries.
            if (configData.localPos.Length > 0)
            {
                goEquip.transform.localPosition = new Vector3(configData.localPos[0], configData.localPos[1], configData.localPos[2]);
            }
            else
                goEquip.transform.localPosition = Vector3.zero;

            goEquip.transform.localRotation = Quaternion.identity;
            
            goEquip.GetOrAddComponent<ColliderClick>().SetClickListener(OnClick);

            // Read before deviceTechnician is replaced, so a technician that was serving on the
            // old model keeps serving on the new one.
            var bWasInService = deviceTechnician != null && deviceTechnician.IsInService;
            deviceTechnician = goEquip.GetComponent<Device_Technician>();
            if (deviceTechnician != null)
            {
                deviceTechnician.Init(this);
                deviceTechnician.BeginService(bWasInService);
            }
        }
        gameObject.SetActive(true);

        //设备刷新了，小人需要刷新服务位置
        foreach(var t in dicOwnMan.Values)
        {
            // Only customers currently in service move, because the points they stand on were
            // rebuilt.
            if(t.CurFsmState == eFSMStateID.Customer_InService)
            {
                t.SetServicePos();
            }
        }

        //有服务点位，则刷新速度
        if (listPts.Count > 0)
        {
            // A rate below 1 turns the speed-up effect on and any other rate removes it; this
            // applies only to devices with service points.
            ShowSpeedupEff(UnitySingleton<GameMgr>.Ins.CurBath.Event_ServiceSpeedUpRate < 1f);
        }

        // A rebuilt model starts without the focus material and without the next-level preview.
        ShowDeviceFocusEff(false);
        ShowUnlockDevicePreview(false);
    }

    /// <summary>
    /// 刷新当前设备是否可解锁提示
    /// </summary>
    public void RefreshDeviceCanLvlupFlag(bool bShow)
    {
        if (hudCanLvlupFlag != null)
        {
            HUDCanvas.Recycle(hudCanLvlupFlag);
            hudCanLvlupFlag = null;
        }

        if(ownRoom != null && bShow)
        {
            // No device flag is shown while any device in the room is broken or dirty.
            if(ownRoom.IsRoomBrokenOrDirty())
            {
                return;
            }

            var deviceData = Singleton<GameDataMgr>.Ins.GetDeviceData(ownRoom.OwnArea.ID, ownRoom.ID, ID);
            // deviceData is dereferenced without a check, so a device passed true needs saved
            // data.
            var nLvl = deviceData.nLvl;

            // Wash and SPA flags anchor on the room transform; other areas anchor on the device
            // itself.
            if(ownRoom.OwnArea.areaType == eAreaType.Wash || ownRoom.OwnArea.areaType == eAreaType.SPA)
            {
                hudCanLvlupFlag = HUDCanvas.SetHUDLvlupFlag(null,this, nLvl != 0, ownRoom.transform);  //有一个解锁提示箭头显示
            }
            else
            {
                hudCanLvlupFlag = HUDCanvas.SetHUDLvlupFlag(null, this, nLvl != 0,transform);  //有一个解锁提示箭头显示
            }    
        }
    }

    /// <summary>
    /// The preview is destroyed, every model child is recycled to the pool, and the device is
    /// hidden unless bHideSelf is false.
    /// </summary>
    public void ClearDevice(bool bHideSelf = true)
    {
        if (goUnlockPreview != null)
            DestroyImmediate(goUnlockPreview);

        foreach(Transform t in transPrefabRoot)
        {   
            UnitySingleton<ResMgr>.Ins.RecycleObj(t.gameObject);            
        }

        // Spots are the room's (office) or go back to the pool with their model, so they are only
        // forgotten here.
        listPts.Clear();
    
        gameObject.SetActive(!bHideSelf);
    }

    private GameObject goUnlockPreview; //解锁预览

    /// <summary>
    /// 显示下一级的预览
    /// </summary>
    public void ShowUnlockDevicePreview(bool bShow)
    {
        if(bShow)
        {
            // The preview uses the next level's config and prefab, instantiated outside the pool,
            // which is why it is destroyed rather than recycled.
            var deviceConfig = Singleton<GameDataMgr>.Ins.GetDeviceNextLvlConfig(ownRoom.OwnArea.ID, ownRoom.ID, ID);            
            goUnlockPreview = UnitySingleton<ResMgr>.Ins.GetResourceInstantiate(deviceConfig.prefabName, transPrefabRoot, ResouceType.Device);            
            if (goUnlockPreview != null)
            {
                if (deviceConfig.localPos.Length > 0)
                {
                    goUnlockPreview.transform.localPosition = new Vector3(deviceConfig.localPos[0], deviceConfig.localPos[1], deviceConfig.localPos[2]);
                }
                else
                    goUnlockPreview.transform.localPosition = Vector3.zero;
                goUnlockPreview.transform.localRotation = Quaternion.identity;

                var mat = UnitySingleton<ResMgr>.Ins.GetMaterial(ConstHandler.ResName_MatTransparent);
                foreach (var t in goUnlockPreview.transform.GetComponentsInChildren<Renderer>())
                {
                    // Every renderer in the preview gets the transparent material so it reads as a
                    // ghost of the next level.
                    t.sharedMaterial = mat;
                }

                // Once reparented, the preview is no longer under transPrefabRoot, so the
                // model-root loops in ClearDevice and ShowDeviceFocusEff skip it.
                goUnlockPreview.transform.SetParent(transform.parent);
            }
        }
        else
        {
            if(goUnlockPreview != null)
            {
                Destroy(goUnlockPreview);
                goUnlockPreview = null;
            }
        }
    }

    /// <summary>
    /// 显示设备的焦点光效材质
    /// </summary>
    /// <param name="bShow"></param>
    public void ShowDeviceFocusEff(bool bShow)
    {
        if(bShow)
        {
            var mat = UnitySingleton<ResMgr>.Ins.GetMaterial(ConstHandler.ResName_MatFocus);

            foreach(var t in transPrefabRoot.GetComponentsInChildren<Renderer>())
            {
                // Appends the focus material as a second slot. A renderer showing [A] becomes [A,
                // focus], and hiding turns it back into [A].
                t.sharedMaterials = new Material[2] { t.sharedMaterial, mat };
            }
        }
        else
        {
            foreach (var t in transPrefabRoot.GetComponentsInChildren<Renderer>())
            {
                if(t.sharedMaterials.Length > 1)
                {
                    t.sharedMaterials = new Material[1] { t.sharedMaterial };
                }
            }
        }
    }


    /// <summary>
    /// 获取一个空闲的点位
    /// </summary>
    /// <returns></returns>
    public ServicePt GetIdlePt()
    {
        // Returns the lowest-index free point. The device offers none while it is inactive or
        // broken/dirty, even if points are free.
        for(int i = 0;i < listPts.Count;i++)
        {   
            //点位没在使用中 && 正在工作中的设备
            if (dicOwnMan.ContainsKey(i) == false && gameObject.activeSelf && !IsBrokenOrDirty)
                return listPts[i];
        }

        return null;
    }

    public void EnterAMan(BaseMan man, ServicePt pt)
    {
        if (pt != null)
        {
            // The occupant is keyed by the point's index, so pt has to be one of this device's
            // listPts.
            dicOwnMan[listPts.IndexOf(pt)] = man;
            man.ownDevice = this;
        }            
    }

    public bool LeaveAMan(BaseMan man)
    {
        for (int i = 0;i<dicOwnMan.Keys.Count;i++)
        {
            // Returns right after Remove, so changing the dictionary does not disturb the rest of
            // the loop.
            var key = dicOwnMan.Keys.ElementAt(i);
            if (dicOwnMan[key] == man)
            {
                dicOwnMan.Remove(key);

                // Office devices never break. Every arrBrokenParam[0]-th use rolls against
                // arrBrokenParam[1]; on success it is dirty or broken with equal odds.
                if(ownRoom.OwnArea.areaType != eAreaType.Office)
                {
                    var arrBrokenParam = Tool.Database.ConfigDataMgr.GlobalData.deviceBrokenParam;
                    //设备使用一定时长 && 一定概率会故障
                    nUsedTime++;
                    // For example, with parameters [5, 0.3], the 5th, 10th and 15th uses each have
                    // a 30% chance to break or dirty the device.
                    if (nUsedTime % arrBrokenParam[0] == 0 && Random.value < arrBrokenParam[1])
                    {
                        SetBrokenOrDirty(true, Random.value < 0.5f ? eDeviceBrokenType.Dirty : eDeviceBrokenType.Broken);
                    }
                }

                return true;
            }
        }

        return false;
    }

    public ServicePt GetPtOfMan(BaseMan man)
    {
        foreach(var t in dicOwnMan)
        {
            // Maps the occupant's key back to its service point.
            if (t.Value == man)
                return listPts[t.Key];
        }

        return null;
    }

    private int nUsedTime;  //设备使用次数

    private GameObject goEff_Broken;  //设备故障
    private GameObject goEff_Dirty;   //设备弄脏
    private GameObject goEff_ServiceSpeedUp;    //服务速度鼓励

    public BaseHUDItem hudCanLvlupFlag;   //可解锁/可升级标识
    public BaseHUDItem hudWait;

    /// <summary>
    /// 设置设备故障/肮脏
    /// </summary>
    /// <param name="bBroken"></param>
    /// <param name="brokenType"></param>
    public void SetBrokenOrDirty(bool bBroken, eDeviceBrokenType brokenType = eDeviceBrokenType.Dirty)
    {
        // Clearing recycles both effects. Setting spawns one effect of the chosen type one unit
        // above the first model child, facing left, and adds the broken HUD marker; a model has to
        // be loaded for GetChild(0).
        IsBrokenOrDirty = bBroken;

        if(!bBroken)
        {
            if (goEff_Broken != null)
            {
                UnitySingleton<ResMgr>.Ins.RecycleObj(goEff_Broken);
                goEff_Broken = null;
            }
            if (goEff_Dirty != null)
            {
                UnitySingleton<ResMgr>.Ins.RecycleObj(goEff_Dirty);
                goEff_Dirty = null;
            }
        }
        else
        {
            switch (brokenType)
            {
                case eDeviceBrokenType.Dirty:
                    goEff_Dirty = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(ConstHandler.ResName_Eff_DeviceDirty, transEffRoot, ResouceType.PrefabItem);
                    goEff_Dirty.transform.position = transPrefabRoot.GetChild(0).position + new Vector3(0, 1, 0);
                    goEff_Dirty.transform.rotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
                    break;
                case eDeviceBrokenType.Broken:
                    goEff_Broken = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(ConstHandler.ResName_Eff_DeviceBroken, transEffRoot, ResouceType.PrefabItem);
                    goEff_Broken.transform.position = transPrefabRoot.GetChild(0).position + new Vector3(0, 1, 0);
                    goEff_Broken.transform.rotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
                    break;
            }

            HUDCanvas.SetHUDBroken(this, transform);
        }

        //刷新房间的可升级标识
        ownRoom.RefreshRoomCanlvlupFlag();
    }

    public void OnClick()
    {
        // The device form opens only when CurBath reports no broken device in this room.
        if(!UnitySingleton<GameMgr>.Ins.CurBath.IsRoomDeviceBroken(ownRoom.OwnArea.config.ID, ownRoom.config.ID))
        {
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormDevice>(ownRoom.OwnArea.config.ID, ownRoom.config.ID, config.deviceID);
        }        
    }

    /// <summary>
    /// 展示服务鼓舞效果
    /// </summary>
    /// <param name="bShow"></param>
    public void ShowSpeedupEff(bool bShow)
    {
        // Created once and then re-activated; hiding recycles it and clears the field.
        if(bShow)
        {
            if(goEff_ServiceSpeedUp == null)
            {
                goEff_ServiceSpeedUp = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(ConstHandler.ResName_Eff_ServiceSpeedup, transEffRoot, ResouceType.PrefabItem);
            }
            else
            {
                goEff_ServiceSpeedUp.SetActive(true);
            }
        }
        else
        {
            UnitySingleton<ResMgr>.Ins.RecycleObj(goEff_ServiceSpeedUp);
            goEff_ServiceSpeedUp = null;
        }
    }

    public void ShowBuildEff()
    {
        // The build effect plays only when a model is loaded, offset from the first model child.
        if (transPrefabRoot.childCount > 0)
        {
            ToolsMgr.ShowEffPoolObject(ConstHandler.ResName_Eff_Build_Device, transEffRoot, transPrefabRoot.GetChild(0).position + new Vector3(0.5f, 1.4f, 0.5f), 2f);
        }
    }
}
