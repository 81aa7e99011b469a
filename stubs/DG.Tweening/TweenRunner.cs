// Stand-in for DOTween's tween manager, written for this project: starts, advances, completes and kills tweens once a frame.
using System;
using System.Collections.Generic;
using System.Threading;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Starts a tween; begin reads the start value on the first update, apply writes the eased value.
        /// </summary>
        internal static TweenerCore<T1, T2, TO> Start<T1, T2, TO>(float duration, UnityEngine.Object target, Action begin, Action<float> apply)
        {
            var t = new TweenerCore<T1, T2, TO> { duration = duration, target = target, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        /// <summary>
        /// Advances every tween by dt (called by the frame loop after async continuations).
        /// </summary>
        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.dead) continue;
                if ((object)t.target != null && t.target == null)
                {
                    Kill(t, false);
                    continue;
                }
                try
                {
                    Begin(t);
                    t.elapsed += dt;
                    if (t.elapsed >= t.duration - 1e-5f) Kill(t, true);
                    else t.apply?.Invoke(Evaluate(t.ease, t.elapsed / t.duration));
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void Begin(Tween t)
        {
            if (t.started) return;
            t.started = true;
            t.begin?.Invoke();
        }

        /// <summary>
        /// Stops the tween; with complete, writes the end value and calls onComplete first.
        /// Waiting tasks finish on the next pump of the main loop's context, as DOTween's polling
        /// await does, so awaiting code never runs inside the caller of Kill.
        /// </summary>
        internal static void Kill(Tween t, bool complete)
        {
            if (t.dead) return;
            t.dead = true;
            tweens.Remove(t);
            try
            {
                if (complete)
                {
                    Begin(t);
                    t.apply?.Invoke(1);
                    t.onComplete?.Invoke();
                }
            }
            finally
            {
                var waiter = t.waiter;
                var context = SynchronizationContext.Current;
                if (waiter != null)
                {
                    if (context != null) context.Post(_ => waiter.TrySetResult(true), null);
                    else waiter.TrySetResult(true);
                }
            }
        }

        /// <summary>
        /// Drops every tween; their waiting tasks never finish (tests start afresh).
        /// </summary>
        internal static void Reset()
        {
            foreach (var t in tweens) t.dead = true;
            tweens.Clear();
        }

        private static float Evaluate(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.OutSine: return MathF.Sin(x * MathF.PI / 2);
                case Ease.InOutSine: return (1 - MathF.Cos(x * MathF.PI)) / 2;
                case Ease.OutCubic: x -= 1; return x * x * x + 1;
                default: return x * (2 - x);
            }
        }
    }
}
