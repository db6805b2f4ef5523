/*
 * A static game-over flag; the tests expect rows to stop scoring once it is set.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public static bool isgameOver;
}
