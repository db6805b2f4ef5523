using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the next obstacle, of a pool type picked at random, ahead of the last one spawned.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager Instance;
    public List<PoolType> poolTypes;
    public float RowDistance = 10f;
    GameObject lastObstacle;

    void Awake()
    {
        Instance = this;
    }

    public void SpawnObjs()
    {
        Vector3 position = new Vector3(0f, 0f, 0f);
        if (lastObstacle != null)
        {
            ObstacleTile tile = lastObstacle.GetComponent<ObstacleTile>();
            float distance = tile != null ? tile.GetDistance() : RowDistance;
            position = lastObstacle.transform.position + new Vector3(0f, 0f, distance);
        }
        lastObstacle = ObjectPoolManager.Instance.Spawn(poolTypes[Random.Range(0, poolTypes.Count)], position);
    }
}
