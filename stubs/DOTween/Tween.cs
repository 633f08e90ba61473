// Stand-in for DOTween (DG.Tweening): a running tween, advanced by the hidden runner in scaled time.
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal readonly Transform target;
        internal readonly float duration;
        // Sets the target's value for a progress from 0 to 1 (1 is the final value).
        internal readonly System.Action<float> apply;
        internal float elapsed;
        internal bool isActive = true;
        internal TweenCallback onComplete;

        internal Tween(Transform target, float duration, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
        }
    }
}
