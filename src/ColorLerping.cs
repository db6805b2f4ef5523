using UnityEngine;

/// <summary>
/// Gives each box of a row its colour, lerped from startColor to endColor over the row's boxes.
/// </summary>
public class ColorLerping : MonoBehaviour
{
    public Color startColor;
    public Color endColor;
    public int boxCount = 6;

    public Color GetColorforObstacle(int index)
    {
        return Color.Lerp(startColor, endColor, index / (float)(boxCount - 1));
    }
}
