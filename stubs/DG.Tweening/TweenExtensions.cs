// Stand-in for DOTween's TweenExtensions and TweenSettingsExtensions, written for this project: Kill, awaiting, SetEase.
using System.Threading.Tasks;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) TweenRunner.Kill(t, complete);
        }

        /// <summary>
        /// Finishes when the tween completes or is killed; at once if it is already dead.
        /// </summary>
        public static Task AsyncWaitForCompletion(this Tween t)
        {
            if (t.dead) return Task.CompletedTask;
            t.waiter ??= new TaskCompletionSource<bool>();
            return t.waiter.Task;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
