/*
 * Context shared with scroll-rect cells: click callbacks and a selected index that starts at -1.
 */
using UnityEngine;
using FancyScrollView;
using UnityEngine.UI;

public class UIContext : FancyScrollRectContext
{
    public System.Action<int> OnCellClicked;
    public System.Action<UIItemDataFancy> OnCellClicked_Data;
    public int SelectedIndex = -1;
}
