// Stand-in for DOTween (DG.Tweening): the list of live tweens and the runner object that ticks them.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps the live tweens in one list and ticks them every frame from a runner object that
    /// survives scene loads.
    /// </summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            // Created on the first tween, and again if the runner object was destroyed.
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            // A copy, because callbacks may start or kill tweens.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.isActive)
                    continue;
                if (t.target == null)
                {
                    Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                // Progress runs linearly here with no easing, unlike DOTween, whose tweens default
                // to an OutQuad ease.
                float progress = t.duration > 0f ? Mathf.Clamp01(t.elapsed / t.duration) : 1f;
                t.apply(progress);
                if (progress >= 1f)
                    Complete(t);
            }
        }

        internal static int Kill(Component target, bool complete)
        {
            int killed = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.isActive || !ReferenceEquals(t.target, target))
                    continue;
                killed++;
                if (complete)
                {
                    t.apply(1f);
                    Complete(t);
                }
                else
                {
                    Remove(t);
                }
            }
            return killed;
        }

        static void Complete(Tween t)
        {
            Remove(t);
            if (t.onComplete != null)
                t.onComplete();
        }

        static void Remove(Tween t)
        {
            t.isActive = false;
            tweens.Remove(t);
        }
    }
}
