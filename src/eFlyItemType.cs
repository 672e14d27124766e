/*
 * Kinds of flying item: gold, diamond and star, numbered zero to two.
 */
using UnityEngine;

public enum eFlyItemType
{
    Gold,
    Diamond,
    Star,
}
