// Stand-in helper for Unity's 2D physics, written for this project (Unity has no such type): the
// world shape of a collider, an axis-aligned box or a circle, with overlap and ray tests.
using System;

namespace UnityEngine
{
    internal struct Shape2D
    {
        /// <summary>
        /// Margin within which shapes count as touching.
        /// </summary>
        internal const float touch = 1e-3f;

        /// <summary>
        /// Margin for solid contact: shapes block each other only when they sink in deeper than this.
        /// </summary>
        internal const float solid = -1e-4f;

        internal Vector2 center;
        internal Vector2 half;
        internal bool circle;

        internal Shape2D(Vector2 center, Vector2 half, bool circle)
        {
            this.center = center;
            this.half = half;
            this.circle = circle;
        }

        internal Shape2D Moved(Vector2 delta) { return new Shape2D(center + delta, half, circle); }

        /// <summary>
        /// True when the gap between the shapes is below margin (negative: they overlap by more than -margin).
        /// </summary>
        internal bool Overlaps(Shape2D other, float margin)
        {
            Vector2 d = center - other.center;
            if (circle && other.circle) return d.magnitude < half.x + other.half.x + margin;
            if (!circle && !other.circle)
            {
                return Math.Abs(d.x) < half.x + other.half.x + margin && Math.Abs(d.y) < half.y + other.half.y + margin;
            }
            Shape2D box = circle ? other : this;
            Shape2D round = circle ? this : other;
            var nearest = new Vector2(
                Mathf.Clamp(round.center.x, box.center.x - box.half.x, box.center.x + box.half.x),
                Mathf.Clamp(round.center.y, box.center.y - box.half.y, box.center.y + box.half.y));
            return (round.center - nearest).magnitude < round.half.x + margin;
        }

        /// <summary>
        /// Casts a ray (dir normalized); a ray starting inside hits at distance 0 with normal -dir.
        /// </summary>
        internal bool Raycast(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0;
            normal = -dir;
            if (circle)
            {
                Vector2 m = origin - center;
                float c = Vector2.Dot(m, m) - half.x * half.x;
                if (c < 0) return true;
                float b = Vector2.Dot(m, dir);
                float disc = b * b - c;
                if (b > 0 || disc < 0) return false;
                distance = -b - (float)Math.Sqrt(disc);
                normal = (origin + dir * distance - center).normalized;
                return distance <= maxDistance;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 2; i++)
            {
                float o = i == 0 ? origin.x : origin.y;
                float d = i == 0 ? dir.x : dir.y;
                float lo = (i == 0 ? center.x : center.y) - (i == 0 ? half.x : half.y);
                float hi = lo + 2 * (i == 0 ? half.x : half.y);
                if (d == 0)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = Math.Min((lo - o) / d, (hi - o) / d), t2 = Math.Max((lo - o) / d, (hi - o) / d);
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                }
                tmax = Math.Min(tmax, t2);
            }
            if (tmax < tmin || tmax < 0) return false;
            if (tmin < 0) return tmax > 0;
            distance = tmin;
            normal = axis == 0 ? new Vector2(-Math.Sign(dir.x), 0) : new Vector2(0, -Math.Sign(dir.y));
            return distance <= maxDistance;
        }
    }
}
