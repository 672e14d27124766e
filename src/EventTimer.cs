/*
 * Runs the brainwash event countdown. On the start message it sets the bath's service speed rate
 * to one minus the event's first parameter, for example 0.3 gives 0.7, and refreshes areas. It
 * then starts a timer of the second parameter's seconds that restores the rate to 1, and shows
 * this object. Update prints the remaining time and hides the object at zero.
 */
using System;
using System.Linq;
using Tool.Database;
using TMPro;
using UniRx;
using UnityEngine;


public class EventTimer : MonoBehaviour
{
    public TMP_Text txtTimer;
    private EventConfigData config;
    private void Awake()
    {
        config = ConfigDataMgr.Ins.getAllEventConfigData().FirstOrDefault(a => a.type == (int)eEventType.Brainwash);

        MsgMgr.Ins.Subscribe(GameMsg.Event_Start_BrainWash, () =>
        {
            GameMgr.Ins.CurBath.Event_ServiceSpeedUpRate = 1 - config.param[0];

            MsgMgr.Ins.Publish(GameMsg.Area_RefreshArea, 0);

            TimerMgr.Ins.CreateTimer(eTimerName.Event_BrainWash, config.param[1], () =>
             {
                 GameMgr.Ins.CurBath.Event_ServiceSpeedUpRate = 1;

                 MsgMgr.Ins.Publish(GameMsg.Area_RefreshArea, 0);
             });

            gameObject.SetActive(true);
        }).AddTo(this);
    }

    public void Update()
    {
        float remainTime = TimerMgr.Ins.GetTimerRemainTime(eTimerName.Event_BrainWash);
        txtTimer.text = ToolsMgr.getTimeStrOfTimeSpan(TimeSpan.FromSeconds(remainTime));
        if (remainTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
