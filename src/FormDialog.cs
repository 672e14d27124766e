using System;
using UnityEngine.UI;

/// <summary>
/// Two-button question (ToolsMgr.ShowDialog). param: content, left and right button texts, left and
/// right actions.
/// </summary>
public class FormDialog : Form
{
    public Text txtContent;
    public Text txtBtnLeft;
    public Text txtBtnRight;

    protected override void OnReset()
    {
        txtContent.text = (string)param[0];
        txtBtnLeft.text = (string)param[1];
        txtBtnRight.text = (string)param[2];
    }

    public void OnClickLeft()
    {
        CloseSelf();
        ((Action)param[3])?.Invoke();
    }

    public void OnClickRight()
    {
        CloseSelf();
        ((Action)param[4])?.Invoke();
    }
}
