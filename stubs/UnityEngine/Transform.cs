// Stand-in for Unity's Transform, written for this project: the hierarchy and local position,
// rotation and scale, with world values computed through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a tree of local position, rotation and scale and works out world values by recursing
    /// up through the parents; SetParent moves the object between its scene's root list and its
    /// parent's child list.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentValue) return;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            var go = gameObject;
            var scene = go.Root.sceneData;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            else
            {
                go.sceneData?.roots.Remove(go);
            }
            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                go.sceneData = null;
            }
            else
            {
                go.sceneData = scene;
                scene?.roots.Add(go);
            }
            // Only world position and rotation are kept here; localScale is left as it was, so the
            // world scale can change under a new parent, unlike Unity, which also adjusts the
            // local scale to keep the world scale.
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
            }
            PlayerLoop.Sync(go);
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentValue == null) return localScale;
                return Vector3.Scale(parentValue.lossyScale, localScale);
            }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        private static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        /// <summary>
        /// Moves in the object's own space (its rotation, not its scale), Unity's default.
        /// </summary>
        public void Translate(Vector3 translation) { position += TransformDirection(translation); }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        /// <summary>
        /// Finds a direct child by name; "a/b" walks down a path.
        /// </summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var child in current.children)
                {
                    if (child.gameObject.name == part) { next = child; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }
    }
}
