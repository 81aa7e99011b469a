// Stand-in for Unity's Rigidbody2D, written for this project: a body that Physics2D.Step moves by
// its velocity (and gravity when dynamic) and turns by its angular velocity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();

        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
        public Vector2 velocity;

        /// <summary>
        /// Degrees per second about z.
        /// </summary>
        public float angularVelocity;

        /// <summary>
        /// Torque added with ForceMode2D.Force, applied over the next step.
        /// </summary>
        [System.NonSerialized]
        internal float torque;

        internal override void OnAttached() { all.Add(this); }
        internal override void OnRemoved() { all.Remove(this); }

        /// <summary>
        /// Mass and inertia are taken as 1: an impulse changes the angular velocity at once, a force
        /// over the next step.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) angularVelocity += torque * Mathf.Rad2Deg;
            else this.torque += torque;
        }
    }
}
