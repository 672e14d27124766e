namespace Tool.Database
{
    /// <summary>
    /// Column positions in Config/AreaConfig, in file order.
    /// </summary>
    public enum EAreaConfig
    {
        ID,
        beizhu,
        areaType,
        prefabName,
        ownRoomID,
        limit,
        buildCost,
        areaName,
        areaDesc,
        area_Icon,
        initRoomIDs,
        queueDeviceID,
        propertyType,
    }
}
