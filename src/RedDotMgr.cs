/*
 * Keeps red-dot badges in sync with game state: Initilize reflects over the public static methods
 * of RedDotChecks marked with RedDotCheckAttribute and stores each as the condition for its
 * red-dot type. UI items register the types they listen to, and Notify queues types for a refresh.
 * Update drains that queue one type per frame. For every item registered under the dequeued type,
 * it re-runs all of that item's conditions and shows the dot if any one passes. Initilize must run
 * before notifications, otherwise every check finds no condition and reports false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class RedDotMgr : UnitySingleton<RedDotMgr>
{
    // 红点条件
    public delegate bool RedDotCheckFunc(int nTarget);
    /// <summary>
    /// Keyed by the int value of eRedDotType, with one condition per type, since Initilize uses Add
    /// and a second method with the same type throws.
    /// </summary>
    private Dictionary<int, RedDotCheckFunc> dicRedDotCondition = new Dictionary<int, RedDotCheckFunc>();

    // 红点节点
    private Dictionary<int, List<RedDotItem>> dicRedDotObj = new Dictionary<int, List<RedDotItem>>();

    // 延时列队
    private Queue<eRedDotType> queueTask = new Queue<eRedDotType>();

    /// <summary>
    /// 初始化
    /// 扫描所有红点检查类
    /// 创建红点条件
    /// </summary>
    public void Initilize()
    {
        // Clearing first lets Initilize be called again without the duplicate-key exception from
        // Add.
        dicRedDotCondition.Clear();
        MethodInfo[] methodInfos = typeof(RedDotChecks).GetMethods(BindingFlags.Public | BindingFlags.Static); //拿到其下所有方法
        foreach (MethodInfo methodInfo in methodInfos)
        {
            //遍历反射 找到红点检查方法
            RedDotCheckAttribute redDotCheck = (RedDotCheckAttribute)methodInfo.GetCustomAttribute(typeof(RedDotCheckAttribute), false);
            // Only attributed methods become conditions, and CreateDelegate throws if an
            // attributed method's signature is not bool(int).
            if (redDotCheck != null)
            {
                //存入 dicRedDotCondition   红点类型  以及 其 绑定方法
                dicRedDotCondition.Add((int)redDotCheck.redDotType, (RedDotCheckFunc)Delegate.CreateDelegate(typeof(RedDotCheckFunc), methodInfo));
            }
        }
    }

    /// <summary>
    /// Processes at most one queued type per frame, so five queued types take five frames, and a
    /// type queued twice is refreshed twice.
    /// </summary>
    private void Update()
    {
        //检查队列是否有任务 （这里使用了列队）
        //当列表中任务大于0时 做一次检查
        if (queueTask.Count > 0)
        {
            //由于这里使用的列队 所以他会先取出第一个任务Dequeue 然后再通知红点那边检查出方法里该节点绑定的条件 Check后决定是否显示
            notify(queueTask.Dequeue());
        }
    }

    /// <summary>
    /// 一个节点监听多种红点信息 如苹果手机的APP Store一样 上面有很多小图标
    /// </summary>
    /// <param name="redDotTypes">注册的红点信息</param>
    /// <param name="item">注册的目标红点对象 对应的那个红点图标</param>
    public void RegisterRedDot(List<eRedDotType> redDotTypes, RedDotItem item)
    {
        for (int i = 0; i < redDotTypes.Count; i++)
        {
            // An item listening to several types is added to several lists, and registering the
            // same item again for a type adds it a second time.
            RegisterRedDot(redDotTypes[i], item);
        }
    }

    /// <summary>
    /// 去除监听
    /// </summary>
    public void UnRegisterRedDot(RedDotItem item)
    {
        //dicRedDotObj的Dictionary.Value是该红点类型下注册的所有节点
        //一个item对应一个红点的图标 并处理自身显示与否的条件依靠Check方法
        Dictionary<int, List<RedDotItem>>.Enumerator _enumerator = dicRedDotObj.GetEnumerator();
        while (_enumerator.MoveNext())
        {
            List<RedDotItem> _items = _enumerator.Current.Value;
            
            //若节点含 此item 那么移除此节点对应RedDotItem
            if (_items.Contains(item))
            {
                // List.Remove deletes only the first match, so an item added twice under one type
                // remains there once.
                _items.Remove(item);
            }
        }
    }

    /// <summary>
    /// 当要检查的红点类型为多个 则 检查每个类型是不是满足条件
    /// 没有为集合时 检查单一的红点
    /// </summary>
    public bool Check(List<eRedDotType> redDotTypes, int nTarget = int.MaxValue)
    {
        // Returns true on the first passing type, so later conditions are not invoked, and an
        // empty list yields false.
        for (int i = 0; i < redDotTypes.Count; i++)
        {
            if (Check(redDotTypes[i], nTarget))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查ConstHandler.ArrReddotType所有类型的红点 并通知
    /// 提供给外部调用
    /// </summary>
    public void NotifyAll()
    {
        // Only queues every type in ConstHandler.ArrReddotType; the checks run later from Update,
        // one type per frame.
        for (int i = 0; i < ConstHandler.ArrReddotType.Length; i++)
        {
            Notify(ConstHandler.ArrReddotType[i]);
        }
    }

    /// <summary>
    /// 异步通知红点节点状态变更
    /// 提供给外部调用
    /// </summary>
    public void Notify(params eRedDotType[] redDotTypes)
    {
        foreach (eRedDotType redDotType in redDotTypes)
        {
            queueTask.Enqueue(redDotType);
        }
    }

    /// <summary>
    /// 通知红点节点状态变更
    /// 检查后显示/关闭 红点节点
    /// </summary>
    /// <param name="redDotType"></param>
    private void notify(eRedDotType redDotType)
    {
        //注册的红点里包含此次红点类型 那么检查布尔 决定红点显示与要关闭
        if (dicRedDotObj.ContainsKey((int)redDotType))
        {
            for (int i = 0; i < dicRedDotObj[(int)redDotType].Count; i++)
            {
                //处理红点 每个能触发的红点类别都加进来了 那么就都执行一遍
                RedDotItem _item = dicRedDotObj[(int)redDotType][i];
                if (_item != null)
                {
                    //一个item 一个 红点图标可以包含多个种类的 红点信息
                    //检查每个类型的布尔值 只要其中某个满足 就显示红点图标
                    List<eRedDotType> _types = _item.GetRedDotTypes();
                    // Uses all of the item's own types, not only the notified one: an item
                    // listening to A and B shows its dot after an A notification if B's condition
                    // passes.
                    bool _canShow = Check(_types, _item.nTarget);
                    _item.Show(_canShow);
                }
            }
        }
    }

    private IEnumerator notifyAsync(eRedDotType redDotType)
    {
        yield return null; //延迟一帧

        //注册的红点里包含此次红点类型 那么检查布尔 决定红点显示与要关闭
        if (dicRedDotObj.ContainsKey((int)redDotType))
        {
            for (int i = 0; i < dicRedDotObj[(int)redDotType].Count; i++)
            {
                RedDotItem _item = dicRedDotObj[(int)redDotType][i];
                if (_item != null)
                {
                    List<eRedDotType> _types = _item.GetRedDotTypes();
                    bool _canShow = Check(_types, _item.nTarget);
                    _item.Show(_canShow);
                }
            }
        }
    }

    /// <summary>
    /// 注册红点节点
    /// </summary>
    private void RegisterRedDot(eRedDotType redDotType, RedDotItem item)
    {
        //当字典存在此种类型的红点 那么存入此种类型红点的节点对象数组里
        if (dicRedDotObj.ContainsKey((int)redDotType))
        {
            dicRedDotObj[(int)redDotType].Add(item);
        }
        else //否则新建并存入
        {
            List<RedDotItem> _items = new List<RedDotItem>();
            _items.Add(item);
            dicRedDotObj.Add((int)redDotType, _items);
        }
    }

    /// <summary>
    /// 检查类型 得到布尔
    /// </summary>
    /// <param name="redDotType">此次检查的类型</param>
    /// <param name="nTarget">所需条件</param>
    /// <returns></returns>
    private bool Check(eRedDotType redDotType, int nTarget)
    {
        // 检查红点类型是否存在
        // 然后检查此类型的红点布尔值
        return dicRedDotCondition.ContainsKey((int)redDotType) && dicRedDotCondition[(int)redDotType].Invoke(nTarget);
    }
}
