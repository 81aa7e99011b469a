using Spine.Unity;
using UnityEngine;

/// <summary>
/// extension methods of SkeletonMecanim
/// </summary>
public static class SkeletonMecanimExtension
{
    /// <summary>
    /// A world point in the skeleton's own space, with the skeleton's ScaleX flip undone, so a
    /// bone under the root set there sits on the point.
    /// </summary>
    public static Vector3 GetSkeletonSpacePoint(this SkeletonMecanim skeletonMecanim, Vector3 worldPoint)
    {
        Vector3 point = skeletonMecanim.transform.InverseTransformPoint(worldPoint);
        point.x *= skeletonMecanim.Skeleton.ScaleX;
        return point;
    }
}
