// Stand-in for DOTween's TweenerCore and plugin options, written for this project: typed shells over Tween.
namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct QuaternionOptions
    {
    }

    public struct FloatOptions
    {
    }
}
