/*
 * Static helpers: mouse and screen to world conversion using Camera.main and the z = 0 plane,
 * random coin flips, and RectTransform extensions for world-space rects and mouse hit tests.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static class Helper
{
    /// <summary>
    /// Normal forward with distance 0 makes this the z = 0 plane.
    /// </summary>
    public static Plane xyPlane = new Plane() {normal = Vector3.forward};
    public static bool IsSameDir(float dirA, float dirB) {
        // Mathf.Sign returns 1 for 0, so zero counts as positive: IsSameDir(0, 5) is true and
        // IsSameDir(0, -5) is false.
        return Mathf.Sign(dirA) == Mathf.Sign(dirB);
    }

    public static Vector3 WorldMousePos() {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The hit result is ignored. If the ray misses, distance is 0 and the ray origin comes back.
        xyPlane.Raycast(ray, out var distance);
        return ray.GetPoint(distance);
    }

    public static Vector3 ScreenToWorldPos(Vector2 screenPos) {
        return Camera.main.ScreenToWorldPoint(screenPos);
    }

    public static bool RandHalf() { return (Random.Range(0f, 1.0f) < 0.5f); }
    /// <summary>
    /// Float Random.Range includes both ends. A value of 0.3 gives true about 30% of the time, a
    /// value of 0 or less never does, and a value above 1 always does.
    /// </summary>
    public static bool Probability(float value) { return (Random.Range(0f, 1.0f) < value); }
    public static bool IsMouseOverUIObject() {
        return EventSystem.current.IsPointerOverGameObject();
    }

    public static Rect GetRect(this RectTransform rectTransform) {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0 and 2
        // span the rect.
        return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
    }

    
    public static bool IsMouseOver(this RectTransform rectTransform) {
        // The rect is in world units and the mouse position in pixels; the two agree on a Screen
        // Space Overlay canvas, where world and screen coordinates coincide.
        return rectTransform.GetRect().Contains(Input.mousePosition);
    }
}
