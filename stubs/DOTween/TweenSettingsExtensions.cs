// Stand-in for DOTween (DG.Tweening): settings chained on a tween.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // Runs action once when the tween reaches its end (not when it is killed).
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
