/*
 * Batches refreshes: Dirty marks the node, and LateUpdate then calls the overridable OnReset at
 * most once per frame. With isRightNow, OnReset runs at once and the mark is cleared.
 */
using UnityEngine;

public class DirtyNode : MonoBehaviour
{
    protected bool mDirty = true;    //设置脏数据标记

    public virtual void Dirty(bool isRightNow = false)
    {
        mDirty = true;
        if (isRightNow)
        {
            OnReset();
            mDirty = false;
        }
    }

    private void LateUpdate()
    {
        if (mDirty)
        {
            mDirty = false;
            OnReset();
        }
    }

    protected virtual void OnReset()
    {
    }
}
