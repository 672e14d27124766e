/*
 * Defines the empty base type for grid item data and the slot component that UIItemGrid positions,
 * fills and selects. A slot shows its selection by toggling m_SelectOnObj and m_SelectOffObj and
 * keeps the data given by SetItemData. It also plays a scale or slide-in show animation staggered
 * by its sibling index.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
[Serializable]
public class UIItemData
{
}

public class UIItemSlot : DirtyNode
{
    public GameObject goBg;

    [HideInInspector]
    public GameObject m_SelectOnObj;
    [HideInInspector]
    public GameObject m_SelectOffObj;
    /// <summary>
    /// Position in the grid's pool, set by UIItemGrid. -1 marks a slot that was never assigned.
    /// </summary>
    [HideInInspector]
    public int nIndex = -1;
    /// <summary>
    /// Marks the slot to be closed up by UIItemGrid.DoSlotTopup, which clears the flag.
    /// </summary>
    [HideInInspector]
    public bool bTopUpTarget;

    private UIItemData m_ItemData;

    public enum ScaleSelectSpriteStyle
    {
        None,
        once,
        PingPong,
        Loop
    }

    private bool m_isSelected = false;

    public bool IsSelected
    {
        get
        {
            return m_isSelected;
        }
        set
        {
            // The visual hooks run on every assignment, even when the value is unchanged.
            if (value)
            {
                OnSelected();
            }
            else
            {
                UnSelected();
            }
            m_isSelected = value;
        }
    }

    public T GetItemData<T>() where T : UIItemData {
        // Returns null when no data is set or the data isn't a T.
        return m_ItemData as T;
    }

    protected void Awake()
    {
        if(m_SelectOnObj != null)
        {
            m_SelectOnObj.SetActive(false);
        }
        if(m_SelectOffObj != null)
        {
            m_SelectOffObj.SetActive(true);
        }
    }

    public void ResetItem()
    {
        IsSelected = false;
    }

    protected override void OnReset()
    {
        if (goBg != null)
        {
            goBg.transform.localScale = new Vector3(1, 1, 1);
        }

        // A slot that never got an index from the grid hides itself on reset.
        if (nIndex <= -1)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    public virtual void SetItemData(UIItemData itemData)
    {
        m_ItemData = itemData;
    }

    protected virtual void UnSelected()
    {
        if(m_SelectOnObj != null)
        {
            m_SelectOnObj.SetActive(false);
        }
        if(m_SelectOffObj != null)
        {
            m_SelectOffObj.SetActive(true);
        }
    }

    protected virtual void OnSelected()
    {
        if (m_SelectOnObj != null)
        {
            m_SelectOnObj.SetActive(true);
        }
        if (m_SelectOffObj != null)
        {
            m_SelectOffObj.SetActive(false);
        }
    }

    public virtual bool CanSelect()
    {
        return true;
    }

    public virtual void OnClickItem()
    {
        // The grid must be the slot's direct parent; otherwise a click does nothing.
        var grid = gameObject.transform.parent.GetComponent<UIItemGrid>();
        if (grid != null)
        {
            grid.SelectItemSlot(this);
        }
    }

    private Tween tweenShow;
    public void DoAnim(eSlotShowAnim slotMoveType)
    {
        switch (slotMoveType)
        {
            case eSlotShowAnim.Scale:
                // A running show tween is killed without jumping to its end, so the new one starts
                // from the values reset below.
                if (tweenShow != null && tweenShow.IsPlaying())
                {
                    tweenShow.Kill(false);
                }

                if (goBg != null)
                {
                    goBg.transform.localScale = Vector3.zero;


                    // Grows the background from 0 to 1 in 0.18 s, staggered by sibling order:
                    // sibling index 2 waits 0.12 s.
                    tweenShow = goBg.transform.DOScale(1, 0.18f).SetDelay((transform.GetSiblingIndex() + 1) * 0.04f);



                }
                break;
            case eSlotShowAnim.Move:
                if (tweenShow != null && tweenShow.IsPlaying())
                {
                    tweenShow.Kill(false);
                }
                // Snaps to x 1100 and slides to x 0 in 0.2 s, each sibling 0.05 s after the
                // previous. It ends at x 0 whatever x the grid had set.
                transform.localPosition = new Vector3(1100, transform.localPosition.y, transform.localPosition.z);
                tweenShow = transform.DOLocalMoveX(0, 0.2f).SetDelay(transform.GetSiblingIndex() * 0.05f);
                break;
        }

    }
}
