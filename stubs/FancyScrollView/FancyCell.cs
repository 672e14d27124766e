// Stands in for FancyScrollView's cells: FancyCell<TItemData, TContext>, FancyCell<TItemData> and
// FancyScrollRectCell, which the view fills with its context and an item.
using UnityEngine;

namespace FancyScrollView
{
    public abstract class FancyCell<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        /// <summary>The context of the view that made this cell.</summary>
        protected TContext Context { get; private set; }

        public virtual void SetContext(TContext context) => Context = context;

        /// <summary>Called once, after the view made this cell and handed it the context.</summary>
        public virtual void Initialize()
        {
        }

        public abstract void UpdateContent(TItemData itemData);

        /// <summary>position is the cell's place in the view, 0 to 1 across the viewport.</summary>
        public abstract void UpdatePosition(float position);
    }

    public sealed class NullContext
    {
    }

    public abstract class FancyCell<TItemData> : FancyCell<TItemData, NullContext>
    {
    }

    public abstract class FancyScrollRectCell<TItemData, TContext> : FancyCell<TItemData, TContext>
        where TContext : FancyScrollRectContext, new()
    {
        public override void UpdatePosition(float position) =>
            UpdatePosition(position, (position - Context.fScrollOffset) / Context.fCellInterval * Context.fCellSize);

        /// <summary>Places the cell localPosition below the top of the content (a vertical list).</summary>
        protected virtual void UpdatePosition(float normalizedPosition, float localPosition) =>
            transform.localPosition = new Vector3(0, -localPosition, 0);
    }

    /// <summary>What a FancyScrollRect hands its cells so they can place themselves.</summary>
    public class FancyScrollRectContext
    {
        internal float fCellInterval = 1;
        internal float fScrollOffset;
        internal float fCellSize;
    }
}
