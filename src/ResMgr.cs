using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets with Resources.Load from the folder named after their ResouceType ("UI/FormMain",
/// "Icon/icon_money", "PrefabItem/HUDProgress", "Bath/...", "Man/...", "Device/...",
/// "LostAndFound/item_1", "Match3DItem/..."); materials come from "Material/". Pooled objects are
/// named after their resource and handed back, reactivated, by the next request of that name.
/// </summary>
public class ResMgr : UnitySingleton<ResMgr>
{
    private static readonly string strMaterialPath = "Material/";

    private Dictionary<string, Queue<GameObject>> dicPool = new Dictionary<string, Queue<GameObject>>();

    public Sprite GetSpriteResource(string name, ResouceType type = ResouceType.Icon)
    {
        return Resources.Load<Sprite>(GetPath(name, type));
    }

    public Material GetMaterial(string name)
    {
        return Resources.Load<Material>(strMaterialPath + name);
    }

    /// <summary>
    /// Null when there is no such prefab.
    /// </summary>
    public GameObject GetResourceInstantiate(string name, Transform parent, ResouceType type)
    {
        var prefab = Resources.Load<GameObject>(GetPath(name, type));
        if (prefab == null)
            return null;
        var go = Instantiate(prefab, parent);
        go.name = name;
        return go;
    }

    public GameObject GetInstantiateFromPool(string name, Transform parent, ResouceType type)
    {
        if (dicPool.TryGetValue(name, out Queue<GameObject> queue))
        {
            while (queue.Count > 0)
            {
                var go = queue.Dequeue();
                // An object destroyed with its parent while pooled is dropped.
                if (go == null)
                    continue;
                go.transform.SetParent(parent);
                go.SetActive(true);
                return go;
            }
        }
        return GetResourceInstantiate(name, parent, type);
    }

    /// <summary>
    /// Hides the object where it is and keeps it for the next request of its name; an object
    /// already recycled is not kept twice, and no object (an effect never shown) is nothing to keep.
    /// </summary>
    public void RecycleObj(GameObject go)
    {
        if (go == null)
            return;
        if (!dicPool.TryGetValue(go.name, out Queue<GameObject> queue))
        {
            queue = new Queue<GameObject>();
            dicPool[go.name] = queue;
        }
        go.SetActive(false);
        if (!queue.Contains(go))
        {
            queue.Enqueue(go);
        }
    }

    private string GetPath(string name, ResouceType type)
    {
        return type + "/" + name;
    }
}
