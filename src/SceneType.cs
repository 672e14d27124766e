/*
 * Scene identifiers; the trailing Count equals four, the number of scenes listed before it.
 */
using UnityEngine;

public enum SceneType
{
    Logo,
    Enter,
    Game,
    BathScene,
    Count
}
