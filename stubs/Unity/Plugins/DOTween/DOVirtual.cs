// Stands in for DOTween (DG.Tweening): tweens of a plain value reported to a callback.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, Action<float> onVirtualUpdate)
        {
            float value = from;
            Tweener t = new ValueTweener<float>(null, () => value, v => { value = v; onVirtualUpdate(v); }, to, duration, Mathf.Lerp);
            t.ChangeStartValue(from);
            return t;
        }
    }
}
