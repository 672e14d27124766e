/*
 * Answers, through the shared Instance, whether a touch or screen point lies over UI, in three
 * ways. It can check a finger id through the EventSystem, raycast every registered raycaster at a
 * position, or raycast only one canvas's GraphicRaycaster. Each check returns true as soon as at
 * least one hit is found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickIsOverUI
{
    public static ClickIsOverUI Instance = new ClickIsOverUI();

    /// <summary>
    /// 检测某个手指是否在UI上
    /// </summary>
    public bool IsPointerOverUIObject(int fingerID)
    {
        return EventSystem.current.IsPointerOverGameObject(fingerID);
    }

    /// <summary>
    /// 检测鼠标左键点击位置是否在UI上
    /// </summary>
    public bool IsPointerOverUIObject(Vector2 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        // A hit from any registered raycaster counts, physics raycasters included.
        return results.Count > 0;
    }

    /// <summary>
    /// 检测mousePosition上是否有指定的UI
    /// </summary>
    public bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = screenPosition;
        // Only this canvas's GraphicRaycaster is queried, so UI on other canvases does not count.
        var graphicRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();

        graphicRaycaster.Raycast(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
