using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Extension methods on arrays, lists and dictionaries.
/// </summary>
public static class MyEmumarableExtension
{
    /// <summary>
    /// A random element; the default value (e.g. eAreaType.Null) for an empty list.
    /// </summary>
    public static T GetRandomChild<T>(this IList<T> list)
    {
        return list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// The element at index, or the last one when index is past the end.
    /// </summary>
    public static T GetOrLast<T>(this IList<T> list, int index)
    {
        return list[Math.Max(0, Math.Min(index, list.Count - 1))];
    }

    /// <summary>
    /// The element at index, or the first one when index is out of range.
    /// </summary>
    public static T GetOrFirst<T>(this IList<T> list, int index)
    {
        return index >= 0 && index < list.Count ? list[index] : list[0];
    }

    public static KeyValuePair<TKey, TValue> GetAtIndex<TKey, TValue>(this Dictionary<TKey, TValue> dic, int index)
    {
        return dic.ElementAt(index);
    }

    public static int IndexOf<T>(this T[] arr, T item)
    {
        return Array.IndexOf(arr, item);
    }
}
