// Stand-in for DOTween (DG.Tweening.Plugins.Options): the options type of Vector3 tweens (no options are used).
namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }
}
