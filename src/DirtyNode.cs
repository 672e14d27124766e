using UnityEngine;

public class DirtyNode : MonoBehaviour
{
    protected bool mDirty = true;    //设置脏数据标记

    public virtual void Dirty(bool isRightNow)
    {
        mDirty = true;
        if (isRightNow)
        {
            OnReset();
            mDirty = false;
        }
    }

    protected virtual void OnReset()
    {
    }
}
