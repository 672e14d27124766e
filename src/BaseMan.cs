/*
 * Provides the shared base for a character that walks around the bath scene. Movement goes through
 * a NavMeshAgent and animation through Animator crossfades, and an FSMSystem is ticked every frame
 * once a subclass assigns it. Init records the owning Bath and config ID. MoveToTarget snaps the
 * agent to a valid height and sets a destination, then IsReachTarget or SetIdle stops it. Queue
 * and area entry ask the Bath for a queue slot or ask a BaseArea for a room, then walk to the
 * returned point. OnLeaveScene releases the room and clears every reference before the Bath
 * recycles the object.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.AI;

public class BaseMan : MonoBehaviour
{
    #region 组件
    public Transform transModelRoot = null;
    public bool IsWoman = false;
    public BaseArea ownArea = null;
    public BaseAreaRoom ownRoom = null;
    public BaseDevice ownDevice = null;
    [HideInInspector] public ManQueue OwnQueue = null;
    #endregion

    #region 对象池数据
    /// <summary>
    /// Nothing in this class assigns this field, so Update does nothing (no FSM tick, no idle swap)
    /// until a subclass sets it.
    /// </summary>
    protected FSMSystem fsmSys = null;
    public int ID = 0;
    public eAreaType PreOwnAreaType { get; set; }
    public eAreaType CurOwnAreaType { get; set; }
    #endregion

    #region 自身数据
    public Bath ownBath { get; protected set; }
    protected NavMeshAgent agent = null;
    protected Animator animator = null;
    #endregion

    #region 自身属性 只作为运动判定
    public float MoveSpeed 
    {
        get { return agent.speed; }
        set { agent.speed = value; }
    }
    public eFSMStateID CurFsmState
    {
        get { return fsmSys.CurrentFsmStateID; }
    }
    public bool IsMoving { get; private set; } = false;
    #endregion

    #region 自动变换站立动作
    /// <summary>
    /// The first idle swap happens after 10 seconds; after that the interval is re-rolled on every
    /// swap.
    /// </summary>
    private float fTimeToChangeIdle = 10;
    float fTimerChangeIdle = 0;
    #endregion

    #region 基础模块
    public virtual void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponentInChildren<Animator>();
    }
    public virtual void Init(Bath bath, int nConfigID)
    {
        ownBath = bath;
        ID = nConfigID;
    }
    public virtual void Update()
    {
        if (fsmSys != null)
        {
            fsmSys.OnUpdate();

            // This timer only advances while an FSM exists, so characters without one never change
            // their standing pose.
            fTimerChangeIdle += Time.deltaTime;
            if(fTimerChangeIdle > fTimeToChangeIdle)
            {
                fTimerChangeIdle = 0;
                // Both arguments are ints, so the integer overload applies and the next interval
                // is a whole number from 20 to 39 seconds.
                fTimeToChangeIdle = UnityEngine.Random.Range(20, 40);

                // Swaps only when layer 0 is in the plain stand state, so walking or service poses
                // are never interrupted; each variant then has a 25% chance (0.5 × 0.5) per
                // interval.
                if(animator.GetCurrentAnimatorStateInfo(0).shortNameHash == ConstHandler.Anim_Stand)
                {
                    //播放待机动画
                    if (UnityEngine.Random.value < 0.5f)
                    {
                        PlayAnim(UnityEngine.Random.value < 0.5f ? ConstHandler.Anim_Stand1 : ConstHandler.Anim_Stand2, 0.2f);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Gives the room its chance to drop this man before the references are cleared; clearing
    /// ownRoom first would skip that release.
    /// </summary>
    public virtual void OnLeaveScene()
    {
        if(ownRoom != null)
        {
            ownRoom.LeaveAMan(this);
        }

        ownRoom = null;
        OwnQueue = null;
        ownArea = null;
        ownBath = null;
        IsMoving = false;
    }
    #endregion

    #region 移动相关
    public void ForceSetPosition(Vector3 pos)
    {
        agent.Warp(pos);
    }
    public void PlayAnim(int animHash, float fFadeTime = 0.2f)
    { 
        animator.CrossFade(animHash, fFadeTime);
    }
    public virtual void MoveToTarget(Vector3 vecTarget, bool bChangeAnim = true)
    { 
        if(bChangeAnim)//如果需要修改待机动作
        { 
            int nAnimWalk = IsWoman ? ConstHandler.Anim_Walk_Woman : ConstHandler.Anim_Walk;
            // Speeds above 5 play the run clip whatever the gender; otherwise the walk clip
            // matching IsWoman is used.
            PlayAnim(MoveSpeed > 5f ? ConstHandler.Anim_Run : nAnimWalk, 0.01f);
        }

        //强制修改高度
        float fHeight = 0.1f;
        // Looks for the navmesh within 0.5 units of the current spot and warps onto its height, so
        // the agent starts on the mesh; if none is found it falls back to the fixed 0.1 height.
        NavMesh.SamplePosition(transform.position, out var hit, 0.5f, NavMesh.AllAreas);
        if (hit.hit)//在导航网格直接修改Y
            ForceSetPosition(new Vector3(transform.position.x, hit.position.y, transform.position.z));
        else// 否则使用默认高度
            ForceSetPosition(new Vector3(transform.position.x, fHeight, transform.position.z));

        //导航修改高度
        vecTarget = new Vector3(vecTarget.x, fHeight, vecTarget.z);
        // SetIdle leaves the agent stopped, so it must be released here or SetDestination would
        // not move it.
        agent.isStopped = false;
        agent.SetDestination(vecTarget);

        IsMoving = true;
    }

    //判定目的地是否到达
    public bool IsReachTarget(bool bSetIdleIfReach = true)
    {
        // This is a full 3D distance to the agent's destination, so any height gap between the
        // body and the target point counts toward it.
        bool bRes = Vector3.Distance(transform.position, agent.destination) < agent.stoppingDistance;
        if (bRes && bSetIdleIfReach)
        {
            SetIdle();
        }
        return bRes;
    }

    //让小人变为站立 服务点的小人闲置后直接挂机了
    public virtual void SetIdle()
    {
        PlayAnim(ConstHandler.Anim_Stand, 0.05f);

        // Stopping and clearing the path keeps the agent from drifting back toward the old
        // destination.
        agent.isStopped = true;
        agent.ResetPath();

        IsMoving = false;
    }
    #endregion

    #region 固定区都可以用
    //根据区域播放服务动作，并放到服务点的位置和朝向
    public virtual void SetServicePos()
    {
        switch (CurOwnAreaType)
        {
            case eAreaType.Wash:
                {
                    PlayAnim(ConstHandler.Anim_Sit);
                }
                break;
            case eAreaType.SPA:
                {
                    PlayAnim(ConstHandler.Anim_Lie_Back);
                }
                break;
            case eAreaType.Game:
                {
                    PlayAnim(ConstHandler.Anim_PlayGame);
                }
                break;
            case eAreaType.Dining:
                {
                    PlayAnim(ConstHandler.Anim_Eat);
                }
                break;
            default:
                PlayAnim(ConstHandler.Anim_Sit);
                break;
        }

        // Placement reads ownDevice, so a device must already be assigned or this call cannot
        // resolve a point.
        ServicePt pt = GetMyServicePtOfRoom();
        if (pt != null)
        {
            transform.rotation = pt.Rotation;
            ForceSetPosition(pt.Position);
        }
        // IsMoving is cleared without stopping the agent; the character is only warped into place.
        IsMoving = false;
    }

    //浴室内随机移动 方便排队和站立
    public void MoveRandomPtInBath(eAreaType areaType = eAreaType.Dining)
    {
        // Defaults to the dining patrol rectangle when no area type is given.
        MoveToTarget(ownBath.GetRandomPosInBath(areaType));
    }

    //走到自己排队的点
    public void MoveToAreaQueue(eAreaType areaType, bool bChangeAnim = true)
    {
        Vector3 dest = ownBath.GetQueueFromType(areaType).FindPos;
        MoveToTarget(dest, bChangeAnim);
    }
    //从前门按钮传入（前门在公共区域调用）根据区域类型, 获取在队排队点并移动
    public bool EnterAreaQueue(eAreaType areaType)
    {
        Vector3 dest = ownBath.EnterQueue_Area(this, areaType);
        // A zero vector is the signal that no slot was given, for example when the area is still
        // locked, so the man stays where he is.
        if (dest == default)
        {
            return false;
        }
        MoveToTarget(dest);
        return true;
    }

    public ServicePt GetMyServicePtOfRoom()
    {
        return ownDevice.GetPtOfMan(this);
    }

    //进入一个服务区分配服务点
    public bool EnterAreaIdlePt(eAreaType areaType)
    {
        BaseArea area = ownBath.GetAreaFromType(areaType);
        // The area decides the room; a null result means every room is full, and ownArea and
        // ownRoom are only written on success.
        BaseAreaRoom room = area.EnterAMan(this);
        if (room == null)
        {
            return false;
        }

        ownArea = area;
        ownRoom = room;
        // The target comes from ownDevice, which this method does not set itself.
        MoveToTarget(GetMyServicePtOfRoom().Position);
        return true;
    }
    #endregion

    #region 排队相关
    //分配服务室之后回到自己排的那个服务室的头队列
    public void GoFrontQueuePos()
    {
        if (OwnQueue)
        {
            // With OwnQueue already set, the Bath re-enqueues the man in that same queue and he
            // walks to his new slot.
            EnterAreaQueue(OwnQueue.areaType);
        }
    }

    public void DequeueOwnQueue()
    {
        // Only men still in the queue state leave it; others are ignored.
        if (CurFsmState == eFSMStateID.Customer_InQueue)
        {
            // The queue reference is kept locally so the remaining members can still be moved
            // forward even if the dequeue changes OwnQueue.
            ManQueue oldQueue = OwnQueue;
            if (OwnQueue.DequeueTargetMan(this))
            {
                foreach (var temp in oldQueue.listMans)
                {
                    // Everyone left in the queue re-requests a slot so the line closes the gap.
                    temp.GoFrontQueuePos();
                }
            }
        }
    }
    #endregion
}
