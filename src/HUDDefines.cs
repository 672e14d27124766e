/*
 * Enumerations for HUD item currency kinds and for item selection or ownership status.
 */
using UnityEngine;
using UnityEngine.UI;


public enum eItemType
{
    Gold,
    Diamond,
}

public enum eItemStatus
{
    Selected,
    Own,
    No,
}
