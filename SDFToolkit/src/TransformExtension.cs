using UnityEngine;

/// <summary>
/// extension methods of transform
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// flip scale.x of the transform
    /// </summary>
    /// <param name="transform"></param>
    public static void Flip(this Transform transform)
    {
        var localScale = transform.localScale;
        transform.localScale = new Vector3(-localScale.x, localScale.y, localScale.z);
    }
}
