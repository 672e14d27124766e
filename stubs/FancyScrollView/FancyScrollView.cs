// Stands in for FancyScrollView's views: FancyScrollView<TItemData, TContext>, FancyScrollView<TItemData>,
// FancyScrollRect and Scroller. UpdateContents makes one cell from CellPrefab per item (re-using the
// cells of earlier updates) under cellContainer, or the view itself when none is set. A blank cell
// prefab stands for the blank prefab of the cell class paired with the item's data class.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FancyScrollView
{
    public abstract class FancyScrollView<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        /// <summary>The distance between neighbouring cells in the position handed to UpdatePosition.</summary>
        [SerializeField] protected float cellInterval = 0.2f;
        /// <summary>The position of the first cell.</summary>
        [SerializeField] protected float scrollOffset = 0.5f;
        [SerializeField] protected Transform cellContainer = default;

        readonly List<FancyCell<TItemData, TContext>> listCell = new List<FancyCell<TItemData, TContext>>();

        protected abstract GameObject CellPrefab { get; }

        protected IList<TItemData> ItemsSource { get; set; } = new List<TItemData>();

        protected TContext Context { get; } = new TContext();

        /// <summary>Shows itemsSource: cell i gets UpdateContent(itemsSource[i]); spare cells are hidden.</summary>
        protected virtual void UpdateContents(IList<TItemData> itemsSource)
        {
            ItemsSource = itemsSource;
            Refresh();
        }

        protected virtual void Refresh()
        {
            Transform parent = cellContainer != null ? cellContainer : transform;
            while (listCell.Count < ItemsSource.Count)
            {
                var prefab = CellPrefab.GetComponent<FancyCell<TItemData, TContext>>() != null ? CellPrefab : BlankCellPrefab(ItemsSource[listCell.Count]);
                var cell = Instantiate(prefab, parent).GetComponent<FancyCell<TItemData, TContext>>();
                cell.SetContext(Context);
                cell.Initialize();
                listCell.Add(cell);
            }
            for (int i = 0; i < listCell.Count; i++)
            {
                var cell = listCell[i];
                bool bShow = i < ItemsSource.Count;
                cell.gameObject.SetActive(bShow);
                if (!bShow)
                    continue;
                cell.UpdateContent(ItemsSource[i]);
                cell.UpdatePosition(scrollOffset + i * cellInterval);
            }
        }

        /// <summary>A blank cell prefab (its art is missing) stands for the blank prefab of the cell class paired
        /// with the item's data class (XxxData -> Xxx, or the cell that keeps an XxxData).</summary>
        GameObject BlankCellPrefab(TItemData item)
        {
            var cellType = item == null ? null : BlankPrefab.PairedWith(typeof(FancyCell<TItemData, TContext>), item.GetType());
            var prefab = cellType == null ? null : Resources.Load<GameObject>(cellType.Name);
            if (prefab == null || prefab.GetComponent<FancyCell<TItemData, TContext>>() == null)
                throw new InvalidOperationException(CellPrefab.name + " has no " + typeof(FancyCell<TItemData, TContext>).Name + " component");
            return prefab;
        }
    }

    public abstract class FancyScrollView<TItemData> : FancyScrollView<TItemData, NullContext>
    {
    }

    /// <summary>A vertical list: cell i sits i * CellSize below the top of the content.</summary>
    public abstract class FancyScrollRect<TItemData, TContext> : FancyScrollView<TItemData, TContext>
        where TContext : FancyScrollRectContext, new()
    {
        /// <summary>The height of one cell: the cell prefab's height unless a subclass says otherwise.</summary>
        protected virtual float CellSize => CellPrefab.transform is RectTransform rect ? rect.sizeDelta.y : 0;

        protected override void Refresh()
        {
            Context.fCellInterval = cellInterval;
            Context.fScrollOffset = scrollOffset;
            Context.fCellSize = CellSize;
            base.Refresh();
        }
    }

    /// <summary>The scroller of a view; nothing scrolls here, so the count of items it is told changes nothing.</summary>
    public class Scroller : UIBehaviour
    {
        public void SetTotalCount(int totalCount) { }
    }
}
