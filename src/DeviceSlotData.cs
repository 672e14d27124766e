/*
 * Per-cell data for DeviceSlot: the area, room and device IDs used in game-data queries, the
 * selection flag, and the device's runtime and config records.
 */
using Tool.Database;
using UnityEngine;

public class DeviceSlotData : UIItemData
{
    public int nDeviceID;
    public int nRoomID;
    public int nAreaID;

    public bool bSelected;

    public DeviceData deviceData;
    public DeviceConfigData deviceConfig;
    public DeviceLvlConfigData deviceLvlConfig;
}
