/*
 * Guide pointer icon that remembers an area, room and device. It opens the matching form on click
 * and removes itself after 3.
 */
using DG.Tweening;
using UnityEngine;
using Tool.Database;
using UnityEngine.UI;

public class HUDCursor : BaseHUDItem
{
    private eCursorType type;
    private int nAreaID;
    private int nRoomID;
    private int nDeviceID;

    private Timer timer;

    public void Init(eCursorType type, int nAreaID, int nRoomID, int nDeviceID)
    {
        this.type = type;
        this.nAreaID = nAreaID;
        this.nRoomID = nRoomID;
        this.nDeviceID = nDeviceID;

        // Re-initializing destroys the earlier Cursor-named timer before creating a new 3-second
        // removal timer.
        if (timer != null)
            UnitySingleton<TimerMgr>.Ins.DestroyTimer(eTimerName.Cursor);

        timer = UnitySingleton<TimerMgr>.Ins.CreateTimer(eTimerName.Cursor,3f, () =>
        {
            HUDCanvas.Recycle(this);

        },false);
    }

    public void OnClick()
    {
        // OtherTask and Guide open no form; every type recycles the cursor after the switch.
        switch (type)
        {
            case eCursorType.LvlupDevice:
                UnitySingleton<FormMgr>.Ins.pushPopForm<FormDevice>(nAreaID, nRoomID, nDeviceID);
                break;
            case eCursorType.BulidRoom:
                UnitySingleton<FormMgr>.Ins.pushPopForm<FormBuildRoom>(nAreaID, nRoomID);
                break;
            case eCursorType.BuildArea:
                UnitySingleton<FormMgr>.Ins.pushPopForm<FormBuildRoom>(nAreaID, 0);
                break;
            case eCursorType.OtherTask:   //其他任务
                break;
            case eCursorType.Guide:   //引导
                break;
        }

        HUDCanvas.Recycle(this);
    }
}
