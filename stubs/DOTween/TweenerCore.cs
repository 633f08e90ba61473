// Stand-in for DOTween (DG.Tweening.Core): the concrete tweener type the shortcuts return.
using UnityEngine;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(Transform target, float duration, System.Action<float> apply)
            : base(target, duration, apply)
        {
        }
    }
}
