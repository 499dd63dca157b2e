using UnityEngine;

/// <summary>
/// A screen resolution and the scale offset applied to the layout on it.
/// </summary>
[System.Serializable]
public class ScreenVector
{
    public Vector2 resolution;
    public float offset;

    public bool EqualResolution(Vector2 screen)
    {
        return resolution == screen;
    }
}
