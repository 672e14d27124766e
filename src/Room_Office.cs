/*
 * Office room on a floor. On Awake it gathers the ServicePt components under transOfficeIdlePt as
 * office idle points, and it makes goWorkerMgrEntry clickable to open the FormOwnWorker popup.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 挂载在每一层的职工办公室
/// </summary>
public class Room_Office : BaseAreaRoom
{
    /// <summary>
    /// 待机点挂点
    /// </summary>
    public Transform transOfficeIdlePt;
    /// <summary>
    /// 职员管理入口
    /// </summary>
    public GameObject goWorkerMgrEntry;

    /// <summary>
    /// 所有的服务点办公室待机点
    /// </summary>
    public List<ServicePt> listOfficeIdlePt = new List<ServicePt>();

    protected override void Awake()
    {
        base.Awake();

        transOfficeIdlePt.GetComponentsInChildren(listOfficeIdlePt);
        // A ColliderClick is added if absent, so clicks on the entry always reach OnEntryClick.
        goWorkerMgrEntry.GetOrAddComponent<ColliderClick>().SetClickListener(OnEntryClick);
    }

    private void OnEntryClick()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormOwnWorker>();
    }
}
