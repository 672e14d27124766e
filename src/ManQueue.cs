/*
 * Keeps an ordered line of BaseMan for one area and maps each slot index to a world position and
 * rotation along the child waypoints of this transform. Enqueue, Dequeue and DequeueTargetMan edit
 * listMans and set or clear each man's OwnQueue. Update watches the count and, when it changes,
 * re-paths customers still heading for this area's queue. Capacity comes from game data per area
 * and is refreshed on the Queue_MaxCountChange message, and slot results are cached in
 * dictionaries, with slots 0 to 19 filled in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using DG.Tweening;

/// <summary>
/// 排队的人排队逻辑
/// </summary>
public class ManQueue : MonoBehaviour
{
    public eAreaType areaType;
    Transform[] listWayPoint;
    /// <summary>
    /// Count seen in the previous Update. It starts at 0, so a queue that already holds people at
    /// the first Update triggers one re-path.
    /// </summary>
    int nPreManCount;

    /// <summary>
    /// 排头的位置
    /// </summary>
    public Vector3 PosHead => transform.position;
    /// <summary>
    /// 当前人数
    /// </summary>
    public int CurManCount => listMans.Count;
    /// <summary>
    /// 排队的朝向
    /// </summary>
    public Vector3 QueueDirection => transform.forward.normalized;
    /// <summary>
    /// 在顾客入口，需要返回的转入位置
    /// </summary>
    public Vector3 FindPos => GetQueuePosByIndex(CurManCount);

    /// <summary>
    /// Stays 1 until RefreshMaxCount runs in Awake; IsQueueFull compares CurManCount against it.
    /// </summary>
    public int MaxQueueLength { get; private set; } = 1;
    public List<BaseMan> listMans { get; private set; } = new List<BaseMan>();
    /// <summary>
    /// 排队目标就是自己的人员放进这个里面
    /// </summary>
    public List<BaseMan> listMansTargetIsSelf { get; private set; } = new List<BaseMan>();

    /// <summary>
    /// Caches from slot index to position and rotation. Entries are computed once and never
    /// removed, so waypoints moved later keep their old cached slots.
    /// </summary>
    private Dictionary<int, Vector3> dicPosistion = new Dictionary<int, Vector3>();
    private Dictionary<int, Quaternion> dicRotation = new Dictionary<int, Quaternion>();
    private List<GameObject> listPreviewGos = new List<GameObject>();
    /// <summary>
    /// Distance between neighbouring slots along the waypoint path, in world units.
    /// </summary>
    public float fQueueSpace = 0.1f;

    private void Awake()
    {
        // Re-reads the capacity whenever the max-count message is published; the subscription ends
        // with this component.
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Queue_MaxCountChange, () =>
        {
            RefreshMaxCount();
        }).AddTo(this);

        // Init runs first because every slot lookup reads listWayPoint.
        Init();
        RefreshMaxCount();
    }
    private void Update()
    {
        //如果队伍人数变化了则通知自己队伍中的人做出路径变化
        if (nPreManCount != CurManCount)
        {
            // Only customers still walking to this area's queue are re-pathed. Here
            // MoveToAreaQueue is passed false, unlike the true used when a customer first heads
            // for the queue.
            foreach (var man in UnitySingleton<GameMgr>.Ins.CurBath.listCustomersInScene)
            {
                if (man.CurFsmState == eFSMStateID.Customer_FindAreaQueue && man.targetAreaType == areaType)
                {
                    man.MoveToAreaQueue(areaType, false);
                }
            }
        }
        nPreManCount = CurManCount;
    }

    private void Init()
    {
        // Child transforms, not this one, become the waypoints the slots are laid along.
        transform.GetChildrenTransformWithOutSelf(out listWayPoint);

        //初始化最大人数范围内的位置信息
        for (int i = 0; i < 20; i++)
        {
            // Fills slots 0 to 19 up front; higher indices are computed and cached on first use.
            dicPosistion[i] = GetQueuePosByIndex(i);
        }

        for (int i = 0; i < 20; i++)
        {
            dicRotation[i] = GetRotationByIndex(i);
        }
    }
    /// <summary>
    /// 刷新每个队列的可排最大人数
    /// </summary>
    private void RefreshMaxCount()
    {
        // Hall is fixed at 10 and any area not listed gets 10000; the four named areas read their
        // capacity from game data.
        switch (areaType)
        {
            case eAreaType.Wash:
                MaxQueueLength = Singleton<GameDataMgr>.Ins.Capacity(eRoomPropertyType.QueueWash);
                break;
            case eAreaType.SPA:
                MaxQueueLength = Singleton<GameDataMgr>.Ins.Capacity(eRoomPropertyType.QueueSPA);
                break;
            case eAreaType.Game:
                MaxQueueLength = Singleton<GameDataMgr>.Ins.Capacity(eRoomPropertyType.QueueGame);
                break;
            case eAreaType.Dining:
                MaxQueueLength = Singleton<GameDataMgr>.Ins.Capacity(eRoomPropertyType.QueueDining);
                break;
            case eAreaType.Hall:
                MaxQueueLength = 10;
                break;
            default:
                MaxQueueLength = 10000;
                break;
        }
    }

    /// <summary>
    /// 进队
    /// </summary>
    public Vector3 Enqueue(BaseMan man)
    {
        // A full queue returns Vector3.zero to a newcomer and neither adds him nor sets OwnQueue,
        // so check IsQueueFull first to tell this from a real slot.
        if (IsQueueFull && !listMans.Contains(man)) return default;

        // A man already in line keeps his current index and is not added twice, so calling Enqueue
        // again just returns his slot position. A newcomer takes the index equal to the count
        // before adding.
        int nIndex = listMans.Count;
        if (listMans.Contains(man))
        {
            nIndex = IndexOfMan(man);
        }
        else
        {
            listMans.Add(man);
        }
        var vPos = GetQueuePosByIndex(nIndex);

        // Joining sets both the queue back-reference and the man's current area.
        man.OwnQueue = this;
        man.CurOwnAreaType = areaType;
        return vPos;
    }

    /// <summary>
    /// 出队
    /// </summary>
    public BaseMan Dequeue()
    {
        // Removing the head moves everyone up one index, and Update then sees the count change.
        if (listMans.Count <= 0) return null;

        BaseMan man = listMans[0];
        listMans.Remove(man);
        man.OwnQueue = null;

        return man;
    }
    public bool DequeueTargetMan(BaseMan man)
    {
        // Removes a man from any place in line; it returns false and changes nothing if he is not
        // in it.
        if (listMans.Count <= 0) return false;
        if (!listMans.Contains(man)) return false;
        listMans.Remove(man);
        man.OwnQueue = null;
        return true;
    }
    /// <summary>
    /// 某一个人的队伍位置
    /// </summary>
    /// <returns>找不到返回-1</returns>
    public int IndexOfMan(BaseMan man) => listMans.IndexOf(man);

    /// <summary>
    /// 查看队列最前面的人，但不出队
    /// </summary>
    public BaseMan Peek()
    {
        if (listMans.Count <= 0) return null;

        return listMans[0];
    }


    /// <summary>
    /// 队列是是否满了
    /// </summary>
    public bool IsQueueFull => CurManCount >= MaxQueueLength;

    /// <summary>
    /// 根据队列索引返回对应的队列当前排列坐标
    /// </summary>
    private Vector3 GetQueuePosByIndex(int nIndex)
    {
        //尝试从字典里面获取，增加效率
        if (Application.isPlaying && dicPosistion.TryGetValue(nIndex, out var vPos)) return vPos;

        // Walks the waypoint segments: each segment holds floor(length / fQueueSpace) slots, and
        // the index is reduced by that count until it fits. With spacing 0.1 and a first segment
        // of 0.35, there are 3 slots, so index 2 lies 0.2 along it and index 5 lies 0.2 along the
        // second segment. With no waypoints the result is Vector3.zero.
        vPos = Vector3.zero;
        int nRealIndex = nIndex;
        for (int i = 0; i < listWayPoint.Length; i++)
        {
            Vector3 vDir = Vector3.zero;
            float fLength;
            if (i < listWayPoint.Length - 1)
            {
                fLength = Vector3.Distance(listWayPoint[i].position, listWayPoint[i + 1].position);
                vDir = (listWayPoint[i + 1].position - listWayPoint[i].position).normalized;
            }
            else
            {
                // The last waypoint starts an open segment 100 units long, facing opposite its
                // forward, so indices past the earlier segments continue from it.
                fLength = 100;
                vDir = -listWayPoint[i].forward; //最后一个排队中点的朝向刚好相反
            }
            
            var nSlotCount = Mathf.FloorToInt(fLength / fQueueSpace);
            if (nRealIndex <= nSlotCount)
            {
                vPos = listWayPoint[i].position + vDir * (fQueueSpace * nRealIndex);
                break;
            }
            nRealIndex -= nSlotCount;
        }
        // Stores the result even outside play mode, although the cache is read only while playing.
        dicPosistion[nIndex] = vPos;
        return vPos;
    }

    /// <summary>
    /// 根据排队索引返回坐标的朝向
    /// </summary>
    public Quaternion GetRotationByIndex(int nIndex)
    {
        // Uses the same segment walk as the position lookup but returns the rotation of the
        // waypoint that starts the segment, so all slots on one segment share it. This cache is
        // read in every mode.
        if (dicRotation.TryGetValue(nIndex, out var rot)) return rot;

        rot = Quaternion.identity;
        int nRealIndex = nIndex;
        for (int i = 0; i < listWayPoint.Length; i++)
        {
            float fLength;
            if (i < listWayPoint.Length - 1)
            {
                fLength = Vector3.Distance(listWayPoint[i].position, listWayPoint[i + 1].position);
            }
            else
            {
                fLength = 100;
            }

            var nSlotCount = Mathf.FloorToInt(fLength / fQueueSpace);
            if (nRealIndex <= nSlotCount)
            {
                rot = listWayPoint[i].rotation;
                break;
            }
            nRealIndex -= nSlotCount;
        }
        dicRotation[nIndex] = rot;
        return rot;
    }

    /// <summary>
    /// 打开建筑时通知这个打开队列最大值的预览
    /// </summary>
    public void ShowQueueMaxCountPreview(bool bShow)
    {
        if (bShow)
        {
            // Places one preview quad per slot up to the current capacity. Each quad is lifted
            // 0.05 above its slot, turned 90 degrees about local x and scaled to 0.88.
            for (int i = 0; i < MaxQueueLength; i++)
            {
                var pos = GetQueuePosByIndex(i);
                GameObject go = UnitySingleton<ResMgr>.Ins.GetResourceInstantiate(ConstHandler.ResName_QueuePreviewQuad, transform, ResouceType.PrefabItem);
                go.transform.SetParent(transform);
                go.transform.position = pos;
                go.transform.position += new Vector3(0, 0.05f, 0);
                go.transform.localRotation = Quaternion.Euler(90,0,0);
                go.transform.localScale = new Vector3(0.88f, 0.88f, 0.88f);
                listPreviewGos.Add(go);
            }
        }
        else
        {
            // Destroys every preview from the end and empties the list, so the next show starts
            // from none.
            for (int i = listPreviewGos.Count-1; i >= 0; i--)
            {
                DestroyImmediate(listPreviewGos[i]);
            }
            listPreviewGos.Clear();
        }
    }
}
