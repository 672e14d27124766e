namespace Tool.Database
{
    /// <summary>
    /// Column positions in Config/BathConfig, in file order.
    /// </summary>
    public enum EBathConfig
    {
        ID,
        beizhu,
        prefabName,
        bathIcon,
        name,
        bathDesc,
        starCount,
        nextLimit,
        exp,
        ownAreaIDs,
    }
}
