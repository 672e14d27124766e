/*
 * Drives one bath customer through a visit. Init resets the customer and sets it looking for the
 * Hall queue, and the public Begin, Find, Leave and PayGold methods either switch fsmSys to
 * another state or send the agent to a point in the bath. Route choice follows the fixed order in
 * OrderTargetArea and uses two per-visit records: the set of areas already serviced, and a
 * per-area count of queue checks. An area whose count reaches 2 is no longer picked.
 * IsCanLeaveBath reads the same records, and ChangeBathrobe swaps which of two model children is
 * shown and which Animator is driven.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;
using Tool.Database;
using UniRx;
using UnityEngine;

public class Customer : BaseMan
{
    public CustomerConfigData config;
    public eAreaType targetAreaType;

    GameObject goNormal;
    GameObject goBathrobe;
    Animator animNormal;
    Animator animBathrobe;

    /// <summary>
    /// Fixed visiting order. Route lookups compare positions in this array, so an area's index
    /// decides whether it counts as earlier or later than the current one.
    /// </summary>
    static eAreaType[] OrderTargetArea = new eAreaType[]
        {
                eAreaType.Hall,
                eAreaType.Wash,
                eAreaType.SPA,
                eAreaType.Game,
                eAreaType.Dining
        };
    /// <summary>
    /// Queue-check count per area, keyed by the eAreaType cast to int. Route choice skips an area
    /// once its count reaches 2, and IsCanLeaveBath returns true once every unlocked service area
    /// has reached 2.
    /// </summary>
    public Dictionary<int, int> dicAreaQueueCheckTimes = new Dictionary<int, int>();
    /// <summary>
    /// Areas where this customer has been served during the current visit. Init clears it.
    /// </summary>
    public HashSet<eAreaType> hashServicedArea = new HashSet<eAreaType>();

    public override void Awake()
    {
        base.Awake();

        // With only one model child, goBathrobe falls back to the same object as goNormal, so both
        // Animator fields hold the same component.
        goNormal = transModelRoot.GetChild(0).gameObject;
        goBathrobe = transModelRoot.childCount > 1 ? transModelRoot.GetChild(1).gameObject : transModelRoot.GetChild(0).gameObject;
        animNormal = goNormal.GetComponent<Animator>();
        animBathrobe = goBathrobe.GetComponent<Animator>();
    }
    public override void Init(Bath bath, int nConfigID)
    {
        base.Init(bath, nConfigID);

        // Init restores the enabled component, the agent and the street model without animation,
        // so a customer that ran Init before starts from the same visuals.
        EnableComponent(true);
        ChangeBathrobe(false, false);

        config = ConfigDataMgr.Ins.getCustomerConfigData(nConfigID);
        MoveSpeed = GameDataMgr.Ins.GetCustomerMoveSpeed(config.ID);

        // The state machine is built on the first Init only and kept afterwards. Each Init just
        // resets its state to finding the Hall queue.
        if (fsmSys == null)
        {
            fsmSys = new FSMSystem_Customrer(this);
        }
        fsmSys.ChangeState(eFSMStateID.Customer_FindAreaQueue, eAreaType.Hall);

        // Route records are per visit, so they are cleared here. Otherwise a reused customer would
        // skip areas it was served in earlier.
        dicAreaQueueCheckTimes.Clear();
        hashServicedArea.Clear();
    }
    public void EnableComponent(bool bEnable)
    {
        this.enabled = bEnable;
        agent.enabled = bEnable;
    }
    public void BeginEnterBath()
    {
        fsmSys.ChangeState(eFSMStateID.Customer_Dress_Enter, eAreaType.Wash);
    }
    public void ChangeBathrobe(bool bIsBathrobe, bool bPlayAnim = true)
    {
        // With animation, the dress clip starts at once. The relative 360° spin runs from 0.4 s to
        // 0.8 s and swaps the model when it completes, while the timer at 0.4 s spawns the effect
        // and starts a 0.8-unit jump lasting 0.5 s.
        float effTime = 0.4f;
        if (bPlayAnim)
        {
            PlayAnim(ConstHandler.Anim_Dress, 0.2f);

            transModelRoot.DOLocalRotate(new Vector3(0, 360, 0), effTime, RotateMode.FastBeyond360).SetRelative(true).SetDelay(0.4f).OnComplete(() =>
            {
                // Each branch deactivates first and activates second, so when both fields point at
                // a single model that object still ends up visible.
                if (bIsBathrobe)
                {
                    animator = animBathrobe;
                    goNormal.SetActive(false);
                    goBathrobe.SetActive(true);
                }
                else
                {
                    animator = animNormal;
                    goBathrobe.SetActive(false);
                    goNormal.SetActive(true);
                }
            });
            // AddTo ties the timer to this object, so it is disposed if the customer is destroyed
            // before it fires.
            ToolsMgr.Timer(effTime, () =>
            {
                ToolsMgr.ShowEffPoolObject(ConstHandler.ResName_Eff_Build_Device, this.transform, transform.position + new Vector3(0, 1, 0), 2, 0.1f, 1.3f);

                transModelRoot.DOLocalJump(new Vector3(0, 0, 0), 0.8f, 1, 0.5f, false).SetRelative(true);
            }).AddTo(this);
        }
        else
        {
            // Same model swap as in the tween callback, applied immediately.
            if (bIsBathrobe)
            {
                animator = animBathrobe;
                goNormal.SetActive(false);
                goBathrobe.SetActive(true);
            }
            else
            {
                animator = animNormal;
                goBathrobe.SetActive(false);
                goNormal.SetActive(true);
            }
        }
    }
    public void BeginEnterArea()
    {
        fsmSys.ChangeState(eFSMStateID.Customer_FindIdleServicePt);
    }
    public void LeaveArea()
    {
        // ownArea must be set. The area is told first, then both area and room links are dropped.
        ownArea.LeaveACustomer(this);
        ownArea = null;
        ownRoom = null;
    }

    public void FindBathExit()
    {
        MoveToTarget(ownBath.transBathExit.position);
    }
    public void FindBathDressPt_Enter()
    {
        MoveToTarget(ownBath.transPt_Dress_Enter.position);
    }
    public void FindBathDressPt_Exit()
    {
        MoveToTarget(ownBath.transPt_Dress_Exit.position);
    }
    public void LeaveBath()
    {
        ownBath.LeaveCustomerFromBath(this);
    }
    public void FindSceneLeavePt()
    {
        MoveToTarget(ownBath.GetCustomerLeavePt().position);
    }
    /// <summary>
    /// Credits dbGold to the player's gold and shows the gold effect and HUD. It then counts the
    /// service toward the income task, the served-customer task and the global served total.
    /// </summary>
    public void PayGold(double dbGold)
    {
        GameDataMgr.Ins.Gold += dbGold;
        MsgMgr.Ins.Publish(GameMsg.Bath_ShowGetGoldEff, this.transform);

        HUDCanvas.SetHUDGetGold(dbGold, transform);
        GameDataMgr.Ins.SetTaskProgressByType(eTaskType.GetIncome, dbGold);
        GameDataMgr.Ins.SetTaskProgressByType(eTaskType.ServeCustomer);
        GameDataMgr.Ins.ServiceCustomerCount++;
    }
    /// <summary>
    /// Returns the first area after curAreaType in OrderTargetArea whose bath queue is not full,
    /// ignoring the serviced and check-count records, or eAreaType.Null if there is none. Example:
    /// from Game, only Dining is examined.
    /// </summary>
    public eAreaType GetNextAreaQueueIsNotFull(eAreaType curAreaType)
    {
        int curIndex = OrderTargetArea.IndexOf(curAreaType);
        for (int i = 0; i < OrderTargetArea.Length; i++)
        {
            if (i > curIndex)
            {
                if (!ownBath.GetQueueFromType(OrderTargetArea[i]).IsQueueFull)
                {
                    return OrderTargetArea[i];
                }
            }
        }
        return eAreaType.Null;
    }
    /// <summary>
    /// Returns the first later area that is not serviced and has been checked fewer than 2 times.
    /// Example: from Wash, with SPA serviced and Game checked twice, the result is Dining, and Null
    /// if Dining also fails.
    /// </summary>
    eAreaType GetNextOrderArea(eAreaType curAreaType)
    {
        int curIndex = OrderTargetArea.IndexOf(curAreaType);
        for (int i = 0; i < OrderTargetArea.Length; i++)
        {
            eAreaType areaType = OrderTargetArea[i];
            if (i > curIndex)
            {
                if (!hashServicedArea.Contains(areaType) &&
                    (!dicAreaQueueCheckTimes.TryGetValue((int)areaType, out int times) || times < 2))
                {
                    return OrderTargetArea[i];
                }
            }
        }
        return eAreaType.Null;
    }

    /// <summary>
    /// Walks backward from curAreaType and collects each earlier area except Hall that is
    /// unserviced and checked fewer than 2 times, then picks one at random. Example: from Game, the
    /// candidates are SPA and Wash.
    /// </summary>
    eAreaType GetPreNotServicedArea(eAreaType curAreaType)
    {
        int curIndex = OrderTargetArea.IndexOf(curAreaType);
        List<eAreaType> listPreAreaType = new List<eAreaType>();
        for (int i = curIndex; i >= 0; i--)
        {
            eAreaType areaType = OrderTargetArea[i];
            if (areaType != eAreaType.Hall)
            {
                if (i < curIndex)
                {
                    if (!hashServicedArea.Contains(areaType) &&
                        (!dicAreaQueueCheckTimes.TryGetValue((int)areaType, out int times) || times < 2))
                    {
                        listPreAreaType.Add(areaType);
                    }
                }
            }
        }
        return listPreAreaType.GetRandomChild();
    }

    public void FindNextTargetArea(eAreaType curAreaType)
    {
        eAreaType nextTargetAreaType;
        eAreaType preType = GetPreNotServicedArea(curAreaType);
        eAreaType nextType = GetNextOrderArea(curAreaType);
        if (preType != eAreaType.Null && nextType != eAreaType.Null)
        {
            //50%机率去上一个没去过并且没到达排队限制的区域，否则去更远的区域
            nextTargetAreaType = Random.value < 0.5f ? preType : nextType;
        }
        else
        {
            // With only one direction available, that direction is taken.
            nextTargetAreaType = (preType != eAreaType.Null) ? preType : nextType;
        }
        if (nextTargetAreaType != eAreaType.Null)
        {
            fsmSys.ChangeState(eFSMStateID.Customer_FindAreaQueue, nextTargetAreaType);
        }
        else
        {
            // With no earlier or later candidate left, the customer goes to change and exit.
            fsmSys.ChangeState(eFSMStateID.Customer_Dress_Exit);
        }
    }

    /// <summary>
    /// Returns true when every unlocked service area has been serviced, or when every unlocked one
    /// has been queue-checked at least twice. Locked areas are ignored, so with none unlocked both
    /// tests pass.
    /// </summary>
    public bool IsCanLeaveBath()
    {
        bool bAllServiced = true;
        {
            foreach (var item in ConstHandler.ArrServiceAreaType)
            {
                if (GameDataMgr.Ins.IsAreaUnlock(item))
                {
                    if (!hashServicedArea.Contains(item))
                    {
                        bAllServiced = false;
                    }
                }
            }
        }

        bool bAllQueueChecked = true;
        {
            foreach (var item in ConstHandler.ArrServiceAreaType)
            {
                if (GameDataMgr.Ins.IsAreaUnlock(item))
                {
                    // A missing entry counts as not yet checked.
                    if (!dicAreaQueueCheckTimes.ContainsKey((int)item))
                    {
                        bAllQueueChecked = false;
                    }
                    else
                    {
                        if (dicAreaQueueCheckTimes.TryGetValue((int)item, out int times))
                        {
                            if (times < 2)
                            {
                                bAllQueueChecked = false;
                            }
                        }
                    }
                }
            }
        }

        return bAllServiced || bAllQueueChecked;
    }
}
