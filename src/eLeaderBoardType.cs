/*
 * Leaderboard kinds: All is zero and Rank_Tower is one.
 */
using UnityEngine;

public enum eLeaderBoardType
{
    All,
    Rank_Tower,
}
