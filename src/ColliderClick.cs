/*
 * Turns a mouse click on this object's collider into a call to the listener set with
 * SetClickListener. OnMouseDown records where the press began. OnMouseUpAsButton fires only if the
 * pointer moved at most 20 pixels and is over no UI, checked for the mouse and for the first
 * touch.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider))]
public class ColliderClick : MonoBehaviour
{
    private System.Action OnClick { get; set; }

    private Vector2 downMousePos = Vector2.zero;

    /// <summary>
    /// 设置点击监听
    /// </summary>    
    public void SetClickListener(System.Action OnClick)
    {
        this.OnClick = OnClick;
    }

    void OnMouseDown()
    {
        downMousePos = Input.mousePosition;
    }

    void OnMouseUpAsButton()
    {
        //点击偏移大于20 不处理点击
        if (Vector2.Distance(downMousePos, Input.mousePosition) > 20f) return;

        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return;
            }
        }
        OnClick?.Invoke();
    }
}
