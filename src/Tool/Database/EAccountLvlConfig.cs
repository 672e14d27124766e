namespace Tool.Database
{
    /// <summary>
    /// Column positions in Config/AccountLvlConfig, in file order.
    /// </summary>
    public enum EAccountLvlConfig
    {
        ID,
        lvl,
        lvlup_cost_exp,
    }
}
