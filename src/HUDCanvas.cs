/*
 * Single canvas that spawns pooled head-up items over world objects and recycles them. Each Set
 * helper takes a prefab from the pool, registers it with its owner transform, moves it under its
 * sort-layer child and initializes its component. LateUpdate then scales the root with the camera,
 * moves items to follow their owners and recycles items whose owner is inactive. The static
 * instance is set in Awake, so every static call needs a HUDCanvas that has already awakened.
 */
using System;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class HUDCanvas : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Static instance set in Awake and used by all the static helpers.
    /// </summary>
    static HUDCanvas hudCanvas;
    public Transform transRoot;
    /// <summary>
    /// Maps each live item to the transform it tracks; only items in here can be recycled.
    /// </summary>
    Dictionary<BaseHUDItem, Transform> dicHUDItems = new Dictionary<BaseHUDItem, Transform>();

    private void Awake()
    {
        hudCanvas = this;
        canvasGroup = GetComponent<CanvasGroup>();
        Show(true);
    }

    public static void Show(bool bShow)
    {
        hudCanvas.canvasGroup.alpha = bShow ? 1 : 0;
    }

    private void LateUpdate()
    {
        float fCamSizeRate = UnitySingleton<GameMgr>.Ins.gameMainCamera.fCamSizeRate;
        // Scales the whole item root in X and Y by the main camera's size rate every frame.
        this.transRoot.localScale = new Vector3(fCamSizeRate, fCamSizeRate, 0);

        // Walks from the last entry to the first because Recycle may remove the entry being
        // visited.
        for (int i = dicHUDItems.Count - 1; i >= 0; i--)
        {
            var d = dicHUDItems.GetAtIndex(i);
            var hudItem = d.Key;
            var ownerTrans = d.Value;
            // Items with bHideWithOwner are recycled once their owner is inactive, and a progress
            // bar is stopped first.
            if (hudItem.bHideWithOwner && !ownerTrans.gameObject.activeSelf)
            {
                if (hudItem is HUDProgress progress)
                    progress.Stop();
                Recycle(hudItem);
            }
            else if (hudItem.bFollowOwnerAlways)
                hudItem.FolllowOwner(ownerTrans);
        }
    }

    public static void Recycle(BaseHUDItem hudItem)
    {
        // Untracked items are ignored, so recycling the same item a second time does nothing.
        if (hudCanvas.dicHUDItems.ContainsKey(hudItem))
        {
            hudCanvas.dicHUDItems.Remove(hudItem);
            UnitySingleton<ResMgr>.Ins.RecycleObj(hudItem.gameObject);
        }
    }

    static BaseHUDItem GetHUDRes(string strHUDRes, Transform transOwner)
    {
        var go = UnitySingleton<ResMgr>.Ins.GetInstantiateFromPool(strHUDRes, hudCanvas.transRoot, ResouceType.PrefabItem);
        var hudItem = go.GetComponent<BaseHUDItem>();
        hudCanvas.dicHUDItems[hudItem] = transOwner;

        // nSortLayer is the index of the transRoot child that acts as the item's layer. Placing
        // the item last under it makes it draw above the earlier items in that layer.
        var bgTrans = hudCanvas.transRoot.GetChild(hudItem.nSortLayer);
        if (bgTrans == null) bgTrans = hudCanvas.transRoot.GetChild(hudCanvas.transRoot.childCount -1);

        hudItem.transform.SetParent(bgTrans);
        hudItem.transform.SetAsLastSibling();
        return hudItem;
    }

    /// <summary>
    /// 进度条
    /// </summary>
    public static BaseHUDItem SetHUDProgress(Transform transOwner, float fTime, Action OnComplete = null)
    {
        var hudItem = GetHUDRes("HUDProgress", transOwner);
        if (hudItem is HUDProgress hudProgress)
        {
            // The wrapped callback runs the caller's OnComplete first, then returns the bar to the
            // pool.
            hudProgress.Init(fTime, () =>
            {
                OnComplete?.Invoke();
                Recycle(hudItem);
            });
        }

        return hudItem;
    }

    /// <summary>
    /// 替换设备上的十字修理图标
    /// </summary>
    public static BaseHUDItem SetHUDBroken(BaseDevice device, Transform transOwner)
    {
        BaseHUDItem hudItem = GetHUDRes("HUDBroken", transOwner);
        // If the prefab lacks the expected component, the item is returned without Init; the other
        // helpers follow the same pattern.
        if (hudItem is not HUDBroken hudBroken) return hudItem;

        hudBroken.Init(device);
        return hudItem;
    }

    /// <summary>
    /// 设置玩家头顶Dao白
    /// </summary>
    public static BaseHUDItem SetHUDDialog(string strDialog, Transform transOwner)
    {
        // A null dialog spawns nothing and returns null, so callers can pass a lookup result
        // directly.
        if(strDialog == null)
            return null;

        var hudItem = GetHUDRes("HUDDialog", transOwner);
        if (hudItem is not HUDDialog hudDialog) return hudItem;

        hudDialog.Init(strDialog);
        return hudItem;
    }

    /// <summary>
    /// 触发式事件图标
    /// </summary>
    public static BaseHUDItem SetHUDEvent(EventConfigData eventConfig, Transform transOwner)
    {
        var hudItem = GetHUDRes("HUDEvent", transOwner);
        if (hudItem is not HUDEvent hudEvent) return hudItem;

        hudEvent.Init(eventConfig);
        return hudItem;
    }

    /// <summary>
    /// 获得金币飘字
    /// </summary>
    public static BaseHUDItem SetHUDGetGold(double dbCount, Transform transOwner)
    {
        var hudItem = GetHUDRes("HUDGetGold", transOwner);
        var getGold = hudItem as HUDGetGold;
        getGold?.Init(dbCount);
        // Placed once at the owner and then left there, since LateUpdate only moves items that
        // have bFollowOwnerAlways set.
        hudItem.bFollowOwnerAlways = false;
        hudItem.FolllowOwner(transOwner);
        return hudItem;
    }

    /// <summary>
    /// 显示升级标识
    /// </summary>
    public static BaseHUDItem SetHUDLvlupFlag(BaseAreaRoom room,BaseDevice device, bool bIsLvlup, Transform transOwner)
    {
        var hudItem = GetHUDRes("HUDLvlupFlag", transOwner);
        // Stays on screen even when its owner is inactive.
        hudItem.bHideWithOwner = false;
        if (hudItem is not HUDLvlupFlag lvlupFlag) return hudItem;

        lvlupFlag.Init(room,device,bIsLvlup);
        return hudItem;
    }

    /// <summary>
    /// 建造区域标识
    /// </summary>
    public static BaseHUDItem SetHUDBuildFlag(BaseArea area, Transform transOwner)
    {
        var hudItem = GetHUDRes("HUDBuildFlag", transOwner);
        if (hudItem is not HUDBuildFlag hUDBuildFlag) return hudItem;

        hUDBuildFlag.Init(area);
        return hudItem;
    }

    /// <summary>
    /// 技师正在修理标识
    /// </summary>
    public static BaseHUDItem SetHUDWait(Transform transOwner)
    {
        // Plain marker with no Init; the caller keeps the returned item so it can recycle it
        // later.
        return GetHUDRes("HUDWait",transOwner);
    }

    /// <summary>
    /// 引导指针提示图标 
    /// </summary>
    public static BaseHUDItem SetHUDCursor(eCursorType type, int nAreaID, int nRoomID, int nDeviceID, Transform transOwner)
    {
        var hudItem = GetHUDRes("HUDCursor", transOwner);
        if (hudItem is not HUDCursor hUDCursor) return hudItem;

        hUDCursor.Init(type, nAreaID, nRoomID, nDeviceID);
        return hudItem;
    }

    /// <summary>
    /// 心情值变化提示
    /// </summary>
    /// <param name="bHappy">是否心情值上升</param>
    public static BaseHUDItem SetHUDMood(bool bHappy, int value, Transform transOwner)
    {
        var hudItem = GetHUDRes("HUDMood", transOwner);
        if (hudItem is not HUDMood hUDMood) return hudItem;

        hUDMood.Init(bHappy, value);
        return hudItem;
    }
}
