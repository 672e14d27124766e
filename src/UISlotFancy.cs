/*
 * Scroll-rect cell using UIContext. It sets up and shows nothing itself and only passes position
 * updates on to the base cell.
 */
using UnityEngine;
using FancyScrollView;
using TMPro;
using UnityEngine.UI;




public class UISlotFancy : FancyScrollRectCell<UIItemDataFancy, UIContext>
{
   

    public override void Initialize()
    {
    }

    public override void UpdateContent(UIItemDataFancy itemData)
    {
    }

    protected override void UpdatePosition(float normalizedPosition, float localPosition)
    {
        base.UpdatePosition(normalizedPosition, localPosition);
    }
    
   
}
