// Stands in for DOTween (DG.Tweening): the hidden object whose Update advances every tween.
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            DOTween.Clear();
        }
    }
}
