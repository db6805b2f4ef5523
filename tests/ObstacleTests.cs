/*
 * Checks the obstacles in the scene that SceneBuilder builds. Rows pick patterns by score band,
 * colour and hide their boxes, show diamonds and score once; tiles animate by pattern; recycling
 * returns an obstacle and spawns the next one ahead. Tests run one at a time because the world,
 * Time and the managers' Instance fields are static, and each test rebuilds them. SpawnRow and
 * Enter take the place of the pooling and collisions that the engine would drive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the example's scene, built anew in an empty world.
/// </summary>
public class ObstacleTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test rebuilds the scene; the static game
    /// type and game-over flag survive Build, so they are reset here.
    /// </summary>
    public ObstacleTests()
    {
        GameManager.GameType = Constants.EndlessGame;
        PlayerMovement.isgameOver = false;
        SceneBuilder.Build();
    }

    /// <summary>
    /// Raises the score before spawning so the row's OnEnable sees it, then spawns the front row of
    /// the queue at z 5; only three rows exist, so a test must return rows before spawning a
    /// fourth.
    /// </summary>
    static ObstaclePattern SpawnRow(int addScore)
    {
        UIManager.Instance.IncreaseScore(addScore);
        return ObjectPoolManager.Instance.Spawn(PoolType.ObstacleRow, new Vector3(0f, 0f, 5f)).GetComponent<ObstaclePattern>();
    }

    static void Enter(Component obstacle, Collider other)
    {
        obstacle.gameObject.SendMessage("OnTriggerEnter", other);
    }

    /// <summary>
    /// Score 125 gives Ptn01_Idle with no box hidden, and 160 gives Ptn02_Idle with two hidden.
    /// Endless play ignores LevelStartScore, so 150 + 10 stays in the first band, while level play
    /// counts 150 + 10 = 160.
    /// </summary>
    [Theory]
    [InlineData(Constants.EndlessGame, 0, 125, "Ptn01_Idle", 0)]
    [InlineData(Constants.EndlessGame, 150, 10, "Ptn01_Idle", 0)]
    [InlineData(Constants.EndlessGame, 0, 160, "Ptn02_Idle", 2)]
    [InlineData(Constants.LevelGame, 150, 10, "Ptn02_Idle", 2)]
    public void RowPatternFollowsTheScoreBand(string gameType, int levelStart, int score, string trigger, int hidden)
    {
        GameManager.GameType = gameType;
        UIManager.Instance.LevelStartScore = levelStart;
        ObstaclePattern row = SpawnRow(score);
        // All boxes are shown on spawn; they are hidden only once the player enters.
        Assert.All(row.childbox, box => Assert.True(box.activeSelf));
        Enter(row, SceneBuilder.Player);
        Assert.Equal(trigger, row.animator.lastTrigger);
        Assert.Equal(hidden, row.childbox.Count(box => !box.activeSelf));
        // Half of the hidden boxes, here one of the two, must fall among the first three, so each
        // half of the row loses one box.
        Assert.Equal(hidden / 2, row.childbox.Take(3).Count(box => !box.activeSelf));
    }

    [Fact]
    public void RowPast275NeverPicksPattern07AndParksTheCube()
    {
        // The row spawns at 260, then the score becomes 276 for the respawns; sixty respawns give
        // the random pick many chances to choose pattern 07, which would hide a box or move the
        // cube.
        ObstaclePattern row = SpawnRow(260);
        UIManager.Instance.IncreaseScore(16);
        for (int i = 0; i < 60; i++)
        {
            ObjectPoolManager.Instance.Destroy(PoolType.ObstacleRow, row.gameObject);
            row = SpawnRow(0);
            Assert.All(row.childbox, box => Assert.True(box.activeSelf));
            Assert.Equal(new Vector3(0f, -4f, 0f), row.cube.transform.localPosition);
        }
    }

    [Fact]
    public void RowGivesEachBoxOneColourOfTheRow()
    {
        ObstaclePattern row = SpawnRow(0);
        ColorLerping colorLerping = Object.FindObjectOfType<ColorLerping>();
        IEnumerable<Color> colours = row.childbox.Select(box => box.GetComponent<MeshRenderer>().material.color);
        // Sorting by green lets the boxes take the colours in any order; green falls from 0.8 to
        // 0.1 in steps of 0.14, so the six colours sort one way only.
        Assert.Equal(Enumerable.Range(0, 6).Select(colorLerping.GetColorforObstacle).OrderBy(c => c.g), colours.OrderBy(c => c.g));
    }

    [Fact]
    public void DiamondShowsOnlyOnRowsEnabledAtScoresDivisibleBy3()
    {
        // Score 3 is divisible by 3, so the diamond shows; after the recycle the score is 4, and
        // the loop spawns rows until the same row comes back, enabled at score 4.
        ObstaclePattern row = SpawnRow(3);
        Assert.True(row.diamondCollectable.activeSelf);
        Enter(row, SceneBuilder.Recycle);
        UIManager.Instance.IncreaseScore(1);
        while (SpawnRow(0) != row)
        {
        }
        Assert.False(row.diamondCollectable.activeSelf);
    }

    [Fact]
    public void RowScoresOncePerActivationAndNotAfterGameOver()
    {
        // The second entry adds nothing, so scoring happens once per activation; a fresh row
        // entered after game over adds nothing either.
        ObstaclePattern row = SpawnRow(0);
        Enter(row, SceneBuilder.Player);
        Enter(row, SceneBuilder.Player);
        Assert.Equal(1, UIManager.Instance.GetScore());
        PlayerMovement.isgameOver = true;
        Enter(SpawnRow(0), SceneBuilder.Player);
        Assert.Equal(1, UIManager.Instance.GetScore());
    }

    [Fact]
    public void Pattern07CubeFillsTheHiddenBoxAndRises()
    {
        // At score 260 one box is hidden and the cube stands under it at world y 0; one second
        // after the player enters, it has risen to between 1.9 and 2.
        ObstaclePattern row = SpawnRow(260);
        Vector3 box = Assert.Single(row.childbox, b => !b.activeSelf).transform.position;
        Assert.Equal(new Vector3(box.x, 0f, box.z), row.cube.transform.position);
        Enter(row, SceneBuilder.Player);
        SceneBuilder.Frames(1f);
        Assert.InRange(row.cube.transform.position.y, 1.9f, 2f);
    }

    [Theory]
    [InlineData(210)]
    [InlineData(240)]
    public void Patterns05And06ClearStopboolAfterATenthOfASecond(int score)
    {
        // Scores 210 and 240 choose patterns 05 and 06; stopbool must be true at 0.05 s and false
        // by 0.15 s.
        ObstaclePattern row = SpawnRow(score);
        Enter(row, SceneBuilder.Player);
        SceneBuilder.Frames(0.05f);
        Assert.True(row.animator.GetBool("stopbool"));
        SceneBuilder.Frames(0.1f);
        Assert.False(row.animator.GetBool("stopbool"));
    }

    [Theory]
    [InlineData(obspattern.TypePlay)]
    [InlineData(obspattern.TypeTrigger)]
    [InlineData(obspattern.None)]
    public void TileScoresAndAnimatesByItsPattern(obspattern pattern)
    {
        ObstacleTile tile = SceneBuilder.Obstacles.Select(o => o.GetComponent<ObstacleTile>()).First(t => t != null && t.pattern == pattern);
        // Speed is zeroed so that the assert shows enabling the tile sets a fresh speed between
        // 0.5 and 1.75.
        tile.anim.speed = 0f;
        tile.gameObject.SetActive(true);
        Assert.True(tile.diamondCollectable.activeSelf);
        Assert.InRange(tile.anim.speed, 0.5f, 1.75f);
        // The trigger set on enable is kept so that a new trigger on entry can be told apart from
        // it.
        string trigger = tile.anim.lastTrigger;
        string[] sides = { Constants.EnableLeft, Constants.EnableRight };
        Enter(tile, SceneBuilder.Player);
        Assert.Equal(1, UIManager.Instance.GetScore());
        // TypePlay must play EnableLeft or EnableRight, TypeTrigger must set one of them as a new
        // trigger, and None must do neither.
        Assert.Equal(pattern == obspattern.TypePlay, sides.Contains(tile.anim.lastState));
        Assert.Equal(pattern == obspattern.TypeTrigger, tile.anim.lastTrigger != trigger && sides.Contains(tile.anim.lastTrigger));
    }

    [Theory]
    [InlineData(PoolType.ObstacleRow, 10f)]
    [InlineData(PoolType.ObstacleTile, 12f)]
    public void RecycleReturnsTheObstacleAndSpawnsTheNextAhead(PoolType type, float distance)
    {
        // A single pool type makes both spawns the same kind: the first at z 0, the second at its
        // distance, which is 10 for a row or 12 for the TypePlay tile.
        PoolManager.Instance.poolTypes = new List<PoolType> { type };
        PoolManager.Instance.SpawnObjs();
        PoolManager.Instance.SpawnObjs();
        GameObject first = SceneBuilder.Obstacles.Single(o => o.activeSelf && o.transform.position.z == 0f);
        first.SendMessage("OnTriggerEnter", SceneBuilder.Recycle);
        Assert.False(first.activeSelf);
        // Recycling spawns a third obstacle ahead of the second: 10 + 10 = 20 for rows, and 12 + 8
        // = 20 for tiles, since the TypeTrigger tile queued next has distance 8.
        Assert.Equal(new[] { distance, 20f }, SceneBuilder.Obstacles.Where(o => o.activeSelf).Select(o => o.transform.position.z).OrderBy(z => z));
        // All three obstacles of the type are spent by then, so the returned first obstacle is
        // alone in the queue and comes out next.
        Assert.Same(first, ObjectPoolManager.Instance.Spawn(type, new Vector3(0f, 0f, 0f)));
    }
}
