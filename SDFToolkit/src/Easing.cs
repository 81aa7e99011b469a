/*
 * Easing curves that map t from 0 to 1 onto 0 to 1.
 */
using UnityEngine;


/// <summary>
/// 0->1平滑插值
/// </summary>
public static class Easing
{
    public static float QuadEasingOut(float t)
    {
        return 1f - (1f - t) * (1f - t);
    }

    public static float CubicEasingOut(float t)
    {
        return 1f - (1f - t) * (1f - t) * (1f - t);
    }

    public static float CubicEasingIn(float t)
    {
        return t * t * t;
    }

    public static float AEasing(float a, float t)
    {
        // Symmetric S-curve whose steepness grows with a. It always gives 0.5 at t = 0.5; with a =
        // 2 and t = 0.25 it gives 0.0625 / (0.0625 + 0.5625) = 0.1.
        return Mathf.Pow(t, a) / (Mathf.Pow(t, a) + Mathf.Pow(1 - t, a));
    }
}
