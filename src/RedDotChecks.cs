
/// <summary>
/// Tags methods with the red-dot type they check. RedDotChecks holds these checks as static methods
/// that take a target value and return whether the dot shows.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class RedDotCheckAttribute : System.Attribute
{
    public eRedDotType redDotType;
    public RedDotCheckAttribute(eRedDotType _redDotType)
    {
        this.redDotType = _redDotType;
    }
}
public static class RedDotChecks
{
    /// <summary>
    /// Shows the dot only when the target is int.MaxValue and some owned lost property has a
    /// positive nCustomerID.
    /// </summary>
    [RedDotCheck(eRedDotType.LostAndFound)]
    public static bool IsShowRedDot_LostAndFound(int nTarget)
    {
        if (nTarget != int.MaxValue)
            return false;
        var count = 0;
            foreach (var item in GameDataMgr.Ins.OwnerLostProperty())
            {
                if (item.Value.nCustomerID > 0)
                {
                    count++;
                }
            }
        
        return count > 0;
    }
}
