/*
 * A skill button that shows the owned count of its skill type. With a selection marker assigned, a
 * click only marks the button as selected. Without one, a click uses the skill at once. A count of
 * zero or less ignores clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;

public class skillBtn : MonoBehaviour
{
    public GameObject mObjLock;
    public Text mTxtLockLvl;

    public GameObject mObjSkill;
    public GameObject mObjSkillSelect;
    public Text mTxtSkillCount;
    public eGameSkill skillType;

    [HideInInspector]
    public bool bSelected;

    public void Init()
    {
        bSelected = false;
    }

	/// <summary>
	/// Always hides the lock overlay and shows the skill. The selection marker is optional.
	/// </summary>
	public void OnReset()
    {
        mObjLock.SetActive(false);
        mObjSkill.SetActive(true);
        mTxtSkillCount.text = string.Format("{0}", GameDataMgr.Ins.getSkillCount(skillType));

        if(mObjSkillSelect != null)
            mObjSkillSelect.SetActive(bSelected);
    }

    public void OnClickSkill()
    {
        if(GameDataMgr.Ins.getSkillCount(skillType) <= 0)
            return;

        // In select mode, clicking marks the button and redraws it without using the skill.
        if(mObjSkillSelect != null)
        {
            bSelected = true;
            OnReset();
            return;
        }

        GameDataMgr.Ins.useSkill(skillType);
    }
}
