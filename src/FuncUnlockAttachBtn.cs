/*
 * Shows a button only while at least one of its listed features is unlocked. It registers with
 * GameDataMgr in Awake, and Refresh applies the rule. An empty list leaves the button as it is,
 * and the shop button is hidden when in-app purchase display is off.
 */
using System.Linq;
using UnityEngine;

public class FuncUnlockAttachBtn : MonoBehaviour
{
    public eFuncUnlock[] funcUnlockType;

    void Awake()
    {
        Singleton<GameDataMgr>.Ins.RegistFuncUnlockBtn(this);
    }

    public void Refresh()
    {
        if (funcUnlockType.Length == 0) return;
        if (this.name == "BtnShop" && !SDKMgr.IsDisplayInpurchase)
        {
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(funcUnlockType.Any(a => Singleton<GameDataMgr>.Ins.IsFuncUnlock(a)));
    }
}
