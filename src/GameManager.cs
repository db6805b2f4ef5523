/*
 * Holds the game type, which Program and the tests set before spawning.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static string GameType = Constants.EndlessGame;
}
