// Stand-in for Unity's BoxCollider2D, written for this project: an axis-aligned box of size times
// the transform's scale.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Shape2D shape
        {
            get
            {
                Vector2 center = WorldCenter(out var s);
                return new Shape2D(center, new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f, false);
            }
        }
    }
}
