/*
 * Runs the gang event. BeginEnterEvent picks yellow or red at even odds, shows the car and plays
 * its enter animation. After that clip's length it publishes the gang trigger with the chosen
 * colour index. Clicking the car opens the event form with the gang config, and a gang close
 * message plays the leave animation.
 */
using System.Linq;
using Tool.Database;
using UniRx;
using UnityEngine;

public class Event_Gang : MonoBehaviour
{
    public Animation anim;
    public GameObject goCar;
    public Material matYellow;
    public Material matRed;
    public MeshRenderer meshRenderer;
    /// <summary>
    /// 0 means yellow and 1 means red. It is published as the trigger's second value.
    /// </summary>
    public int nColorIndex = 0;
    void Awake()
    {
        MsgMgr.Ins.Subscribe<eEventType>(GameMsg.Event_Close, (a) =>
        {
            if (gameObject.activeSelf)
            {
                if (a == eEventType.Gang)
                {
                    LeaveEvent();
                }
            }
        }).AddTo(this);

        goCar.GetOrAddComponent<ColliderClick>().SetClickListener(() =>
        {
            Tool.Database.EventConfigData data = Singleton<Tool.Database.ConfigDataMgr>.Ins.getAllEventConfigData().FirstOrDefault(a => a.type == (int)eEventType.Gang);
            UnitySingleton<FormMgr>.Ins.pushPopForm<FormEvent>(data);
        });
    }
    public void BeginEnterEvent()
    {
        nColorIndex = Random.value < 0.5f ? 0 : 1;
        meshRenderer.sharedMaterial = (nColorIndex == 0 ? matYellow : matRed);
        gameObject.SetActive(true);
        anim.Play("event_gang_enter");
        ToolsMgr.Timer(anim["event_gang_enter"].length, ShowEventBtn).AddTo(this);
    }
    /// <summary>
    /// Called once the enter animation has played, so the trigger fires once the car has arrived.
    /// </summary>
    public void ShowEventBtn()
    {
        MsgMgr.Ins.Publish(GameMsg.Event_Trigger, (eEventType.Gang, nColorIndex));
    }
    public void LeaveEvent()
    {
        anim.Play("event_gang_leave");
    }
}
