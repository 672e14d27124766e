/*
 * Resource categories; the trailing Count equals nine, the number of categories listed before it.
 */
using System.Net.Http.Headers;
using UnityEngine;

public enum ResouceType
{
    UI,
    Icon,
    PrefabItem,
    Atlas,
    Man,
    Bath,

    Device,
    LostAndFound,

    Match3DItem,
    Count
}
