/*
 * Drives the bath scene as a whole. Awake hooks up messages, caches spawn, leave and pass-path
 * points, and computes the camera rectangle; Init must run afterwards to initialise the areas,
 * spawn the first customers and start the random-interval loops for passers-by, hall entry and
 * each service area. Each frame, Update spawns customers at a rate derived from ridership and
 * advances a three-phase timer per event type (trigger, then exist, then cooldown, then trigger
 * again). Customers move from listCustomersInScene into listCustomersInBath when the hall queue
 * admits them, and the leave methods remove them again. Workers are created and recycled by ID
 * through listWorkers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UniRx;
using UnityEngine;

public class Bath : MonoBehaviour
{
    #region 组件
    public Transform transCustomerRoot = null;
    public Transform transEffRoot = null;
    public Transform transPtRoot_CustomerBorn = null;
    public Transform transPtRoot_CustomerInitBorn = null;
    public Transform transPtRoot_CustomerLeave = null;
    public Transform transPathRoot_CustomerPass = null;
    /// <summary>
    /// Filled in Awake from the children of the matching root transforms, excluding the roots
    /// themselves.
    /// </summary>
    Transform[] listTransPt_CustomerBorn = null;
    Transform[] listTransPt_CustomerInitBorn = null;
    Transform[] listTransPt_CustomerLeave = null;

    //工人
    public Transform transWorkerBorn = null;

    public Transform transBathExit = null;//今日利润离开点 入口走这里 复用

    public Transform transPt_Dress_Enter = null;
    public Transform transPt_Dress_Exit = null;

    //路过顾客的路径
    BasePath[] paths_CustomerPass = null;

    //自由移动的区域
    public MeshRenderer patrolArea_wash = null;
    public MeshRenderer patrolArea_SPA = null;
    public MeshRenderer patrolArea_game = null;
    public MeshRenderer patrolArea_Dining = null;
    //摄像机范围
    public MeshRenderer area_Camera = null;
    /// <summary>
    /// Corners of the camera area's bounds at floor height, filled in Awake.
    /// </summary>
    public Vector3[] rectWorldPos = new Vector3[4];

    //队列
    public ManQueue queHall = null;
    public ManQueue queWash = null;
    public ManQueue queSPA = null;
    public ManQueue queGame = null;
    public ManQueue queDining = null;

    //服务区
    public BaseArea area_wash = null;
    public BaseArea area_spa = null;
    public BaseArea area_game = null;
    public BaseArea area_dining = null;
    public BaseArea area_offce = null;
    public BaseArea area_hall = null;

    //失物总点位
    public Transform transLostsPoint;
    //失物分布点
    public Transform[] transLostsArea;
    #endregion

    #region 顾客列表
    //当前浴场服客人列表 区分出浴场顾客和在场所顾客的区别
    public List<Customer> listCustomersInBath = new List<Customer>();
    /// <summary>
    /// Compared against the bath's maximum before the hall queue admits anyone.
    /// </summary>
    public int CurCustomerCount { get { return listCustomersInBath.Count; } }
    public List<Customer> listCustomersInScene = new List<Customer>();
    #endregion

    #region 员工列表
    public List<Worker> listWorkers = new List<Worker>();

    #endregion

    #region 事件
    //流氓和导演事件
    public Event_Gang event_Gang;
    public Event_Director event_Director;
    #endregion

    #region 配置数据
    BathConfigData config;
    #endregion

    #region 事件效果数据
    //事件服务员速度加成
    public float Event_ServiceSpeedUpRate { get; set; } = 1;
    #endregion

    #region 定时器

    /// <summary>
    /// Each array is indexed by the event type's int value, so every value in ArrEventType must be
    /// below its length.
    /// </summary>
    float[] eventTimer_trigger = new float[ConstHandler.ArrEventType.Length];//事件触发定时器
    float[] eventTimer_existTime = new float[ConstHandler.ArrEventType.Length];//事件存在定时器
    float[] eventTimer_CD = new float[ConstHandler.ArrEventType.Length];//冷却定时器
    float fTimerCreateCustomer = 0;
    /// <summary>
    /// The first spawn comes after 2 seconds; later intervals are recomputed in Update.
    /// </summary>
    float fTargetTimeToCreateCustomer = 2;
    #endregion

    #region 消息管理
    void Awake()
    {
        // AddTo ties each subscription to this component so it is disposed along with it.
        MsgMgr.Ins.Subscribe(GameMsg.Bath_ShowGetGoldEff, (Transform a) =>
        {
            ShowGetGoldEff(a);
        }).AddTo(this);
        MsgMgr.Ins.Subscribe(GameMsg.Bath_CreateAWorker, (int a) =>
        {
            CreateAWorker(a);
        }).AddTo(this);
        // A replace removes the old worker by ID first, then creates the new one.
        MsgMgr.Ins.Subscribe(GameMsg.Bath_ReplaceAWorker, ((int, int) a) =>
        {
            LeaveAWorkerFromScene(a.Item1);
            CreateAWorker(a.Item2);
        }).AddTo(this);
        GameDataMgr.Ins.OnGetGold.Subscribe(a =>
        {
            // Only positive gold gains are counted as income.
            if(a > 0)
                GameDataMgr.Ins.AddStatistics(eStatisticsType.Income, a);
        }).AddTo(this);

        var bounds = area_Camera.bounds;
        // The corners go round the rectangle in the order min-min, min-max, max-max, max-min on X
        // and Z, all at the bounds' lowest Y.
        rectWorldPos[0] = new Vector3(bounds.min.x, bounds.min.y, bounds.min.z);
        rectWorldPos[1] = new Vector3(bounds.min.x, bounds.min.y, bounds.max.z);
        rectWorldPos[2] = new Vector3(bounds.max.x, bounds.min.y, bounds.max.z);
        rectWorldPos[3] = new Vector3(bounds.max.x, bounds.min.y, bounds.min.z);

        // Schedules the first lost-and-found refresh one configured interval from now.
        GameDataMgr.Ins.LostFound_RefreshTime = TimeHandler.Now.AddMinutes(ConfigDataMgr.GlobalData.lostAndFoundInterval);

        //得到路过顾客路径子节点的列表
        paths_CustomerPass = transPathRoot_CustomerPass.GetComponentsInChildren<BasePath>();

        transPtRoot_CustomerBorn.GetChildrenTransformWithOutSelf(out listTransPt_CustomerBorn);
        transPtRoot_CustomerInitBorn.GetChildrenTransformWithOutSelf(out listTransPt_CustomerInitBorn);
        transPtRoot_CustomerLeave.GetChildrenTransformWithOutSelf(out listTransPt_CustomerLeave);
    }
    #endregion

    #region 初始化相关
    /// <summary>
    /// Relies on the points and paths cached in Awake, so it must run after Awake.
    /// </summary>
    public void Init(BathConfigData config)
    {
        this.config = config;
        //所有区域初始化
        area_wash.Init(this);
        area_spa.Init(this);
        area_game.Init(this);
        area_dining.Init(this);
        area_hall.Init(this);
        area_offce.Init(this);

        // Spawns one customer on each initial spawn point.
        CreateACustomer(true);//生成初始化客人
        CreateAPassCustomer();//生成一开始路过的顾客

        //路过顾客定时生成
        ToolsMgr.RandomInterval(5, 20, () =>
        {
            CreateAPassCustomer();
        }, this);

        //工人初始化
        foreach (var temp in GameDataMgr.Ins.GetAllWorkerData())
        {
            CreateAWorker(temp.Key);
        }

        //前门方法初始化
        ToolsMgr.RandomInterval(2, 3, () =>
        {
            EnterCustomerFromQueue_Hall();
        }, this);

        //服务区方法初始化
        foreach (var temp in ConstHandler.ArrServiceAreaType)
        {
            // The foreach variable is fresh on each pass, so every service area gets its own loop
            // bound to its own type.
            ToolsMgr.RandomInterval(2, 3, () =>
            {
                EnterCustomerFromQueue(temp);
            }, this);
        }

        //伴随系统初始化
        foreach (var temp in ConstHandler.ArrEventType)
        {
            // Every event starts in its trigger phase with the configured countdown.
            ResetEventTimer(temp);
        }

        //大盗和导演系统初始化
        event_Gang.gameObject.SetActive(false);
        event_Director.gameObject.SetActive(false);
    }
    #endregion

    #region update流程
    void Update()
    {
        //更新内部的全局计时器
        fTimerCreateCustomer += Time.deltaTime;
        if (fTimerCreateCustomer > fTargetTimeToCreateCustomer)
        {

            // Spawns about Ridership customers per minute; for example, a ridership of 30 gives 2
            // seconds, plus an integer jitter of −2 to 1, so 0 to 3, and the clamp then raises
            // anything below 0.1 to 0.1.
            fTargetTimeToCreateCustomer = 60 / GameDataMgr.Ins.Ridership();
            fTargetTimeToCreateCustomer += UnityEngine.Random.Range(-2, 2);//添加波动幅度
            // The upper bound is the value itself, so only the 0.1 floor has any effect.
            fTargetTimeToCreateCustomer = Mathf.Clamp(fTargetTimeToCreateCustomer, 0.1f, fTargetTimeToCreateCustomer);

            fTimerCreateCustomer = 0;
            CreateACustomer();
        }

        //更新每个事件定时器
        foreach (eEventType eventType in ConstHandler.ArrEventType)
        {
            int eventIndex = (int)eventType;

            // Whichever phase timer is positive decides the state, checked in the order exist,
            // cooldown, trigger; the active phase zeroes the other two, and if all three are zero
            // the event stays idle.
            bool bIsInTriggerTimer = eventTimer_trigger[eventIndex] > 0;
            bool bIsInExistTimer = eventTimer_existTime[eventIndex] > 0;
            bool bIsInCDTimer = eventTimer_CD[eventIndex] > 0;
            //事件存留状态
            if (bIsInExistTimer)
            {
                eventTimer_existTime[eventIndex] -= Time.deltaTime;
                eventTimer_trigger[eventIndex] = 0;
                eventTimer_CD[eventIndex] = 0;
                // When the exist time runs out, the event enters its close cooldown and listeners
                // are told it closed.
                if (eventTimer_existTime[eventIndex] < 0)//存活时间结束->冷却 仅服务类型事件
                {
                    var cfg = GetEventConfigDataByType(eventType);
                    eventTimer_existTime[eventIndex] = 0;
                    eventTimer_CD[eventIndex] = cfg.cd_close;
                    MsgMgr.Ins.Publish(GameMsg.Event_Close, eventType);
                }
            }
            //冷却状态
            else if (bIsInCDTimer)
            {
                eventTimer_existTime[eventIndex] = 0;
                eventTimer_trigger[eventIndex] = 0;
                eventTimer_CD[eventIndex] -= Time.deltaTime;
                // When the cooldown runs out, the trigger countdown is reloaded from config.
                if (eventTimer_CD[eventIndex] < 0)//冷却结束->触发状态
                {
                    var cfg = GetEventConfigDataByType(eventType);
                    eventTimer_trigger[eventIndex] = cfg.triggerTimer;
                    eventTimer_existTime[eventIndex] = 0;
                    eventTimer_CD[eventIndex] = 0;
                }
            }
            //事件触发状态
            else if (bIsInTriggerTimer)
            {
                eventTimer_existTime[eventIndex] = 0;
                eventTimer_trigger[eventIndex] -= Time.deltaTime;
                eventTimer_CD[eventIndex] = 0;

                // When the trigger countdown ends, the exist phase starts whether or not the roll
                // below succeeds, so a failed roll still waits out existTime and the cooldown.
                if (eventTimer_trigger[eventIndex] < 0)//触发状态到达
                {
                    var cfg = GetEventConfigDataByType(eventType);
                    eventTimer_trigger[eventIndex] = 0;
                    eventTimer_existTime[eventIndex] = cfg.existTime;
                    eventTimer_CD[eventIndex] = 0;

                    // For example, a triggerProb of 0.3 fires the event on about 30% of
                    // expirations.
                    if (UnityEngine.Random.value < cfg.triggerProb)
                    {
                        if (cfg.type == (int)eEventType.HideTip)//技师只触发浴场之内的
                        {
                            // Picks the wash or SPA area with equal odds, then a random room among
                            // those that have room data.
                            var tempArea = UnityEngine.Random.value < 0.5f ? area_wash : area_spa;
                            int roomID = tempArea.listRooms
                                .Where(a => GameDataMgr.Ins.GetRoomData(tempArea.ID, a.ID) != null)
                                .Select(a => a.ID).ToArray().GetRandomChild();

                            // A room ID of 0 skips the publish.
                            if (roomID != 0)
                                MsgMgr.Ins.Publish(GameMsg.Event_Trigger_Technician, (roomID, cfg));
                        }
                        else if (cfg.type == (int)eEventType.Director)//导演
                        {
                            event_Director.BeginEnterEvent();
                        }
                        else if (cfg.type == (int)eEventType.Gang)//流氓
                        {
                            event_Gang.BeginEnterEvent();
                        }
                        else
                        {
                            MsgMgr.Ins.Publish(GameMsg.Event_Trigger, (eventType, 0));
                        }
                    }
                }
            }
        }

        //失物刷新检测
        if (GameDataMgr.Ins.LostFound_RefreshTime < TimeHandler.Now)
        {
            GameDataMgr.Ins.LostFound_RefreshTime = TimeHandler.Now.AddMinutes(ConfigDataMgr.GlobalData.lostAndFoundInterval);
            GameDataMgr.Ins.UpdateLostProperty();
        }
    }
    #endregion

    #region  事件timer
    /// <summary>
    /// Linear scan over all event configs; returns null when no config matches the type.
    /// </summary>
    EventConfigData GetEventConfigDataByType(eEventType eventType)
    {
        foreach (var temp in ConfigDataMgr.Ins.getAllEventConfigData())
        {
            if (temp.type == (int)eventType)
            {
                return temp;
            }
        }

        return null;
    }
    //按照事件类型初始化计时器-》每次游戏开始
    void ResetEventTimer(eEventType eventType)
    {
        int eventIndex = (int)eventType;
        // Takes the first config of this type; the phase arrays are reset so the trigger phase
        // starts fresh.
        var cfg = ConfigDataMgr.Ins.getAllEventConfigData().FirstOrDefault(a => a.type == (int)eventType);
        eventTimer_trigger[eventIndex] = cfg.triggerTimer;
        eventTimer_existTime[eventIndex] = 0;
        eventTimer_CD[eventIndex] = 0;
    }
    //设置定时器为冷却，技师解雇可以调用
    public void SetEventCD(eEventType eventType, int nCD)
    {
        int eventIndex = (int)eventType;
        eventTimer_trigger[eventIndex] = 0;
        eventTimer_existTime[eventIndex] = 0;
        eventTimer_CD[eventIndex] = nCD;

        MsgMgr.Ins.Publish(GameMsg.Event_Close, eventType);
    }

    //判定事件是否激活 用于手动调用场合
    public bool IsShowEventBtn(eEventType eventType)
    {
        int eventIndex = (int)eventType;

        bool bIsInTriggerTimer = eventTimer_trigger[eventIndex] > 0;
        bool bIsInExistTimer = eventTimer_existTime[eventIndex] > 0;
        bool bIsInCDTimer = eventTimer_CD[eventIndex] > 0;

        // The button shows only during the exist phase.
        return !bIsInCDTimer && !bIsInTriggerTimer && bIsInExistTimer;
    }

    //获取进入服务类型事件的剩余存在时间, 用于手动调用的细节
    public float GetEventBtnRemainExistTime(eEventType eventType)
    {
        return eventTimer_existTime[(int)eventType];
    }
    #endregion
    #region 创建客人

    //靠统一方法执行循环相关, 和人数计数是一种方法
    void EnterCustomerFromQueue_Hall()
    {
        //浴场已达到自身设置的容量，busy
        if (CurCustomerCount >= GameDataMgr.Ins.GetBathMaxCustomerCount()) { return; }
        BaseMan man = DequeueAMan(queHall);
        if (man != null)
        {
            if (man is Customer cus)//如果是客人，注意人数
            {
                cus.BeginEnterBath();
                // Only customers are counted in the bath and in ridership; other men leaving the
                // hall queue are not.
                listCustomersInBath.Add(cus);
                GameDataMgr.Ins.AddStatistics(eStatisticsType.Ridership, 1);
            }
        }
    }

    void EnterCustomerFromQueue(eAreaType areaType)
    {
        // Area types at or above Hall are not handled by this loop.
        if (areaType >= eAreaType.Hall) return;

        BaseArea area = GetAreaFromType(areaType);
        if (!area) { return; }
        //服务区房间已达每个成员大于设置的容量，busy
        if (area.IsAreaFull) { return; }

        ManQueue queue = GetQueueFromType(areaType);
        if (queue)
        {
            var man = DequeueAMan(queue);
            if (man != null)
            {
                if (man is Customer cus)//如果是客人，注意人数 这里不增加发言
                {
                    cus.BeginEnterArea();
                }
            }
        }
    }

    //头队列的小人出队 如果头是导游或头失去排队状态都返回null
    BaseMan DequeueAMan(ManQueue queue)
    {
        // Only the head is checked; if it is not in the queue state, nobody is dequeued this tick,
        // even if others behind it are.
        var first = queue.Peek();
        if (first && first.CurFsmState == eFSMStateID.Customer_InQueue)
        {
            first = queue.Dequeue();
            foreach (var temp in queue.listMans)
            {
                // The remaining men re-request their slots so the line moves forward.
                temp.GoFrontQueuePos();
            }
            return first;
        }
        return null;
    }

    //客人离开
    public void LeaveCustomerFromBath(Customer customer)
    {
        // Leaving the bath only drops the customer from the capacity count; the object stays in
        // the scene.
        listCustomersInBath.Remove(customer);
    }

    //离开场景
    public void LeaveCustomerFromScene(Customer customer)
    {
        // Removes the customer from the scene list, releases its room through OnLeaveScene, then
        // returns it to the pool.
        listCustomersInScene.Remove(customer);
        customer.OnLeaveScene();
        UnitySingleton<ResMgr>.Ins.RecycleObj(customer.gameObject);
    }

    public void CreateACustomer(bool bIsInit = false)
    {
        if (bIsInit)//初始化时根据点的个数生成，然后移动到指定位置
        {
            foreach (var temp in listTransPt_CustomerInitBorn)
            {
                CreateACustomerAtPos(temp.position);
            }
        }
        else//随便生成
        {
            CreateACustomerAtPos(listTransPt_CustomerBorn.GetRandomChild().position);
        }
    }
    void CreateACustomerAtPos(Vector3 vecPos)
    {
        // Each spawn uses a random customer config for its prefab and ID.
        var cfg = ConfigDataMgr.Ins.getAllCustomerConfigData().GetRandomChild();
        GameObject obj = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(cfg.prefabName, transCustomerRoot, ResouceType.Man);
        if (obj != null)
        {
            var cus = obj.GetComponent<Customer>();
            //变为非路过类型的人
            var cus_pass = obj.GetComponent<Customer_Pass>();
            // A pooled object may still carry the passer-by component from earlier use, so it is
            // removed to make the object a normal customer.
            if (cus_pass)
            {
                Destroy(cus_pass);
            }

            // The position is set before Init so the customer starts at the spawn point.
            cus.ForceSetPosition(vecPos);
            cus.Init(this, cfg.ID);
            listCustomersInScene.Add(cus);
        }
    }

    //创建路过小人
    public void CreateAPassCustomer()
    {
        var cfg = ConfigDataMgr.Ins.getAllCustomerConfigData().GetRandomChild();
        GameObject obj = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(cfg.prefabName, transCustomerRoot, ResouceType.Man);

        if (obj != null)
        {
            // Passers-by keep their customer component disabled and are run by Customer_Pass on a
            // random path; they are not added to any customer list.
            obj.GetComponent<Customer>().EnableComponent(false);//禁用顾客逻辑组件
            var cus_pass = obj.GetOrAddComponent<Customer_Pass>();//换成路过逻辑模块

            var pass = paths_CustomerPass.GetRandomChild();
            cus_pass.Init(cfg, pass);
        }
    }

    //创建和销毁员工
    void CreateAWorker(int nWorkerID)
    {
        var cfg = ConfigDataMgr.Ins.getWorkerConfigData(nWorkerID, true);
        var obj = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(cfg.prefabName, transCustomerRoot, ResouceType.Man);

        var worker = obj.GetComponent<Worker>();
        worker.ForceSetPosition(transWorkerBorn.position);

        // Workers spawn at the single worker birth point and are tracked by ID in listWorkers.
        worker.Init(this, nWorkerID);
        listWorkers.Add(worker);
    }

    public void LeaveAWorkerFromScene(int nWorkerID)
    {
        for (int i = 0; i < listWorkers.Count; i++)
        {
            var temp = listWorkers[i];
            if (temp.ID == nWorkerID)
            {
                // Only the first worker with this ID is removed, and the method returns at once,
                // so removing inside the loop does not skip entries.
                listWorkers.Remove(temp);
                temp.OnLeaveScene();
                UnitySingleton<ResMgr>.Ins.RecycleObj(temp.gameObject);
                return;
            }
        }
    }
    #endregion
    #region 点位随机获取
    public Vector3 GetRandomPosInRect(MeshRenderer area)
    {
        // Uses half the bounds size around the renderer's transform position, not the bounds
        // centre; for example, a 10 by 6 area gives offsets of up to ±5 on X and ±3 on Z, with no
        // change in Y.
        float randomX = area.bounds.size.x / 2;
        float randomZ = area.bounds.size.z / 2;

        return area.transform.position + new Vector3(UnityEngine.Random.Range(-randomX, randomX), 0, UnityEngine.Random.Range(-randomZ, randomZ));
    }
    public Vector3 GetRandomPosInBath(eAreaType areaType)
    {
        var tempArae = areaType switch
        {
            eAreaType.Wash => patrolArea_wash,
            eAreaType.SPA => patrolArea_SPA,
            eAreaType.Game => patrolArea_game,
            eAreaType.Dining => patrolArea_Dining,
            _ => patrolArea_Dining,
        };

        if (tempArae != null)
        {
            return GetRandomPosInRect(tempArae);
        }
        // Returns a zero vector when the renderer is missing.
        return default;
    }
    #endregion

    #region 服务区构建
    //根据人员类型和区域类型设置点位
    public Vector3 EnterQueue_Area(BaseMan man, eAreaType areaType)
    {
        if (man.OwnQueue != null)
        {
            // A man who already has a queue is enqueued there again, ignoring areaType and the
            // unlock check.
            return man.OwnQueue.Enqueue(man);
        }

        if (!GameDataMgr.Ins.IsAreaUnlock(areaType))
        {
            // A locked area returns a zero vector, which callers treat as refusal.
            return default;
        }
        return GetQueueFromType(areaType).Enqueue(man);
    }

    //根据区域类型获取服务区
    public BaseArea GetAreaFromType(eAreaType areaType)
    {
        // Unknown types fall back to the hall area.
        return areaType switch
        {
            eAreaType.Wash => area_wash,
            eAreaType.SPA => area_spa,
            eAreaType.Game => area_game,
            eAreaType.Dining => area_dining,
            eAreaType.Office => area_offce,
            eAreaType.Hall => area_hall,
            _ => area_hall,
        };
    }

    /// <summary>
    /// 根据服务区类型获取队列
    /// </summary>
    public ManQueue GetQueueFromType(eAreaType areaType)
    {
        switch (areaType)
        {
            case eAreaType.Wash:
                return queWash;
            case eAreaType.SPA:
                return queSPA;
            case eAreaType.Game:
                return queGame;
            case eAreaType.Dining:
                return queDining;
            case eAreaType.Hall:
                return queHall;
        }
        // Office and any other type have no queue and return null.
        return null;
    }

    //获取浴场离开点
    public Transform GetCustomerLeavePt()
    {
        return listTransPt_CustomerLeave.GetRandomChild();
    }
    #endregion

    #region 金币特效
    void ShowGetGoldEff(Transform transEffPos)
    {
        // The gold effect appears 2 units above the given transform.
        ToolsMgr.ShowEffPoolObject(ConstHandler.ResName_Eff_Gold, transEffRoot, transEffPos.position + new Vector3(0, 2, 0), 3, 0, 1);
    }

    #endregion

    #region 工人状态获取与设置
    public bool IsWorkerBusy(int nWorkerID)
    {
        foreach (var temp in listWorkers)
        {
            if (temp.ID == nWorkerID)
            {
                return temp.bIsBusy;
            }
        }

        // An unknown worker ID counts as not busy.
        return false;
    }
    #endregion

    #region 失物相关
    /// <summary>
    /// 失物创建
    /// </summary>
    /// <param name="lostID">失物id</param>
    /// <param name="parent">失物父节点</param>
    /// <param name="nColor"></param>
    /// <param name="nTrait"></param>
    public void CreateLost(int lostID, Transform parent, int areaID, int nColor, int nTrait, eLostAndFoundType type)
    {
        // The pooled prefab name is built from the lost item ID.
        string lostPath = $"item_{lostID}";

        GameObject obj = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(lostPath, parent, ResouceType.LostAndFound);
        if (obj != null)
        {
            LostItem lost = obj.GetComponent<LostItem>();
            lost.SetInfo(areaID, lostID, nColor, nTrait, type);
            lost.transform.localPosition = Vector3.zero;
        }

        // The notifications are sent even if no object came from the pool.
        MsgMgr.Ins.Publish(GameMsg.Main_lost);
        UnitySingleton<RedDotMgr>.Ins.Notify(eRedDotType.LostAndFound);
    }

    /// <summary>
    /// 随机获取失物父节点和所在区
    /// </summary>
    public (Transform, int) LostsParent()
    {
        // Walks the area data in enumeration order with a counter starting at 1, processes only
        // entries whose key equals the counter, and stops after 4. For example, keys 1, 2 and 5
        // handle areas 1 and 2 but skip the third entry, since 5 is not 3.
        List<Transform> transLostsAreaList = new List<Transform>();
        List<int> areaIDList = new List<int>();
        //根据唯一一个区域的解锁状态来获取失物父节点
        int areaID = 1;
        foreach (var item in GameDataMgr.Ins.CurBathData.dicAreaData)
        {
            if (areaID == item.Key)
            {
                // The child array is indexed by area key minus 1.
                foreach (Transform point in transLostsArea[item.Key - 1])
                {
                    bool isNull = true;
                    foreach (var transChild in point)
                    {
                        // A point counts as free only when none of its children are active, so
                        // each point holds at most one visible item.
                        if (((Transform)transChild).gameObject.activeSelf)
                        {
                            isNull = false;
                            break;
                        }
                    }
                    if (isNull)
                    {
                        transLostsAreaList.Add(point);
                        areaIDList.Add(areaID);
                    }
                }
            }
            areaID++;
            if (areaID > 4) break;
        }
        if(transLostsAreaList.Count == 0)
        {
            // (null, 0) means there is no free point in any handled area.
            return (null, 0);
        }
        else
        {
            int r = UnityEngine.Random.Range(0, transLostsAreaList.Count);
            return (transLostsAreaList[r], areaIDList[r]);
        }
    }

    /// <summary>
    /// 清除失物
    /// </summary>
    public void CleanLost(LostItem lost)
    {
        UnitySingleton<ResMgr>.Ins.RecycleObj(lost.gameObject);
    }

    #endregion
    //根据ID获取场上的worker
    public Worker GetWorkerByID(int nID)
    {
        foreach (var worker in listWorkers)
        {
            if (worker.ID == nID)
            {
                return worker;
            }
        }

        return null;
    }

    //根据ID和区域获取场上的device
    public BaseDevice GetDeviceByID(int areaID, int nRoomID, int nDeviceID)
    {
        // The area config's type value selects which BaseArea to search.
        var areaCfg = Singleton<ConfigDataMgr>.Ins.getAreaConfigData(areaID, true);
        var area = GetAreaFromType((eAreaType)areaCfg.areaType);

        foreach (var room in area.listRooms)
        {
            if (room.ID == nRoomID)
            {
                foreach (BaseDevice device in room.listDevices)
                {
                    if (device.ID == nDeviceID)
                    {
                        return device;
                    }
                }
            }
        }

        return null;
    }

    //获取指定房间的设备是否损坏或脏污
    public bool IsRoomDeviceBroken(int areaID, int nRoomID)
    {
        var areaCfg = Singleton<ConfigDataMgr>.Ins.getAreaConfigData(areaID, true);
        var area = GetAreaFromType((eAreaType)areaCfg.areaType);

        bool bIsBroken = false;
        foreach (var room in area.listRooms)
        {
            if (room.ID == nRoomID)
            {
                foreach (var device in room.listDevices)
                {
                    // Stops at the first broken or dirty device in the matching room; an unknown
                    // room ID gives false.
                    if (device.IsBrokenOrDirty)
                    {
                        bIsBroken = true;
                        break;
                    }
                }
            }
            if (bIsBroken)
            {
                break;
            }
        }

        return bIsBroken;
    }
}
