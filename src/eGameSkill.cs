/*
 * Game skill kinds: gameTip is zero and frozen is one.
 */
using UnityEngine;

public enum eGameSkill
{
    gameTip,
    frozen,
}
