using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab, made beside it under the same parent.
/// </summary>
public class GameObjectPool
{
    private GameObject prefab;
    private Queue<GameObject> queuePool = new Queue<GameObject>();

    public GameObjectPool(GameObject prefab)
    {
        this.prefab = prefab;
    }

    public GameObject GetPool()
    {
        var go = queuePool.Count > 0 ? queuePool.Dequeue() : Object.Instantiate(prefab, prefab.transform.parent);
        go.SetActive(true);
        return go;
    }

    public void Recycle(GameObject go)
    {
        go.SetActive(false);
        queuePool.Enqueue(go);
    }
}
