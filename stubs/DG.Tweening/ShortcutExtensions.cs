// Stand-in for DOTween's Transform shortcuts, written for this project: DOMove, DOLocalMove and DORotate.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here; DOTween rounds the values to integers when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return TweenRunner.Start<Vector3, Vector3, VectorOptions>(duration, target,
                () => from = target.position, k => target.position = Vector3.Lerp(from, endValue, k));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return TweenRunner.Start<Vector3, Vector3, VectorOptions>(duration, target,
                () => from = target.localPosition, k => target.localPosition = Vector3.Lerp(from, endValue, k));
        }

        /// <summary>
        /// Turns the world euler angles the shortest way on each axis (RotateMode.Fast).
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default;
            // mode is ignored, so every mode turns the shortest way, unlike in DOTween.
            return TweenRunner.Start<Quaternion, Vector3, QuaternionOptions>(duration, target,
                () => from = target.eulerAngles,
                k => target.eulerAngles = new Vector3(Turn(from.x, endValue.x, k), Turn(from.y, endValue.y, k), Turn(from.z, endValue.z, k)));
        }

        private static float Turn(float from, float to, float k) { return from + Mathf.DeltaAngle(from, to) * k; }
    }
}
