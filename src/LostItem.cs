/*
 * A clickable lost item. SetInfo stores its area, ID, colour, trait and type, shows it and
 * attaches a click listener. A click opens the found-item form with those values and has the
 * current bath remove the item.
 */
using UnityEngine;

public class LostItem : DirtyNode
{
    int itemArea;
    int itemID;
    int itemColor;
    int itemTrait;
    eLostAndFoundType itemType;

    public void SetInfo(int areaID, int nID, int color, int trait, eLostAndFoundType type)
    {
        itemArea = areaID;
        itemID = nID;
        itemColor = color;
        itemTrait = trait;
        itemType = type;
        gameObject.SetActive(true);
        gameObject.GetOrAddComponent<ColliderClick>().SetClickListener(OnClick);
    }

    public void OnClick()
    {
        UnitySingleton<FormMgr>.Ins.pushPopForm<FormFound>(itemArea, itemID, itemColor, itemTrait, itemType);
        UnitySingleton<GameMgr>.Ins.CurBath.CleanLost(this);
    }
}
