/*
 * A hire-list cell showing a candidate worker with name, level, nature, properties and hire cost.
 * Mood is always full. hireCost holds a currency in slot 0 and an amount in slot 1. The button
 * sprite reflects whether that amount can be paid, and a hire click checks again, deducts the
 * cost, opens the result form with this cell and closes the hire form. AfterGetWorker then slides
 * the cell out and reports the worker ID through the context callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FancyScrollView;
using Tool.Database;
using DG.Tweening;

public class WorkerFindJobSlot : UISlotFancy
{
    public Image       imgIcon;
    public Text        txtName;
    public Text        txtLvl;
    public Text        txtHireCost;
    public Image       img_Nature;
    public Slider      sliderMood;
    public Image       img_Btn;

    public List<WorkerPropertyItem> listPropItems;

    public UIItemGrid   grid;
    public RectTransform   rectGrid;

    private WorkerFindSlotData data;

    public override void UpdateContent(UIItemDataFancy itemData)
    {
        data = itemData as WorkerFindSlotData;
        if(data != null && data.workerData != null)
        {
            txtName.text = Localization.Get(data.workerConfig.name);
            imgIcon.sprite = ResMgr.Ins.GetSpriteResource(data.workerConfig.uiName, ResouceType.Icon);

            List<ValueTuple<WorkerPropertyConfigData, int>> prop 
                = GameDataMgr.Ins.GetWorkerProperty(data.workerConfig.ID, data.workerData.nLvl);

            txtLvl.text = string.Format(ConstHandler.FmtLevel, data.workerData.nLvl);
            txtHireCost.text = ToolsMgr.CountToKorM(data.workerConfig.hireCost[1]);

            img_Nature.sprite = ResMgr.Ins.GetSpriteResource(
                        "icon_characterNature" + data.workerConfig.natureType, 
                        ResouceType.Icon);

            sliderMood.maxValue = 100f;
            sliderMood.value = 100f;

            // Currency 1 compares diamonds, and any other value compares gold. Sprite button2
            // marks an affordable hire and button0 one that cannot be paid.
            if((data.workerConfig.hireCost[0] == 1 ? GameDataMgr.Ins.Diamond : GameDataMgr.Ins.Gold) >= data.workerConfig.hireCost[1])
                img_Btn.sprite = ResMgr.Ins.GetSpriteResource("icon_button2", ResouceType.UI);
            else
                img_Btn.sprite = ResMgr.Ins.GetSpriteResource("icon_button0", ResouceType.UI);            

            List<UIItemData> list = new List<UIItemData>();
            foreach (var item in prop)
            {
                var propData = new WorkerPropertyItemData();
                propData.configData = item.Item1;
                propData.nPropLvl = item.Item2;
                list.Add(propData);
            }
            grid.DataProvider = list;

            // The grid rows were just replaced, so layout is rebuilt now to size the grid in the
            // same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectGrid);
        }
    }

    public void OnClickHireWorker()
    {
        // An unaffordable hire returns before anything is spent. For example, cost {0, 500} with
        // 300 gold does nothing.
        if(data.workerConfig.hireCost[0] == 0 
            && data.workerConfig.hireCost[1] > GameDataMgr.Ins.Gold)
            return;
        if(data.workerConfig.hireCost[0] == 1 
            && data.workerConfig.hireCost[1] > GameDataMgr.Ins.Diamond)
            return;

        if(data.workerConfig.hireCost[0] == 0)
        {
            GameDataMgr.Ins.Gold -= data.workerConfig.hireCost[1];
        }
        else if (data.workerConfig.hireCost[0] == 1)
        {
            GameDataMgr.Ins.Diamond -= data.workerConfig.hireCost[1];
        }
        
        // This cell is passed along so the result form can call AfterGetWorker on it later.
        FormMgr.Ins.pushPopForm<FormGetWorker>(data.workerData, this);
        FormMgr.Ins.PopForm(typeof(FormWorkerFindJob));
    }

    public void AfterGetWorker()
    {
        // Slides the cell 1080 units left over half a second, then reports the hire.
        transform.DOLocalMoveX(-1080, .5f).OnComplete(OnMoveOutComplete);
    }

    private void OnMoveOutComplete()
    {
        Context.OnCellClicked?.Invoke(data.workerData.nID);
    }
}
