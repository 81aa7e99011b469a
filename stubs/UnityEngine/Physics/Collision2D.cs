// Stand-in for Unity's Collision2D, written for this project: what OnCollisionEnter2D receives,
// the other collider of the contact.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
