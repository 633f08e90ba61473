// Stand-in for DOTween (DG.Tweening): the Transform shortcuts that start tweens, and DOKill.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Moves the world position in a straight line from where it is now to endValue.
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.position;
            return TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration,
                p => target.position = Snap(p >= 1f ? endValue : Vector3.Lerp(start, endValue, p), snapping)));
        }

        // Moves the local position in a straight line from where it is now to endValue.
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            return TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration,
                p => target.localPosition = Snap(p >= 1f ? endValue : Vector3.Lerp(start, endValue, p), snapping)));
        }

        // Shakes the local position about its start: vibrato shakes per second, each one turned by up to
        // randomness degrees from the reverse of the last, along the axes strength names and scaled by it
        // (shrinking to nothing when fadeOut), and ends back at the start.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = target.localPosition;
            int segments = Mathf.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[segments + 1];
            Vector3 axes = new Vector3(strength.x != 0f ? 1f : 0f, strength.y != 0f ? 1f : 0f, strength.z != 0f ? 1f : 0f);
            Vector3 dir = Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), 0f) * Vector3.forward;
            for (int i = 1; i < segments; i++)
            {
                if (i > 1)
                    dir = Quaternion.Euler(Random.Range(-randomness, randomness), Random.Range(-randomness, randomness), Random.Range(-randomness, randomness)) * (Vector3.zero - dir);
                dir = Vector3.Scale(dir, axes).normalized;
                float scale = fadeOut ? 1f - (float)i / segments : 1f;
                points[i] = Vector3.Scale(dir, strength) * scale;
            }
            return TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, p =>
            {
                if (p >= 1f)
                {
                    target.localPosition = start;
                    return;
                }
                float at = p * segments;
                int i = Mathf.Min((int)at, segments - 1);
                target.localPosition = Snap(start + Vector3.Lerp(points[i], points[i + 1], at - i), snapping);
            }));
        }

        // Stops the target's tweens (running their end and OnComplete only when complete); returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z)) : v;
        }
    }
}
