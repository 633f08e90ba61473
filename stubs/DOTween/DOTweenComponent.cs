// Stand-in for DOTween (DG.Tweening.Core): the hidden runner that advances all live tweens every frame.
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
