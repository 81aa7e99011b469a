// Stand-in for Spine's Bone and BoneData, written for this project: a bone's local position and
// rotation, with its world values (in skeleton space) computed through its parents and the
// skeleton's scale, the way Spine composes bone transforms.
using System;

namespace Spine
{
    public class BoneData
    {
        public string Name { get; }

        internal BoneData(string name) { Name = name; }
    }

    public class Bone
    {
        private readonly Skeleton skeleton;

        internal Bone(string name, Skeleton skeleton)
        {
            Data = new BoneData(name);
            this.skeleton = skeleton;
        }

        public BoneData Data { get; }
        public Bone Parent { get; internal set; }

        /// <summary>
        /// Stand-in only: a bone this one turns to face in skeleton space, or null.
        /// </summary>
        internal Bone AimTarget { get; set; }

        /// <summary>
        /// Local position and rotation (degrees), relative to the parent bone.
        /// </summary>
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }

        public float WorldX { get { return World()[4]; } }
        public float WorldY { get { return World()[5]; } }

        /// <summary>
        /// The world rotation of the bone's x axis, in degrees.
        /// </summary>
        public float WorldRotationX
        {
            get
            {
                float[] m = World();
                return (float)(Math.Atan2(m[2], m[0]) * 180 / Math.PI);
            }
        }

        /// <summary>
        /// The world transform {a, b, c, d, worldX, worldY}: a root bone is scaled by the skeleton,
        /// a child is placed by its parent's matrix.
        /// </summary>
        private float[] World()
        {
            double r = Rotation * Math.PI / 180;
            float la = (float)Math.Cos(r), lb = -(float)Math.Sin(r), lc = (float)Math.Sin(r), ld = (float)Math.Cos(r);
            if (Parent == null)
            {
                float sx = skeleton.ScaleX, sy = skeleton.ScaleY;
                return new[] { la * sx, lb * sx, lc * sy, ld * sy, X * sx, Y * sy };
            }
            float[] p = Parent.World();
            float wx = p[0] * X + p[1] * Y + p[4], wy = p[2] * X + p[3] * Y + p[5];
            if (AimTarget != null)
            {
                double aim = Math.Atan2(AimTarget.WorldY - wy, AimTarget.WorldX - wx);
                float cos = (float)Math.Cos(aim), sin = (float)Math.Sin(aim);
                return new[] { cos, -sin, sin, cos, wx, wy };
            }
            return new[]
            {
                p[0] * la + p[1] * lc, p[0] * lb + p[1] * ld,
                p[2] * la + p[3] * lc, p[2] * lb + p[3] * ld,
                wx, wy
            };
        }

        public override string ToString() { return Data.Name; }
    }
}
