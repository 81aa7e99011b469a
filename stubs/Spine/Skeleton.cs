// Stand-in for Spine's Skeleton, written for this project: named bones, the skeleton's scale
// (ScaleX -1 mirrors it) and the current skin's name; no attachments or animation.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly Func<string[]> boneSpecs;
        private List<Bone> bones;

        /// <summary>
        /// The bones are built on first use from specs "name", "name:parentName",
        /// "name:parentName@x,y" (local position) and "...>targetName" (the bone turns to face that
        /// bone, as the skeleton's aim constraint does).
        /// </summary>
        internal Skeleton(Func<string[]> boneSpecs) { this.boneSpecs = boneSpecs; }

        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;

        /// <summary>
        /// Stand-in only: the name given to the last SetSkin (null before).
        /// </summary>
        public string Skin { get; private set; }

        public void SetSkin(string skinName) { Skin = skinName; }

        public Bone FindBone(string boneName)
        {
            foreach (var bone in Bones())
            {
                if (bone.Data.Name == boneName) return bone;
            }
            return null;
        }

        private List<Bone> Bones()
        {
            if (bones != null) return bones;
            bones = new List<Bone>();
            var parents = new List<string>();
            var targets = new List<string>();
            foreach (var spec in boneSpecs() ?? Array.Empty<string>())
            {
                string[] aim = spec.Split('>');
                string[] at = aim[0].Split('@');
                string[] parts = at[0].Split(':');
                var bone = new Bone(parts[0].Trim(), this);
                if (at.Length > 1)
                {
                    string[] xy = at[1].Split(',');
                    bone.X = float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture);
                    bone.Y = float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture);
                }
                bones.Add(bone);
                parents.Add(parts.Length > 1 && parts[1].Trim() != "" ? parts[1].Trim() : null);
                targets.Add(aim.Length > 1 ? aim[1].Trim() : null);
            }
            for (int i = 0; i < bones.Count; i++)
            {
                if (parents[i] != null) bones[i].Parent = FindBone(parents[i]);
                if (targets[i] != null) bones[i].AimTarget = FindBone(targets[i]);
            }
            return bones;
        }
    }
}
