using UnityEngine;

/// <summary>
/// Keeps the run's score. The level score adds it to the score that the chosen level starts from.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    public int LevelStartScore;
    int score;

    void Awake()
    {
        Instance = this;
    }

    public void IncreaseScore(int amount)
    {
        score += amount;
    }

    public int GetScore()
    {
        return score;
    }

    public int GetLevelScore()
    {
        return LevelStartScore + score;
    }
}
