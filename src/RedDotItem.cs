using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Red-dot badge: registers with RedDotMgr for its types and shows goRedDot while any of them
/// holds for nTarget.
/// </summary>
public class RedDotItem : MonoBehaviour
{
    public List<eRedDotType> listRedDotType = new List<eRedDotType>();
    public int nTarget = int.MaxValue;
    public GameObject goRedDot;

    private void Awake()
    {
        UnitySingleton<RedDotMgr>.Ins.RegisterRedDot(listRedDotType, this);
    }

    private void OnDestroy()
    {
        UnitySingleton<RedDotMgr>.Ins.UnRegisterRedDot(this);
    }

    public List<eRedDotType> GetRedDotTypes()
    {
        return listRedDotType;
    }

    public void Show(bool bShow)
    {
        goRedDot.SetActive(bShow);
    }
}
