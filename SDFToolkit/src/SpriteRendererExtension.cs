using UnityEngine;

/// <summary>
/// extension methods of SpriteRenderer
/// </summary>
public static class SpriteRendererExtension
{
    public static void SetAlpha(this SpriteRenderer renderer, float a)
    {
        // Color is a struct: copy it, set the alpha, then assign it back.
        var color = renderer.color;
        color.a = a;
        renderer.color = color;
    }

    public static float Alpha(this SpriteRenderer renderer)
    {
        return renderer.color.a;
    }
}
