using UnityEngine;

/// <summary>
/// Test switches set in the editor, both off by default: bGMTest shows the in-app purchases
/// whatever the remote key says, and bIgnoreStarLimit skips the star, cost and build checks.
/// </summary>
public class GameSetting : MonoBehaviour
{
    public bool bGMTest = false;
    public bool bIgnoreStarLimit = false;
}
