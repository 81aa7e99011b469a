// Stand-in for Unity's CircleCollider2D, written for this project: a circle whose radius grows with
// the larger of the transform's x and y scale.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D shape
        {
            get
            {
                Vector2 center = WorldCenter(out var s);
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Shape2D(center, new Vector2(r, r), true);
            }
        }
    }
}
