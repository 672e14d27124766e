using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods on GameObject and Transform.
/// </summary>
public static class UnityObjectExtension
{
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static void ClearChildrenImmediate(this Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(trans.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Every active transform under trans, at any depth, without trans itself.
    /// </summary>
    public static void GetChildrenTransformWithOutSelf(this Transform trans, out Transform[] children)
    {
        var listChild = new List<Transform>();
        foreach (var t in trans.GetComponentsInChildren<Transform>())
        {
            if (t != trans)
                listChild.Add(t);
        }
        children = listChild.ToArray();
    }
}
