/*
 * Small static helpers: formatting a grid point, taking absolute values of 2D components, choosing
 * a scale-match value from the screen aspect, and filling in an "XX" placeholder.
 */
using UnityEngine;

public static class GameUtil
{
    public static string PointToString(Vector3Int point)
    {
        // For example, (1, 2, 3) becomes "1, 2 | 3".
        return point.x + ", " + point.y + " | " + point.z;
    }

    public static Vector2 VectorAbs(Vector3 vec2)
    {
        // The z component is dropped.
        return new Vector2(Mathf.Abs(vec2.x), Mathf.Abs(vec2.y));
    }
    
    public static float GetScaleMatch()
    {
        // Returns 0 when the screen is narrower than 9:16 and 1 otherwise. For example, 1080x2400
        // gives 0.45, so the result is 0; 1080x1920 gives exactly 0.5625, so the result is 1.
        if ((float)Screen.width / Screen.height < 0.5625f)
            return 0f;
        return 1;
    }

    public static string ReplaceXX(string xxString, int intValue)
    {
        // Every occurrence of "XX" is replaced, not just the first.
        return xxString.Replace("XX", intValue.ToString());
    }
}
