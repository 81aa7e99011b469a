// Stand-in for DOTween's DOVirtual, written for this project: tweens without a target (values and delayed calls).
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>
        /// Calls back with the eased value on each update, and with the end value when it completes.
        /// </summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return TweenRunner.Start<float, float, FloatOptions>(duration, null, null,
                k => onVirtualUpdate(Mathf.LerpUnclamped(from, to, k)));
        }

        /// <summary>
        /// The callback runs after the delay, before anything added to onComplete.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = TweenRunner.Start<float, float, FloatOptions>(delay, null, null, null);
            t.onComplete = callback;
            return t;
        }
    }
}
