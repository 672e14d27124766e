/*
 * Holds game-wide constants: the save file name, enum value arrays built once at type
 * initialization, Animator state hashes, and resource and format strings.
 */
using System;
using System.Linq;
using UnityEngine;

public static class ConstHandler
{
    public static readonly string GameDataFileName = "gameData.data";

    /// <summary>
    /// Enum.GetValues returns values sorted by underlying number, so these arrays follow numeric
    /// order, not declaration order; OfType casts the boxed values.
    /// </summary>
    public static readonly eRedDotType[] ArrReddotType = Enum.GetValues(typeof(eRedDotType)).OfType<eRedDotType>().ToArray();

    public static readonly eAreaType[] ArrAllAreaType = Enum.GetValues(typeof(eAreaType)).OfType<eAreaType>().ToArray();

    /// <summary>
    /// Keeps values from Wash through Dining inclusive by numeric comparison, so any member whose
    /// number lies between them is included, whatever its name.
    /// </summary>
    public static readonly eAreaType[] ArrServiceAreaType = Enum.GetValues(typeof(eAreaType)).OfType<eAreaType>().Where(g => g >= eAreaType.Wash && g <= eAreaType.Dining).ToArray();

    public static readonly eEventType[] ArrEventType = Enum.GetValues(typeof(eEventType)).OfType<eEventType>().ToArray();

    #region 动画_Animator 参数
    /// <summary>
    /// StringToHash turns each state name into the int id that Animator calls accept. The hash is
    /// computed once here rather than on each call, and it only matches a controller state with
    /// exactly this name.
    /// </summary>
    public static int Anim_Stand = Animator.StringToHash("common_stand");
    public static int Anim_Stand1 = Animator.StringToHash("common_stand1");
    public static int Anim_Stand2 = Animator.StringToHash("common_stand2");
    public static int Anim_Walk = Animator.StringToHash("common_walk_man");
    public static int Anim_Walk_Woman = Animator.StringToHash("common_walk_woman");
    public static int Anim_Run = Animator.StringToHash("common_run");
    public static int Anim_Sit = Animator.StringToHash("common_sitdown");
    public static int Anim_Lie_Front = Animator.StringToHash("common_lie_front");
    public static int Anim_Lie_Back = Animator.StringToHash("common_lie_back");
    public static int Anim_Eat = Animator.StringToHash("common_eat");
    public static int Anim_Repair = Animator.StringToHash("common_repair");
    public static int Anim_Clean = Animator.StringToHash("common_clean");
    public static int Anim_PlayGame = Animator.StringToHash("common_playgame");
    public static int Anim_Dress = Animator.StringToHash("common_dress");
    public static int Anim_Technician_Service_Squat = Animator.StringToHash("common_service_squat");
    public static int Anim_Technician_Service_Stand = Animator.StringToHash("common_service_stand");
    #endregion

    #region 特效资源名称
    /// <summary>
    /// Asset names looked up at runtime; renaming an asset means changing its string here.
    /// </summary>
    public static string ResName_Eff_Gold = "Eff_GetGold";
    public static string ResName_Eff_Build_Device = "effect_build_device";
    public static string ResName_Eff_Build_Common = "Effect_common_build";
    public static string ResName_Eff_ServiceSpeedup = "Effect_scene_earning";
    public static string ResName_Eff_Washing = "effect_washing";
    public static string ResName_Eff_SPA = "effect_massage";
    public static string ResName_Eff_DeviceUpgrade = "light_upgrade2";
    public static string ResName_Eff_DeviceBroken = "effect_preserve_foot";
    public static string ResName_Eff_DeviceDirty = "effect_clean_foot";
    #endregion

    #region 材质资源名称
    public static string ResName_MatTransparent = "Mat_Transparent";
    public static string ResName_MatFocus = "Mat_Focus";
    #endregion

    #region 预制体资源名称
    public static string ResName_QueuePreviewQuad = "QueuePreviewQuad";
    #endregion

    #region Macro String
    public static readonly string StrSlash = @"/"; /* 富文本: 分数线: <value1 / value2> */
    /// <summary>
    /// With string.Format, 5 and 10 give 5/10.
    /// </summary>
    public static readonly string FmtFraction = @"{0}/{1}"; /* 富文本: char/num1/num2 */
    /// <summary>
    /// With 3 this gives Lvl.3; FmtMultiply with 2 gives x2.
    /// </summary>
    public static readonly string FmtLevel = @"Lvl.{0}";
    public static readonly string FmtMultiply = @"x{0}";
    /// <summary>
    /// #.# prints at most one decimal and no leading zero: 12.34 gives 12.3%, 0.5 gives .5%, and 0
    /// gives just %.
    /// </summary>
    public static readonly string FmtPercent = @"{0:#.#}%";
    /// <summary>
    /// Eff_GetFlyItem uses this to prefix the gained amount with a plus sign.
    /// </summary>
    public static readonly string FmtPlus = @"+{0}";
    #endregion
}
