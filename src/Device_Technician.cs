/*
 * Animates a technician attached to a device. BeginService switches between a service pose
 * (squatting in Wash areas, standing elsewhere) and plain standing. Update occasionally shows a
 * localized chat bubble and varies the idle pose. The technician shows a technician-event HUD when
 * an event names its device's room, and removes that HUD on a HideTip close message. Init must run
 * before the handlers or BeginService touch OwnDevice.
 */
using Tool.Database;
using UniRx;
using UnityEngine;

public class Device_Technician : MonoBehaviour
{
    Animator animator;

    public bool IsInService { get; private set; }

    public BaseDevice OwnDevice;
    BaseHUDItem hudEvent;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        // Only an active technician whose device's room ID matches the message's first item shows
        // the event HUD.
        MsgMgr.Ins.Subscribe<(int, EventConfigData)>(GameMsg.Event_Trigger_Technician, (a) =>
        {
            if (this.gameObject.activeSelf)
            {
                if (a.Item1 == OwnDevice.ownRoom.ID)
                {
                    hudEvent = HUDCanvas.SetHUDEvent(a.Item2, transform);
                }
            }
        }).AddTo(this);

        MsgMgr.Ins.Subscribe<eEventType>(GameMsg.Event_Close, (a) =>
        {
            if (this.gameObject.activeSelf)
            {
                if (a == eEventType.HideTip)
                {
                    if (hudEvent != null)
                    {
                        HUDCanvas.Recycle(hudEvent);
                        hudEvent = null;
                    }
                }
            }
        }).AddTo(this);
    }

    public void Init(BaseDevice device)
    {
        OwnDevice = device;
        BeginService(false);
    }
    /// <summary>
    /// fTimerDialog counts toward a 10-second chat roll. fTimerIdle counts toward
    /// fTimeToChangeIdle, which starts at 10 and is re-rolled after each idle check.
    /// </summary>
    float fTimerDialog;
    float fTimerIdle;
    float fTimeToChangeIdle = 10;
    public void BeginService(bool bService)
    {
        fTimerDialog = 0;
        IsInService = bService;
        if (animator != null)
        {
            if (OwnDevice.ownRoom.OwnArea.areaType == eAreaType.Wash)
            {
                animator.Play(bService ? ConstHandler.Anim_Technician_Service_Squat : ConstHandler.Anim_Stand);
            }
            else
            {
                animator.Play(bService ? ConstHandler.Anim_Technician_Service_Stand : ConstHandler.Anim_Stand);
            }
        }
    }

    private void Update()
    {
        fTimerDialog += Time.deltaTime;
        fTimerIdle += Time.deltaTime;
        // Every 10 seconds there is a 50% chance of a bubble, drawn from the working or idle
        // dialog IDs depending on IsInService. A missing config entry shows nothing.
        if (fTimerDialog > 10)
        {
            fTimerDialog = 0;
            if (Random.value < 0.5f)
            {
                DialogConfigData dialogConfigData;
                if (IsInService)
                {
                    dialogConfigData = ConfigDataMgr.Ins.getDialogConfigData(ConfigDataMgr.GlobalData.techniciandialogIDs_working.GetRandomChild());
                }
                else
                {
                    dialogConfigData = ConfigDataMgr.Ins.getDialogConfigData(ConfigDataMgr.GlobalData.techniciandialogIDs_idle.GetRandomChild());
                }
                if (dialogConfigData != null)
                {
                    HUDCanvas.SetHUDDialog(Localization.Get(dialogConfigData.dialog, true), transform);
                }
            }
        }
        if (fTimerIdle > fTimeToChangeIdle)
        {
            fTimerIdle = 0;
            // Integer Random.Range excludes its maximum, so the next wait is 10 to 19 seconds.
            fTimeToChangeIdle = Random.Range(10, 20);
            // Only the plain stand state is replaced, so a technician in a service pose or already
            // in a stand variant keeps playing it.
            if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == ConstHandler.Anim_Stand)
            {
                animator.Play(Random.value < 0.5f ? ConstHandler.Anim_Stand1 : ConstHandler.Anim_Stand2);
            }
        }
    }
}
