/*
 * Empty serializable item type used as the data of the fancy scroll cells.
 */
using System;

[Serializable]
public class UIItemDataFancy
{
}
