// Stand-in for spine-unity's SkeletonRenderer and SkeletonMecanim, written for this project: they
// hold a Skeleton whose bones the host lists in boneNames; nothing is drawn or animated.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        /// <summary>
        /// Stand-in only: the skeleton's bones, "name" or "name:parentName", as the host sets them.
        /// </summary>
        public string[] boneNames;

        [NonSerialized] public Skeleton skeleton;

        public SkeletonRenderer() { skeleton = new Skeleton(() => boneNames); }

        public Skeleton Skeleton { get { return skeleton; } }
    }

    public class SkeletonMecanim : SkeletonRenderer { }
}
