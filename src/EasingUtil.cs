using System;
using UnityEngine;

public static class EasingUtil
{
    public static float linear(float start, float end, float value)
    {
        return start + (end - start) * value;
    }

    /// <summary>
    /// Eases each axis from start to end with the given easing.
    /// </summary>
    public static Vector3 EaseVector3(Func<float, float, float, float> ease, Vector3 start, Vector3 end, float value)
    {
        return new Vector3(ease(start.x, end.x, value), ease(start.y, end.y, value), ease(start.z, end.z, value));
    }
}
