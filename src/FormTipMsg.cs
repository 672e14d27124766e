/*
 * A tip popup that shows a message and replays its animation.
 */
using UnityEngine;
using UnityEngine.UI;
public class FormTipMsg : Form
{
    public Text txtMsg;

    public Animation anim;

    protected override void OnShow()
    {
    }

    public void ShowMsg(string strMsg)
    {
        base.gameObject.SetActive(true);
        this.txtMsg.text = strMsg;
        // Calling Stop before Play restarts the animation from the beginning when a new message
        // arrives mid-playback.
        this.anim.Stop();
        this.anim.Play();
    }
}
