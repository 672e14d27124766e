/*
 * Shows a button for one event type. Init subscribes to trigger and close messages, keeps only
 * those whose type matches the config, then resolves that config and calls Dirty(true). A trigger
 * stores its extra parameter and calls Dirty(true) again, and a close message hides the button.
 * OnReset picks the icon, asks the current bath whether to show the button, and pops it in. Update
 * drains the icon's fill by the remaining time, and a click opens FormEvent with the config.
 */
using DG.Tweening;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class EventBtn : DirtyNode
{
    public Transform transRoot;
    public Image imgDark;
    public Image imgIcon;
    Tool.Database.EventConfigData config;
    int nExParam;

    public void Init(eEventType eventType)
    {
        // AddTo(this) ties both subscriptions to this GameObject, so they end when it is
        // destroyed.
        Singleton<MsgMgr>.Ins.Subscribe<(eEventType, int)>(GameMsg.Event_Trigger, (a) =>
        {
            if ((int)a.Item1 == config.type)
            {
                nExParam = a.Item2;
                Dirty(true);
            }
        }).AddTo(this);

        Singleton<MsgMgr>.Ins.Subscribe<eEventType>(GameMsg.Event_Close, (a) =>
        {
            if ((int)a == config.type)
            {
                gameObject.SetActive(false);
            }
        }).AddTo(this);

        // FirstOrDefault yields null when no event config has this type.
        config = Singleton<Tool.Database.ConfigDataMgr>.Ins.getAllEventConfigData().FirstOrDefault(a => a.type == (int)eventType);
        Dirty(true);
    }

    protected override void OnReset()
    {
        // HideTip events are always hidden.
        if (config.type == (int)eEventType.HideTip)
        {
            gameObject.SetActive(false);
            return;
        }

        if (config.type == (int)eEventType.Gang)
        {
            // For Gang, nExParam 0 picks the "_01" icon and any other value picks "_02".
            string sPostfx = nExParam == 0 ? "_01" : "_02";
            imgIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(config.icon + sPostfx, ResouceType.Icon);
        }
        else
        {
            imgIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource(config.icon, ResouceType.Icon);
        }

        // The dark image copies the icon sprite, and both take native size, so the backing matches
        // the icon's outline.
        imgDark.sprite = imgIcon.sprite;
        imgIcon.SetNativeSize();
        imgDark.SetNativeSize();


        bool bShow = UnitySingleton<GameMgr>.Ins.CurBath.IsShowEventBtn((eEventType)config.type);
        gameObject.SetActive(bShow);
        if (bShow)
        {
            // Scale restarts from zero and tweens to full size over 0.3 seconds with OutBack
            // easing, giving an overshooting pop each time the button is shown.
            transRoot.localScale = Vector3.zero;
            transRoot.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBack);
        }
    }

    private void Update()
    {
        if (config != null)
        {
            float fRemainTime = UnitySingleton<GameMgr>.Ins.CurBath.GetEventBtnRemainExistTime((eEventType)config.type);
            // With existTime 10 and 4 seconds remaining, fillAmount becomes 0.4.
            imgIcon.fillAmount = fRemainTime / config.existTime;
        }
    }

    public void OnClick()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormEvent>(config);

    }
}
