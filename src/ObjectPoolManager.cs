using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive obstacles in one queue a pool type and hands them out again.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    public static ObjectPoolManager Instance;
    Dictionary<PoolType, Queue<GameObject>> pools = new Dictionary<PoolType, Queue<GameObject>>();

    void Awake()
    {
        Instance = this;
    }

    public void Destroy(PoolType type, GameObject obj)
    {
        obj.SetActive(false);
        if (!pools.ContainsKey(type))
        {
            pools[type] = new Queue<GameObject>();
        }
        pools[type].Enqueue(obj);
    }

    // The position is set before the object is enabled, so OnEnable sees where it stands.
    public GameObject Spawn(PoolType type, Vector3 position)
    {
        GameObject obj = pools[type].Dequeue();
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }
}
