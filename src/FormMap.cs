/*
 * Fills the map grid with one slot per configured bath and shows the player's stars across all
 * baths against the total star count, the sum of each bath's nextLimit; e.g. limits 5 and 10 give
 * a total of 15.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class FormMap : Form
{
    public UIItemGrid grid;
    public Text txt_OwnStar;

    protected override void OnReset()
    {
        int totalCount = 0;
        var listBath = ConfigDataMgr.Ins.getAllBathConfigData();
        List<UIItemData> listGridData = new();

        foreach (var bath in listBath)
        {
            MapSlotData mapSlotData = new();
            mapSlotData.nID = bath.ID;
            listGridData.Add(mapSlotData);
            totalCount += (int)bath.nextLimit;
        }

        grid.DataProvider = listGridData;

        int totalOwnStar = 0;
        // Owned stars are summed over every bath the player has data for.
        foreach (var data in Singleton<GameDataMgr>.Ins.ListBathData)
        {
            totalOwnStar += data.Value.nStar;
        }

        txt_OwnStar.text = $"{totalOwnStar}/{totalCount}";
    }
}
