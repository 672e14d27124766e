/*
 * Shows the best Match3D score. On start it switches to the Game scene with argument 2, then
 * closes itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class FormSweepup : Form
{
    public Text txt_MaxScore;

    protected override void OnReset()
    {
        this.txt_MaxScore.text = string.Format(Localization.Get("str_sweepupMaxScore"), Singleton<GameDataMgr>.Ins.Match3DMaxScore.CountToKorM());
    }

    public void OnClickSweepupStart()
    {
        UnitySingleton<GameMgr>.Ins.switchScene(SceneType.Game, 2);
        this.CloseSelf();
    }
}
