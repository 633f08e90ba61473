// Stand-in for DOTween (DG.Tweening): a tween that changes one value of its target.
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, System.Action<float> apply)
            : base(target, duration, apply)
        {
        }
    }
}
