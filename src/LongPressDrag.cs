/*
 * Lets a control be dragged after a short hold, while sharing the gesture with a ScrollRect.
 * Pressing starts a timer in Update. If the pointer is held past fStartTime with no drag event,
 * drag mode begins and OnDrag moves transDragTarget by the pointer's offset in canvas space. If
 * the pointer moves first, drags go to scroll instead until the drag ends. OnPointerUp or
 * OnEndDrag leave drag mode and raise OnEndDragAction.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LongPressDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,  IDragHandler, IEndDragHandler, IBeginDragHandler
{
    /***********时间 *************/

    // 开始拖动需要的按压时长
    private const float fStartTime = 0.05f;

    private float fStartTimer = 0f;

    /**********拖动 多控*******************/

    public Transform transDragTarget;

    public System.Action OnBeginDragAction;
    public System.Action OnEndDragAction;

    // 同时任控件的滚动
    public ScrollRect scroll;
    public bool bCanDragScroll { get; set; } = true;
    
    /**********拖动 多控 end*******************/

    // I方法状态 ！ 真 为 手指按下  ！(手指移动)
    private bool bIsDown = false;
    // 被I方法确认能担起拖动的时长 
    private bool bBeginDrag = false;
    // 拖动状态
    private bool bIsDraging = false;

    private Vector2 vecStartLocalPos = Vector2.zero;
    private Vector2 vecPointerStartScreenPos = Vector2.zero;

    private RectTransform rectCanvas;

    private void Awake()
    {
        vecStartLocalPos = (Vector2)transDragTarget.localPosition;
    }

    #region   check 其中一个是否 可以开始拖动，不能则归零
    void Update()
    {
        if (bIsDown && !bBeginDrag)
        {
            // A drag event before the hold time keeps the timer at zero, so the gesture stays with
            // the scroll view until OnEndDrag clears bIsDraging.
            if (bIsDraging)
            {
                // 已经移动了，那就重置校验
                fStartTimer = 0f;
                return;
            }
            fStartTimer += Time.deltaTime;
            // At 60 frames per second each frame adds about 0.0167, so drag mode starts on about
            // the fourth held frame, once the total passes 0.05.
            if (fStartTimer > fStartTime)
            {
                BeginDrag();
            }
        }
    }

    private void BeginDrag()
    {
        bBeginDrag = true;
        fStartTimer = 0f;
        // 抛出事件给 来用
        OnBeginDragAction?.Invoke();
    }

    private void EndDrag()
    {
        bBeginDrag = false;
        OnEndDragAction?.Invoke();
    }

    #endregion

    #region 进入 +  抬起

    // 进入
    public void OnPointerDown(PointerEventData eventData)
    {
        bIsDown = true;
        vecStartLocalPos = (Vector2)transDragTarget.localPosition;
        vecPointerStartScreenPos = eventData.position;
    }

    // 抬起
    public void OnPointerUp(PointerEventData eventData)
    {
        bIsDown = false;
        if (bBeginDrag)
        {
            EndDrag();
        }
    }
    #endregion

    #region  拖动

    // 拖动 -- 对 transDragTarget 做物理移动
    public void OnDrag(PointerEventData eventData)
    {
        bIsDraging = true;
        if (bBeginDrag)
        {
            Vector2 vecPointerLocalPos = new Vector2();
            Vector2 vecPointerStartLocalPos = new Vector2();
            // 得到鼠标坐标点 投射到 画布上的 匹配坐标
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GameMgr.Ins.uiCanvas.transform as RectTransform,
                eventData.position, GameMgr.Ins.uiCamera, out vecPointerLocalPos);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GameMgr.Ins.uiCanvas.transform as RectTransform,
                vecPointerStartScreenPos, GameMgr.Ins.uiCamera, out vecPointerStartLocalPos);
            // 差值
            Vector2 _vecPointerOffsetPos = vecPointerLocalPos - vecPointerStartLocalPos;
            // 最终差值 = transform 差值
            transDragTarget.localPosition = vecStartLocalPos + _vecPointerOffsetPos;
            return;
        }
        else
        {
          
                // Before drag mode starts, movement scrolls the list when bCanDragScroll allows
                // it.
                if (scroll != null&& bCanDragScroll)
                {
                    scroll.OnDrag(eventData);
                }
                    
            
        }
    }

    #endregion

    #region  同时滚动
    /// <summary>
    /// The start and end of a drag go to the scroll view whether or not drag mode is on.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (scroll != null&& bCanDragScroll)
        {
            scroll.OnBeginDrag(eventData);
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // Clearing bIsDraging lets the next press run its hold timer again.
        bIsDraging = false;
        if (bBeginDrag)
        {
            EndDrag();
        }
        
        if (scroll != null&& bCanDragScroll)
        {
            scroll.OnEndDrag(eventData);
            return;
        }
    }
    #endregion
}
