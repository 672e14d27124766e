/*
 * Shows a worker's icon from its config and keeps the worker ID in the public nID field.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Tool.Database;

public class WorkerStatusSlot : MonoBehaviour
{
    public Image      img_Icon;

    public int nID;
    
    /// <summary>
    /// The ID is stored before the config lookup, so nID is set even if the icon cannot be set.
    /// </summary>
    public void SetInfo(int nID)
    {
        this.nID = nID;
        
        WorkerConfigData worker = ConfigDataMgr.Ins.getWorkerConfigData(nID);

        img_Icon.sprite = ResMgr.Ins.GetSpriteResource(worker.iconName, ResouceType.Icon);
    }
}
