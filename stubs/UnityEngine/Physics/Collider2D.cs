// Stand-in for Unity's Collider2D, written for this project: an axis-aligned shape at its transform
// (rotation ignored) that physics queries, triggers and contacts use while it counts.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        /// <summary>
        /// Every collider attached to a GameObject; queries skip those that do not count.
        /// </summary>
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public Vector2 offset;
        public bool isTrigger;

        internal override void OnAttached() { all.Add(this); }
        internal override void OnRemoved() { all.Remove(this); }

        /// <summary>
        /// Enabled, active in the hierarchy, in a loaded scene and not destroyed.
        /// </summary>
        internal bool Counts
        {
            get { return !isDestroyed && enabled && owner != null && owner.activeInHierarchy && owner.IsLive; }
        }

        internal abstract Shape2D shape { get; }

        /// <summary>
        /// The world centre: the transform position plus the offset scaled by the lossy scale.
        /// </summary>
        internal Vector2 WorldCenter(out Vector2 scale)
        {
            Vector3 s = transform.lossyScale;
            scale = new Vector2(s.x, s.y);
            return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
        }

        public Bounds bounds
        {
            get
            {
                var s = shape;
                return new Bounds(new Vector3(s.center.x, s.center.y, transform.position.z), new Vector3(s.half.x * 2, s.half.y * 2, 0));
            }
        }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>
        /// True when both colliders count and overlap or touch.
        /// </summary>
        public bool IsTouching(Collider2D collider)
        {
            return collider != null && collider != this && Counts && collider.Counts && shape.Overlaps(collider.shape, Shape2D.touch);
        }

        /// <summary>
        /// True when this collider counts and touches any other counting collider on those layers.
        /// </summary>
        public bool IsTouchingLayers(int layerMask)
        {
            if (!Counts) return false;
            foreach (var c in all)
            {
                if (c != this && (layerMask & (1 << c.gameObject.layer)) != 0 && IsTouching(c)) return true;
            }
            return false;
        }
    }
}
