// Stands in for DOTween Pro's DOTweenAnimation component: DORestart restarts the tweens that have this
// component as their target.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DORestart() => DOTweenLoop.Restart(this);
    }
}
