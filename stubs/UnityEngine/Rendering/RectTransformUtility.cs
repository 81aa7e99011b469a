// Stand-in for Unity's RectTransformUtility, written for this project: a screen point in a rect's
// local space.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// Without a camera the screen point in pixels is the world point (an overlay canvas); with
        /// one it goes through cam.ScreenToWorldPoint. Then into the rect's space. Always true.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z) : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
