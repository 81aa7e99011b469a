/*
 * Extension helpers that rotate vectors in the XY plane and replace a Vector3's z.
 */
using UnityEngine;

public static class Vector3Extension
{
    /// <summary>
    /// Rotates counter-clockwise by angle degrees about z by summing the rotated x and y axes. The
    /// result's z is always 0, so (1, 0, 5) at 90 returns about (0, 1, 0).
    /// </summary>
    public static Vector3 Rotate(this Vector3 v, float angle) 
    {
        var a = angle * Mathf.Deg2Rad;
        var ux = new Vector3(Mathf.Cos(a), Mathf.Sin(a));
        var uy = new Vector3(-Mathf.Sin(a), Mathf.Cos(a));
        var vx = v.x * ux;
        var vy = v.y * uy;
        return vx + vy;
    }

    /// <summary>
    /// The same vector with its z replaced.
    /// </summary>
    public static Vector3 WithZ(this Vector3 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    /// <summary>
    /// The same basis rotation for Vector2; (0, 1) at 90 gives about (-1, 0).
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float angle) 
    {
        var a = angle * Mathf.Deg2Rad;
        var ux = new Vector2(Mathf.Cos(a), Mathf.Sin(a));
        var uy = new Vector2(-Mathf.Sin(a), Mathf.Cos(a));
        var vx = v.x * ux;
        var vy = v.y * uy;
        return vx + vy;
    }
}
