/*
 * Lists lost items that have an owner in a fancy grid, and shows go_No when there are none. The
 * list is rebuilt on each reset and on every Main_lost message.
 */
using UnityEngine;
using UniRx;
using System.Linq;
using System.Collections.Generic;

public class FormLostAndFound : Form
{

    public UIGridFancy grid;
    public GameObject go_No;


    void Awake()
    {
        Singleton<MsgMgr>.Ins.Subscribe(GameMsg.Main_lost, OnReset);
    }

    protected override void OnReset()
    {
        List<UIItemDataFancy> listGridData = new List<UIItemDataFancy>();
        // Entries with nCustomerID 0 are left out; FormFound treats those as having no owner.
        foreach (KeyValuePair<int, LostData> item in Singleton<GameDataMgr>.Ins.OwnerLostProperty().Where(a => a.Value.nCustomerID > 0))
        {
            LostAndFoundSlotData itemData = new LostAndFoundSlotData();
            itemData.nID = item.Value.nID;
            itemData.nCustomerID = item.Value.nCustomerID;
            itemData.nAreaID = item.Value.nAreaID;
            itemData.nColor = item.Value.nColor;
            itemData.nTrait = item.Value.nTrait;
            itemData.nOtherAreaID = item.Value.nOtherAreaID;
            itemData.type=item.Value.type;

            listGridData.Add(itemData);
        }
        grid.UpdateData(listGridData);
        go_No.SetActive(listGridData.Count<=0);
    }


}
