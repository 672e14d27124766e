/*
 * Config row holding an account level and the experience needed to level up.
 */
namespace Tool.Database {
public class AccountLvlConfigData
{
    public int ID;
    // 玩家等级
    public int lvl;
    //升级所需经验
    public double lvlupCostExp;
}
}
