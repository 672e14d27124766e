using System;
using System.Collections.Generic;
using FancyScrollView;
using UnityEngine;

/// <summary>
/// Scrolling list of UISlotFancy cells; the click callbacks reach the cells through the context.
/// </summary>
public class UIGridFancy : FancyScrollRect<UIItemDataFancy, UIContext>
{
    [SerializeField] GameObject cellPrefab = default;

    protected override GameObject CellPrefab => cellPrefab;

    public void UpdateData(IList<UIItemDataFancy> items)
    {
        UpdateContents(items);
    }

    public void OnCellClicked(Action<int> callback)
    {
        Context.OnCellClicked = callback;
    }

    public void OnCellClicked_Data(Action<UIItemDataFancy> callback)
    {
        Context.OnCellClicked_Data = callback;
    }
}
