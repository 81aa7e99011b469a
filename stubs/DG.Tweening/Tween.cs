// Stand-in for DOTween's Tween and Tweener, written for this project: a running tween's state, advanced by TweenRunner.
using System;
using System.Threading.Tasks;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Linear,
        OutSine,
        InOutSine,
        OutQuad,
        OutCubic
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        /// <summary>
        /// Called once when the tween reaches its end (or is killed with complete = true).
        /// </summary>
        public TweenCallback onComplete;

        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started;
        internal bool dead;

        /// <summary>
        /// The animated object, or null for virtual tweens; a destroyed target kills the tween.
        /// </summary>
        internal UnityEngine.Object target;

        /// <summary>
        /// Reads the start value, on the first update.
        /// </summary>
        internal Action begin;

        /// <summary>
        /// Writes the value for an eased progress from 0 to 1.
        /// </summary>
        internal Action<float> apply;

        internal TaskCompletionSource<bool> waiter;
    }

    public abstract class Tweener : Tween
    {
    }
}
