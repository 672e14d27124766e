/*
 * Scroll view that builds its cells from a serialized prefab. UpdateData hands the items to the
 * cells, then sets the scroller's item count to match.
 */
using System.Collections.Generic;
using FancyScrollView;
using UnityEngine;
using UnityEngine.UI;

public class UIGridAnimFancy : FancyScrollView<UIItemDataFancy>
{
    [SerializeField] Scroller scroller = default;
    [SerializeField] GameObject cellPrefab;

    protected override GameObject CellPrefab => cellPrefab;

    public void UpdateData(IList<UIItemDataFancy> items)
    {
        UpdateContents(items);
        scroller.SetTotalCount(items.Count);
    }
}
