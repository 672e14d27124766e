namespace Tool.Database
{
    /// <summary>
    /// Column positions in Config/DeviceConfig, in file order.
    /// </summary>
    public enum EDeviceConfig
    {
        deviceID,
        taskType,
        beizhu,
        IconName,
        lvlConfigIDs,
        priority,
        propertyType,
    }
}
