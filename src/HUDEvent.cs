/*
 * Event icon that, when clicked, removes itself and opens the technician event form with its
 * config.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;

public class HUDEvent : BaseHUDItem
{
    private EventConfigData eventConfig;
    public void Init(EventConfigData eventConfig)
    {
        this.eventConfig = eventConfig;
    }

    public void OnClick()
    {
        HUDCanvas.Recycle(this);
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormEventTechnician>(eventConfig);
    }
}
