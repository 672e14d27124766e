/*
 * Lays out a pool of UIItemSlot objects, made of the template, its sibling slots and clones of the
 * template. Slots sit either on a fixed cell grid or stacked by each slot's own size. Each slot is
 * bound to the DataProvider entry with the same index. Assigning DataProvider calls RefreshSlots,
 * which also resizes this RectTransform to fit the content plus BottomPadding. SelectItem toggles
 * slot visuals, SelectItemSlot also raises the callbacks, and DoSlotTopup slides later slots up to
 * close the gap left by a flagged slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class UIItemGrid : MonoBehaviour
{
    public delegate void OnSelect(UIItemSlot selected);
    public delegate void OnSelectChange(UIItemSlot selected, UIItemSlot oldSelected);

    public UIItemSlot m_template;
    /// <summary>
    /// Horizontal fills rows of maxPerLine slots and wraps downward. Any other value fills columns
    /// of maxPerLine top to bottom and wraps rightward.
    /// </summary>
    public Arrangement mArrangement;
    public eSlotShowAnim slotMoveType;
    /// <summary>
    /// Slots per line. It must be positive, because the layout and the line count divide by it.
    /// </summary>
    public int maxPerLine;
    /// <summary>
    /// When true, each slot is placed after the previous one using that slot's own rect size
    /// instead of the fixed cell size.
    /// </summary>
    public bool bAllowDiffHeightSlot;

    public int BottomPadding;
    
    public ScrollRect scrollRect;

    private List<UIItemData> mDataList;

    [HideInInspector]
    private UIItemSlot mSelect;
    private List<UIItemSlot> mItemSlotList = new List<UIItemSlot>();
    [HideInInspector]
    public OnSelectChange _OnSelectChange;
    [HideInInspector]
    public OnSelect _OnSelect;
    private bool mAutoSelect;
    /// <summary>
    /// Index of the last selected slot, kept so RefreshSlots can reselect it when AutoSelect is on.
    /// -1 means none.
    /// </summary>
    private int mSelectIndex = -1;
    /// <summary>
    /// When true, RefreshSlots plays each visible slot's show animation.
    /// </summary>
    private bool mSlotMove=true;
    private GridLayoutGroup layoutGroup;
    private float cellWidth = 100;
    private float cellHeight = 100;

    protected void Awake()
    {
        // Without a template nothing is measured, and layoutGroup stays unset.
        if (null == m_template)
        {
            return;
        }

        layoutGroup = GetComponent<GridLayoutGroup>();

        if (null != layoutGroup)
        {
            // A GridLayoutGroup's cellSize takes precedence over the template's own rect, with the
            // template's scale applied either way.
            cellWidth = layoutGroup.cellSize.x * m_template.transform.localScale.x;
            cellHeight = layoutGroup.cellSize.y * m_template.transform.localScale.y;
        }
        else
        { 
            cellWidth = m_template.GetComponent<RectTransform>().rect.width * m_template.transform.localScale.x;
            cellHeight = m_template.GetComponent<RectTransform>().rect.height * m_template.transform.localScale.y;
        }

        // Sizes only the axis along a line: maxPerLine 4 with 100-wide cells gives width 400. The
        // other axis gets a placeholder of 100 until RefreshSlots sets the real size.
        if (mArrangement == Arrangement.Horizontal)
        {
            var addWidth = cellWidth * maxPerLine;
            GetComponent<RectTransform>().sizeDelta = new Vector2(addWidth, 100);
        }
        else
        {
            var addHeight = cellHeight * maxPerLine;
            GetComponent<RectTransform>().sizeDelta = new Vector2(100, addHeight);
        }
    }

    public bool AutoSelect
    {
        get
        {
            return mAutoSelect;
        }
        set
        {
            // Changing the mode drops the current selection and the remembered index, and turns
            // off the old slot's selected visuals.
            mAutoSelect = value;
            mSelectIndex = -1;
            SelectItem = null;
        }
    }


    public List<UIItemData> DataProvider
    {
        get
        {
            return mDataList;
        }
        set
        {
            // A null list hides every slot through RefreshSlots(0).
            mDataList = value;
            if (mDataList != null)
            {
                RefreshSlots(mDataList.Count);
            }
            else
            {
                RefreshSlots(0);
            }
        }
    }

    /// <summary>
    /// targetCount is how many slots to show. It may differ from the data count, and slots past the
    /// end of the data get null data.
    /// </summary>
    public virtual void RefreshSlots(int targetCount)
    {
        if (null == m_template)
        {
            return;
        }
        if (null != layoutGroup)
        {
            cellWidth = layoutGroup.cellSize.x * m_template.transform.localScale.x;
            cellHeight = layoutGroup.cellSize.y * m_template.transform.localScale.y;
        }
        else
        {
            cellWidth = m_template.GetComponent<RectTransform>().rect.width * m_template.transform.localScale.x;
            cellHeight = m_template.GetComponent<RectTransform>().rect.height * m_template.transform.localScale.y; 
        }

        // On first use the pool is seeded with the UIItemSlot children of the template's parent,
        // template included. If the template is the only one, the pool stays empty and the
        // template itself becomes slot 0 below.
        if (mItemSlotList.Count == 0)
        {
            List<UIItemSlot> allSlots = new List<UIItemSlot>();
            for(int i = 0; i < m_template.transform.parent.childCount; ++i)
            {
                UIItemSlot slot = m_template.transform.parent.GetChild(i).GetComponent<UIItemSlot>();
                if (slot != null)
                {
                    allSlots.Add(slot);
                }
            }

            if (allSlots.Count > 1)
            {
                mItemSlotList.AddRange(allSlots);
            }
        }

        // Walks every pooled slot, not just targetCount, so surplus slots get hidden; the pool
        // grows when targetCount is larger.
        int maxCount = Math.Max(targetCount, mItemSlotList.Count);
        float wholeSize = 0;
        for (int i = 0; i < maxCount; ++i)
        {
            UIItemSlot slot = null;
            UIItemSlot lastSlot = null;
            if (i < mItemSlotList.Count)
            {
                slot = mItemSlotList[i];
            }
            else
            {
                if (mItemSlotList.Count == 0)
                {
                    slot = m_template;
                }
                else
                {
                    // Extra slots are clones of the template under the same parent, named with the
                    // template's name and the index, e.g. Item(3).
                    slot = Instantiate(m_template, m_template.transform.parent, false);

                    slot.name = string.Format("{0}({1})", m_template.gameObject.name, i);
                }
                slot.ResetItem();
                mItemSlotList.Add(slot);
            }
            slot.nIndex = i;
            slot.gameObject.SetActive(i < targetCount);

            if (slot.gameObject.activeSelf)
            {
                // When targetCount exceeds the data count, or there is no data, the slot is shown
                // with null data.
                if (mDataList == null || mDataList.Count <= slot.nIndex)
                {
                    slot.SetItemData(null);
                }
                else
                {
                    slot.SetItemData(mDataList[slot.nIndex]);
                }
                slot.Dirty(true);

                if (bAllowDiffHeightSlot)
                {
                    // Slot 0 keeps its current position, and each later slot is placed against the
                    // previous pool slot.
                    if (i == 0)
                        lastSlot = null;
                    else
                        lastSlot = mItemSlotList[i - 1];

                    // In this mode Horizontal stacks slots downward by the previous slot's height,
                    // and other arrangements stack rightward by its width. The sizes are summed
                    // into wholeSize.
                    if (mArrangement == Arrangement.Horizontal)
                    {
                        if (lastSlot != null)
                        {
                            slot.transform.localPosition = new Vector3(0, lastSlot.transform.localPosition.y - lastSlot.GetComponent<RectTransform>().rect.height , 0);
                        }
                        wholeSize += slot.GetComponent<RectTransform>().rect.height;
                    }
                    else
                    {
                        if (lastSlot != null)
                        {
                            slot.transform.localPosition = new Vector3(lastSlot.transform.localPosition.x + lastSlot.GetComponent<RectTransform>().rect.width, 0, 0);
                        }
                        wholeSize += slot.GetComponent<RectTransform>().rect.width;
                    }
                }
                else
                {
                    if (mArrangement == Arrangement.Horizontal)
                    {
                        // With maxPerLine 4 and 100 by 100 cells, i = 6 gives column 2 and row 1,
                        // so x 200 and y 100. A pivot x above 0.5 mirrors x to -200, so rows grow
                        // leftward.
                        float x = (i % maxPerLine * cellWidth);
                        float y = (i / maxPerLine * cellHeight);
                        slot.transform.localPosition =  new Vector2((transform as RectTransform).pivot.x <= 0.5f ? x : -x, -y);
                    }
                    else
                    {
                        // i = 6 with maxPerLine 4 gives column 1 and row 2, so position (100,
                        // -200) for 100 by 100 cells.
                        float x = (i / maxPerLine * cellWidth);
                        float y = (i % maxPerLine * cellHeight);
                        slot.transform.localPosition = new Vector2(x, -y);
                    }
                }
                if (mSlotMove)
                {
                    slot.DoAnim(slotMoveType);
                }
            }
        }

        if (maxCount < mItemSlotList.Count)
        {
            for (int i = maxCount; i < mItemSlotList.Count; ++i)
            {
                mItemSlotList[i].gameObject.SetActive(false);
            }
        }
        else if (maxCount == 0)
        {
            // With no data and nothing pooled, the template is the only slot, so it is hidden.
            m_template.gameObject.SetActive(false);
        }

        // Line count rounds up from the data count, not from targetCount: 10 items at 4 per line
        // give 2 full lines plus 1, so 3.
        int dataCount = mDataList != null ? mDataList.Count : 0;
        int nLineCount = (dataCount / maxPerLine);
        if (dataCount % maxPerLine > 0)
        {
            nLineCount++;
        }

        float fGridWidth;
        float fGridHeight;
        // In the stacked mode the stacking axis uses the summed slot sizes, and the other axis
        // assumes maxPerLine fixed cells.
        if (bAllowDiffHeightSlot)
        {
            if (mArrangement == Arrangement.Horizontal)
            {
                fGridWidth = cellWidth * maxPerLine;
                fGridHeight = wholeSize;
            }
            else
            {
                fGridWidth = wholeSize;
                fGridHeight = cellHeight * maxPerLine;
            }
        }
        else
        {
            if (mArrangement == Arrangement.Horizontal)
            {
                // For example, 10 items at 4 per line with 100 by 100 cells give 400 by 300 before
                // BottomPadding.
                fGridWidth = cellWidth * maxPerLine;
                fGridHeight = cellHeight * nLineCount;
            }
            else
            {
                fGridWidth = cellWidth * nLineCount;
                fGridHeight = cellHeight * maxPerLine;
            }
        }
        // BottomPadding is added to the height in every arrangement.
        GetComponent<RectTransform>().sizeDelta = new Vector2(fGridWidth, fGridHeight + BottomPadding);
        // Restores the remembered selection, clamped to the last shown slot: index 7 with 5 shown
        // selects slot 4. This goes through SelectItemSlot, so the callbacks fire.
        if (mAutoSelect && mSelectIndex != -1 && targetCount > 0)
        {
            if (mSelectIndex >= targetCount)
            {
                mSelectIndex = targetCount - 1;
            }
            SelectItemSlot(mItemSlotList[mSelectIndex]);
        }
    }

    public List<UIItemSlot> getListSlot()
    {
        List<UIItemSlot> listSlot = new List<UIItemSlot>();
        foreach (UIItemSlot itemSlot in mItemSlotList)
        {
            if (itemSlot.gameObject.activeInHierarchy)
            {
                listSlot.Add(itemSlot);
            }
        }
        return listSlot;
    }

    public UIItemSlot SelectItem
    {
        get
        {
            return mSelect;
        }
        set
        {

            // A slot that refuses selection leaves the current selection untouched, while null
            // clears it.
            if (value != null && !value.CanSelect())
            {
                return;
            }
            // Assigning the slot that is already selected does nothing, so its visuals are not
            // applied again.
            if (mSelect != value)
            {
                if (mSelect != null)
                {
                    mSelect.IsSelected = false;
                }
                mSelect = value;
                if (mSelect != null)
                {
                    mSelect.IsSelected = true;
                    mSelectIndex = mSelect.nIndex;
                }
                else
                {
                    mSelectIndex = -1;
                }
            }
        }
    }



    public void SelectItemSlot(UIItemSlot selectItem)
    {
        // The callbacks receive mSelect rather than the argument, so a rejected slot reports the
        // unchanged selection. They fire even when nothing changed, with the change callback
        // before the select callback.
        UIItemSlot oldSelect = SelectItem;
        SelectItem = selectItem;
        if (_OnSelectChange != null)
        {
           _OnSelectChange(mSelect, oldSelect);
        }
        if (_OnSelect != null)
        {
            _OnSelect(mSelect);
        }
    }

    public void SelectItemSlot(int nIndex)
    {
        // Searches every descendant slot, inactive ones included, but only matches slots that are
        // active themselves and selectable. The first one with the given nIndex wins, and no match
        // does nothing.
        UIItemSlot[] items = transform.gameObject.GetComponentsInChildren<UIItemSlot>(true);
        for(int i = 0; i < items.Length; ++i)
        {
            if (items[i].gameObject.activeSelf)
            {
                if (items[i].CanSelect())
                {
                    if (items[i].nIndex == nIndex)
                    {
                        SelectItemSlot(items[i]);
                        return;
                    }
                }
            }
        }
    }

    public void SetSlotMove(bool bMove)
    {
        mSlotMove = bMove;
    }

    /// <summary>
    /// Running top-up animation. While it plays, further DoSlotTopup calls are ignored.
    /// </summary>
    private Sequence sequenceTopup;

    public bool IsTopuping => sequenceTopup != null && sequenceTopup.IsPlaying();

    public void DoSlotTopup(Action OnComplete)
    {
        // A call made while a top-up plays returns without invoking OnComplete.
        if (sequenceTopup != null && sequenceTopup.IsPlaying())
        {
            return;
        }

        // The first flagged slot in pool order is the one to close. Without one, or without a
        // later unflagged slot, OnComplete runs at once.
        var targetSlot = mItemSlotList.FirstOrDefault(a => a.bTopUpTarget);

        if (targetSlot == null)
        {
            OnComplete?.Invoke();
            return;
        }

        // The next slot is the first one in pool order with a higher index that is not itself
        // flagged.
        var nextSlot = mItemSlotList.FirstOrDefault(a =>
            a.nIndex > targetSlot.nIndex && (!a.bTopUpTarget));

        if (nextSlot == null)
        {
            OnComplete?.Invoke();
            return;
        }
        
        

        // The flag is cleared before animating, so the next call moves on to another flagged slot.
        targetSlot.bTopUpTarget = false;

        // Distance that brings nextSlot up to targetSlot's height: target at y -100 and next at y
        // -200 give +100.
        var moveValueY = targetSlot.transform.localPosition.y - nextSlot.transform.localPosition.y;


        sequenceTopup = DOTween.Sequence();
        foreach (var t in mItemSlotList)
        {
            if (t.nIndex >= nextSlot.nIndex)
            {
                // Every slot from nextSlot's index onward, hidden ones included, moves by the same
                // amount relative to where it is, in parallel over 0.2 seconds.
                sequenceTopup.Join(t.transform.DOLocalMoveY(moveValueY, 0.2f).SetRelative());
            }
        }

        sequenceTopup.OnComplete(() =>
        {
            OnComplete?.Invoke();
        });

    }
}
