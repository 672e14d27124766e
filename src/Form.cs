using UnityEngine;

/// <summary>
/// Base of every form. FormMgr makes it from the prefab named after its class, hands it param, then
/// runs OnShow and OnReset (through Dirty(true)); OnClose runs when FormMgr closes it.
/// </summary>
public class Form : DirtyNode
{
    public GameObject goPanelBg;

    /// <summary>
    /// The arguments given to pushForm/pushPopForm, in their order; empty when none were given.
    /// </summary>
    public object[] param { get; private set; }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnClose()
    {
    }

    public virtual void OnClickClose()
    {
        CloseSelf();
    }

    public void CloseSelf()
    {
        UnitySingleton<FormMgr>.Ins.CloseForm(this);
    }

    /// <summary>
    /// FormMgr's hook for opening: param first, then OnShow, then OnReset at once.
    /// </summary>
    public void Open(object[] objs)
    {
        param = objs;
        gameObject.SetActive(true);
        OnShow();
        Dirty(true);
    }

    /// <summary>
    /// FormMgr's hook for closing: the form is hidden and kept for its next opening.
    /// </summary>
    public void Close()
    {
        OnClose();
        gameObject.SetActive(false);
    }
}
