/*
 * Unlock or level-up marker for a room or device. It opens the matching form on click and fades in
 * or out on a global show/hide message.
 */
using DG.Tweening;
using Tool.Database;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class HUDLvlupFlag : BaseHUDItem
{
    public GameObject goUnlockFlag;
    public GameObject goLvlupFlag;
    public Image imgUnlockFlag;
    public Image imgLvlupFlag;

    BaseDevice device;
    BaseAreaRoom room;

    private void Awake()
    {
        // Subscribed once in Awake and tied to this object, so a pooled instance keeps listening
        // across reuses. Both images fade to 1 or 0 over 0.2.
        Singleton<MsgMgr>.Ins.Subscribe<bool>(GameMsg.HUDLvlupFlag_HideOrShow, (a) =>
        {
            float fAlpha = a ? 1 : 0;
            imgUnlockFlag.DOFade(fAlpha, 0.2f);
            imgLvlupFlag.DOFade(fAlpha, 0.2f);
        }).AddTo(this);
    }

    public void Init(BaseAreaRoom room, BaseDevice device, bool bIsLvlup)
    {
        this.room = room;
        this.device = device;

        goUnlockFlag.SetActive(!bIsLvlup);
        goLvlupFlag.SetActive(bIsLvlup);
    }
    public void OnClick()
    {
        // A device takes priority over a room when both are set.
        if (device != null)
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormDevice>(device.ownRoom.OwnArea.config.ID, device.ownRoom.config.ID, device.config.deviceID);
        else if (room != null)
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormBuildRoom>(room.OwnArea.ID, room.ID);
    }
}
