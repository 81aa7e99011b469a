// Stand-in for Unity's RaycastHit2D, written for this project: the result of a 2D ray query; true
// when something was hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private Collider2D hitCollider;

        public float distance;
        public Vector2 point;
        public Vector2 normal;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.hitCollider != null; }
    }
}
