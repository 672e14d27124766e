/*
 * Runs the director event. BeginEnterEvent places the man at the leave point and walks him to the
 * stand point. On arrival, Update turns him to face along the stand point, enables clicks and
 * publishes the director trigger. Clicking him opens the event form with the director config. A
 * director close message walks him back, and arriving at the leave point deactivates the whole
 * object.
 */
using System.Linq;
using UniRx;
using UnityEngine;
public class Event_Director : MonoBehaviour
{
    public Animator manAnimator;
    public BaseMan man;
    public BoxCollider collider;
    /// <summary>
    /// Tells Update which arrival this is: true on the way in, false on the way out.
    /// </summary>
    private bool bIsEntering = true;
    public Transform transPtStand;
    public Transform transPtLeave;

    static int Anim_Walk = Animator.StringToHash("director_walk");
    static int Anim_Stand = Animator.StringToHash("director_stand");

    void Awake()
    {
        MsgMgr.Ins.Subscribe<eEventType>(GameMsg.Event_Close, (a) =>
        {
            if (gameObject.activeSelf)
            {
                if (a == eEventType.Director)
                {
                    LeaveEvent();
                }
            }
        }).AddTo(this);

        man.gameObject.GetOrAddComponent<ColliderClick>().SetClickListener(() =>
        {
            Tool.Database.EventConfigData data = Singleton<Tool.Database.ConfigDataMgr>.Ins.getAllEventConfigData().FirstOrDefault(a => a.type == (int)eEventType.Director);
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormEvent>(data);
        });
    }
    private void Update()
    {
        if (man.IsMoving)
        {
            if (man.IsReachTarget())
            {
                if (bIsEntering)
                {
                    man.transform.rotation = transPtStand.rotation;
                    ShowEventBtn();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public void BeginEnterEvent()
    {
        gameObject.SetActive(true);
        man.ForceSetPosition(transPtLeave.position);
        // Clicks stay off while he walks. Only ShowEventBtn turns the collider back on.
        collider.enabled = false;
        manAnimator.Play(Anim_Walk);
        man.MoveToTarget(transPtStand.position);
        bIsEntering = true;
    }
    public void LeaveEvent()
    {
        collider.enabled = false;
        manAnimator.Play(Anim_Walk);
        man.MoveToTarget(transPtLeave.position);
        bIsEntering = false;
    }
    public void ShowEventBtn()
    {
        collider.enabled = true;
        manAnimator.Play(Anim_Stand);
        MsgMgr.Ins.Publish(GameMsg.Event_Trigger, (eEventType.Director, 0));
    }
}
