// Stand-in for spine-unity's SkeletonExtensions, written for this project: bone positions and
// rotations in Unity terms.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        /// <summary>
        /// The bone's skeleton-space position through the skeleton object's transform.
        /// </summary>
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
        {
            return spineGameObjectTransform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY));
        }

        public static Quaternion GetQuaternion(this Bone bone) { return Quaternion.Euler(0, 0, bone.WorldRotationX); }

        public static void SetLocalPosition(this Bone bone, Vector3 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
        }
    }
}
