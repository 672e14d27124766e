/*
 * Moves a passer-by along a path. Init shows the first model child, hides a second one if present,
 * starts the walk animation and hands the path to the path mover. Reaching the end of the path
 * recycles the object through ResMgr.
 */
using UnityEngine;

public class Customer_Pass : PathMover_Customer, IPathMoverOwner
{
    Tool.Database.CustomerConfigData config;
    Animator anim;
    public void Init(Tool.Database.CustomerConfigData config, BasePath defaultPath)
    {
        this.config = config;
        var transModelRoot = transform.GetChild(0);
        transModelRoot.GetChild(0).gameObject.SetActive(true);
        if (transModelRoot.childCount > 1)
        {
            transModelRoot.GetChild(1).gameObject.SetActive(false);
        }
        anim = GetComponentInChildren<Animator>();
        anim.Play(ConstHandler.Anim_Walk);

        InitPathMover(defaultPath);
    }

    public void OnPathMsg(ePathMsgType msg, object param = null)
    {
        switch (msg)
        {
            case ePathMsgType.BeginMove:
                break;
            case ePathMsgType.ReachEndOfPath:
                ResMgr.Ins.RecycleObj(gameObject);
                break;
        }
    }
    /// <summary>
    /// Speed reads config, so Init must have run before it is used.
    /// </summary>
    public float Speed => config.baseMoveSpeed;
    #region 实现基接口
    public PathMover pathMover { get; set; }
    #endregion
}
