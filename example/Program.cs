/*
 * Runs the game without an editor. It parses the mode and the pass count, builds the scene,
 * optionally sets the level's starting score and spawns two obstacles. Each pass takes the nearest
 * active obstacle, sends it the player's trigger and steps one second of frames. It then prints a
 * line from Describe and sends the recycle trigger, which brings the next obstacle forward.
 * SceneBuilder holds the shared state: the list of all obstacles, and the player and recycle
 * colliders that the loop passes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scene, then runs the player through the obstacles and prints
/// one line an obstacle passed.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // With fewer than two arguments, or a first argument other than endless or level, it
        // prints the usage to standard error and exits with 1 before any scene is built.
        if (args.Length < 2 || (args[0] != "endless" && args[0] != "level"))
        {
            Console.Error.WriteLine("usage: example endless|level PASSES [LEVEL_START_SCORE]");
            return 1;
        }
        GameManager.GameType = args[0] == "endless" ? Constants.EndlessGame : Constants.LevelGame;
        SceneBuilder.Build();
        // The optional third argument is applied only after Build, because the new UIManager that
        // Build creates sets UIManager.Instance in its Awake; a non-numeric value makes int.Parse
        // throw.
        if (args.Length > 2)
        {
            UIManager.Instance.LevelStartScore = int.Parse(args[2]);
        }
        // Two spawns put one obstacle at z 0 and the next ahead of it by the first one's distance:
        // 10 after a row, or the tile's GetDistance after a tile.
        PoolManager.Instance.SpawnObjs();
        PoolManager.Instance.SpawnObjs();
        // args[1] is parsed again on every check of the condition; zero or a negative count runs
        // no passes, and a non-number throws.
        for (int pass = 0; pass < int.Parse(args[1]); pass++)
        {
            // The active obstacle with the lowest z is the one the player reaches next; First
            // throws if no obstacle is active.
            GameObject obstacle = SceneBuilder.Obstacles.Where(o => o.activeSelf).OrderBy(o => o.transform.position.z).First();
            // The collider passed here belongs to the object tagged Constants.PlayerTag, and the
            // stub's SendMessage invokes OnTriggerEnter on each of the obstacle's components that
            // has one.
            obstacle.SendMessage("OnTriggerEnter", SceneBuilder.Player);
            // Sixty frames let Start run and let timed coroutines started by the trigger advance
            // before the obstacle is described.
            SceneBuilder.Frames(1f);
            Console.WriteLine(Describe(obstacle));
            // The recycle trigger sends the obstacle back to its pool and spawns the next one
            // ahead, as the tests expect, so the next pass finds a new nearest obstacle.
            obstacle.SendMessage("OnTriggerEnter", SceneBuilder.Recycle);
        }
        return 0;
    }

    /// <summary>
    /// Builds one output line: both scores and z, then row or tile details, chosen by whether the
    /// obstacle has an ObstaclePattern.
    /// </summary>
    static string Describe(GameObject obstacle)
    {
        string line = $"score {UIManager.Instance.GetScore()} level {UIManager.Instance.GetLevelScore()} z {obstacle.transform.position.z}: ";
        ObstaclePattern row = obstacle.GetComponent<ObstaclePattern>();
        if (row != null)
        {
            // One character per box in childbox order, # when shown and . when hidden; for
            // example, ##.### means only the third box is hidden.
            string boxes = string.Concat(row.childbox.Select(b => b.activeSelf ? "#" : "."));
            // Only the names whose bool is true are listed; a bool that was never set reads false,
            // so an untouched row prints an empty list.
            string bools = string.Join(",", new[] { "forwardbool", "doubleBool", "stopbool" }.Where(row.animator.GetBool));
            return line + $"row {boxes} cube {row.cube.transform.localPosition} diamond {(row.diamondCollectable.activeSelf ? "on" : "off")} trigger {row.animator.lastTrigger} bools {bools}";
        }
        // Anything without an ObstaclePattern is read as a tile; its speed prints with two
        // decimals.
        ObstacleTile tile = obstacle.GetComponent<ObstacleTile>();
        return line + $"tile {tile.pattern} played {tile.anim.lastState} trigger {tile.anim.lastTrigger} speed {tile.anim.speed:F2}";
    }
}

/// <summary>
/// The scene as the editor would hold it, built in code from an empty world: the managers, three
/// obstacle rows and three tiles in their pools, the player and the recycle trigger.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Every row and tile built, in build order, whether pooled or active; Program and the tests
    /// search it for active obstacles.
    /// </summary>
    public static List<GameObject> Obstacles = new List<GameObject>();
    public static Collider Player;
    public static Collider Recycle;

    /// <summary>
    /// Must run before any manager Instance is used: Engine.Reset empties the world and Time, then
    /// each AddComponent on the managers object runs Awake, which sets the static Instance fields.
    /// </summary>
    public static void Build()
    {
        Engine.Reset();
        Obstacles.Clear();
        GameObject managers = new GameObject();
        managers.AddComponent<UIManager>();
        ColorLerping colorLerping = managers.AddComponent<ColorLerping>();
        colorLerping.startColor = new Color(1f, 0.8f, 0f);
        colorLerping.endColor = new Color(0.9f, 0.1f, 0.4f);
        managers.AddComponent<ObjectPoolManager>();
        // Both pool types are listed, so SpawnObjs picks rows and tiles at random with equal odds.
        managers.AddComponent<PoolManager>().poolTypes = new List<PoolType> { PoolType.ObstacleRow, PoolType.ObstacleTile };
        for (int i = 0; i < 3; i++)
        {
            Row();
        }
        // Tiles are queued in this order, so the first tile spawned is the TypePlay one with
        // distance 12, followed by 8 and then 10.
        Tile(obspattern.TypePlay, true, 12f);
        Tile(obspattern.TypeTrigger, false, 8f);
        Tile(obspattern.None, false, 10f);
        // The player and recycle colliders sit on their own tagged objects, which are active and
        // stay at the origin.
        Player = Tagged(Constants.PlayerTag);
        Recycle = Tagged(Constants.pooltrigger);
    }

    // Steps the engine's frames at 60 a second.
    public static void Frames(float seconds)
    {
        // Runs as many frames as stay below seconds * 60; for example, 1 second gives 60 steps,
        // each advancing Time.time by 1/60.
        for (int frame = 0; frame < seconds * 60f; frame++)
        {
            Engine.Step(1f / 60f);
        }
    }

    // Objects are built inactive, as a prefab's fields are set before it wakes.
    static GameObject Inactive(GameObject parent, Vector3 localPosition)
    {
        GameObject obj = new GameObject();
        obj.SetActive(false);
        // A null parent leaves the object at the root, where position equals localPosition.
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = localPosition;
        return obj;
    }

    static void Row()
    {
        GameObject obj = Inactive(null, new Vector3(0f, 0f, 0f));
        ObstaclePattern row = obj.AddComponent<ObstaclePattern>();
        row.pooltype = PoolType.ObstacleRow;
        row.animator = obj.AddComponent<Animator>();
        // Six boxes 1.5 apart: x = i * 1.5 - 3.75 runs from -3.75 to 3.75, centred on the row.
        row.childbox = new GameObject[6];
        for (int i = 0; i < row.childbox.Length; i++)
        {
            row.childbox[i] = Inactive(obj, new Vector3(i * 1.5f - 3.75f, 0.5f, 0f));
            row.childbox[i].AddComponent<MeshRenderer>();
        }
        // The cube starts 4 below the row and is active on itself, while the row stays inactive
        // until it is spawned.
        row.cube = Inactive(obj, new Vector3(0f, -4f, 0f));
        row.cube.SetActive(true);
        row.diamondCollectable = Inactive(obj, new Vector3(0f, 2f, 0f));
        // Destroy queues the row in its pool; the row is already inactive, so no OnDisable is
        // sent.
        ObjectPoolManager.Instance.Destroy(row.pooltype, obj);
        Obstacles.Add(obj);
    }

    static void Tile(obspattern pattern, bool doubleIdle, float distance)
    {
        GameObject obj = Inactive(null, new Vector3(0f, 0f, 0f));
        ObstacleTile tile = obj.AddComponent<ObstacleTile>();
        tile.pooltype = PoolType.ObstacleTile;
        tile.pattern = pattern;
        tile.DoubleIdle = doubleIdle;
        tile.Distance = distance;
        tile.anim = obj.AddComponent<Animator>();
        tile.diamondCollectable = Inactive(obj, new Vector3(0f, 1f, 0f));
        ObjectPoolManager.Instance.Destroy(tile.pooltype, obj);
        Obstacles.Add(obj);
    }

    static Collider Tagged(string tag)
    {
        GameObject obj = new GameObject();
        obj.tag = tag;
        return obj.AddComponent<Collider>();
    }
}
