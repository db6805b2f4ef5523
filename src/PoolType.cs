/// <summary>
/// Names each obstacle pool; ObjectPoolManager keeps one queue per value.
/// </summary>
public enum PoolType
{
    ObstacleRow,
    ObstacleTile,
}
