/*
 * Renders one task row and handles its buttons. An ID of 0 shows an empty placeholder. Otherwise
 * the config and the saved progress drive the title, reward, progress bar and button state. The
 * config is stored by OnReset, and the click handlers read its ID, so they depend on a prior reset
 * with a real task. Each reward action calls Dirty so the row redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;

public class TaskSlot : UIItemSlot
{
    public GameObject go_task;
    public Text       txt_Title;
    public Image      img_RewardIcon;
    public Text       txt_RewardValue;
    public Slider     sld;
    public Text       txt_Sld;
    public GameObject go_Go;
    public GameObject go_GetReward;
    public GameObject go_Ads;
    public GameObject go_Getted;
    public GameObject go_no;

    TaskConfigData config;
    TaskSlotData    data;
    protected override void OnReset()
    {
        data = GetItemData<TaskSlotData>();

        // An ID of 0 marks an empty entry rather than a real task.
        go_no.SetActive(data.nID == 0);
        go_task.SetActive(data.nID > 0);

        // All action buttons start hidden, so a missing config leaves the row with none shown.
        go_Go.SetActive(false);
        go_GetReward.SetActive(false);
        go_Ads.SetActive(false);
        go_Getted.SetActive(false);

        if(data.nID == 0)
            return;

        config = ConfigDataMgr.Ins.getTaskConfigData(data.nID, true);
        if (config == null)
            return;

        TaskData taskData = GameDataMgr.Ins.TaskProgress(data.nID);
        double target = taskData.dbTarget;
        
        // Title arguments depend on task type. UnlockArea passes a localized area name keyed
        // "str_area_" plus the target. BuildRoom_Foot to GetIncome pass the raw target. Other
        // types pass the config count and target.
        if(config.taskType == (int)eTaskType.UnlockArea)
        {
            txt_Title.text = string.Format(
                    Localization.Get(config.taskDesc),
                    Localization.Get("str_area_" + target)
                );
        }
        else if(config.taskType == (int)eTaskType.BuildRoom_Foot)
        {
            txt_Title.text = string.Format(
                    Localization.Get(config.taskDesc),
                    target
                );
        }
        else if(config.taskType == (int)eTaskType.ServeCustomer || config.taskType == (int)eTaskType.GetIncome)
        {
            txt_Title.text = string.Format(
                    Localization.Get(config.taskDesc),
                    target
                );
        }
        else
        {
            txt_Title.text = string.Format(
                    Localization.Get(config.taskDesc),
                    config.targetCount, 
                    config.target
                );
        }

        // The first reward entry holds the currency in slot 0, where 0 means money and anything
        // else means diamonds, and the amount in slot 1.
        img_RewardIcon.sprite = ResMgr.Ins.GetSpriteResource(
                config.reward[0][0] == 0 ? "icon_money" : "icon_Diamond", 
                ResouceType.Icon
            );
        txt_RewardValue.text = ToolsMgr.CountToKorM(config.reward[0][1]);

        sld.maxValue = (float)target;
        sld.value = (float)taskData.dbProgress;
        txt_Sld.text = taskData.dbProgress + "/" + target;

        // Go shows while progress is below target, and the reward button shows once the target is
        // reached and nothing has been claimed. A claim count of 1 shows the ads button, and a
        // higher count shows the claimed marker. For example, progress 5 of 5 with count 0 shows
        // only the reward button.
        go_Go.SetActive(sld.value < sld.maxValue);
        go_GetReward.SetActive(
            sld.value >= sld.maxValue && taskData.getRewardsCount == 0
        );
        go_Ads.SetActive(taskData.getRewardsCount == 1);
        go_Getted.SetActive(taskData.getRewardsCount > 1);
    }

    public void OnClickGo()
    {
        GameMgr.Ins.GoDoTasks(config.ID);
    }

    /// <summary>
    /// The true argument separates this direct claim from the ad-based claim below, which passes
    /// false.
    /// </summary>
    public void OnClickGetReward()
    {
        GameDataMgr.Ins.GetTaskReward(config.ID, true);
        Dirty();
    }

    /// <summary>
    /// The reward is claimed only inside the callback passed to the rewarded video.
    /// </summary>
    public void OnClickAds()
    {
        var adId = SubEventId_AD.getTaskReward;
        ToolsMgr.ShowRewardVideo(() => {
            GameDataMgr.Ins.GetTaskReward(config.ID, false);
            Dirty();
        }, adId);
    }
}
