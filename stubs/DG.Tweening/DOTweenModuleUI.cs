// Stand-in for DOTween's UI module, written for this project: DOFade on a CanvasGroup's alpha.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0;
            return TweenRunner.Start<float, float, FloatOptions>(duration, target,
                () => from = target.alpha, k => target.alpha = Mathf.LerpUnclamped(from, endValue, k));
        }
    }
}
