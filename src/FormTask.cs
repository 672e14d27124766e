/*
 * A task list form that rebuilds its grid from GameDataMgr.DicTaskProgress. It refreshes whenever
 * a Main_task message is published.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class FormTask : Form
{
    public UIItemGrid grid;

    public ScrollRect scrollRect;

    private float scrollRectValue;
    private void Awake()
    {
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_task, new Action(UpdateTask));
    }


    protected override void OnReset()
    {
        List<UIItemData> list = new List<UIItemData>();
        foreach (var item in Singleton<GameDataMgr>.Ins.DicTaskProgress)
        {
            TaskSlotData taskSlotData = new TaskSlotData();
            taskSlotData.nID = item.Key;
            list.Add(taskSlotData);
        }
        // While fewer tasks are in progress than are configured, one extra slot with nID 0 is
        // appended after the tracked tasks.
        if (list.Count < (Singleton<ConfigDataMgr>.Ins.getAllTaskConfigData().Count))
        {
            TaskSlotData taskSlotData = new TaskSlotData();
            taskSlotData.nID = 0;
            list.Add(taskSlotData);
        }
        this.grid.DataProvider = list;
    }

    private void UpdateTask()
    {
        // Saves and restores the normalized scroll position around Dirty, so a task update refresh
        // leaves the list where the player had scrolled.
        scrollRectValue = scrollRect.verticalNormalizedPosition;
        this.Dirty();
        scrollRect.verticalNormalizedPosition=scrollRectValue;
    }
}
