/*
 * Speech bubble that shows a line, resizes its background to fit the text and recycles itself
 * after 3.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class HUDDialog : BaseHUDItem
{
    public TMP_Text txtDialog;
    public RectTransform rectBg;
    public RectTransform rectTxt;
    public Animation anim;
    float fInitBgHeight;

    void Awake()
    {
        fInitBgHeight = rectBg.sizeDelta.y;
    }

    float fInitTxtHeight = 72.01f;
    public void Init(string strialog)
    {
        txtDialog.text = strialog;

        Observable.TimerFrame(1, FrameCountType.Update).Subscribe(_ =>
        {
            // Waits one frame for the text rect to take its new height. For example, text 100 tall
            // adds 27.99 to the initial background height.
            rectBg.sizeDelta = new Vector2(rectBg.sizeDelta.x, fInitBgHeight + (rectTxt.rect.height - fInitTxtHeight));
        }).AddTo(this);

        anim.Play();


        ToolsMgr.Timer(3f, () => { HUDCanvas.Recycle(this); }).AddTo(this);
    }

}
