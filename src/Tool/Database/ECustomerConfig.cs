/*
 * Names each CustomerConfig column by its cell's position in a row, so an enum value is that
 * cell's index: ID is 0 and dialogIDs_serviceend is 17.
 */
namespace Tool.Database
{
    /// <summary>
    /// Column positions in Config/CustomerConfig, in file order.
    /// </summary>
    public enum ECustomerConfig
    {
        ID,
        name,
        prefabName,
        iconName,
        baseMoveSpeed,
        lostfoundIDs,
        infoDesc,
        returnSucceedInfo,
        returnFailInfo,
        privateFailInfo,
        privateSucceedInfo,
        dialogIDs_wash,
        dialogIDs_spa,
        dialogIDs_game,
        dialogIDs_dining,
        dialogIDs_inqueue,
        dialogIDs_moving,
        dialogIDs_serviceend,
    }
}
