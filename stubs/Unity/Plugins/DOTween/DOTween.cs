// Stands in for DOTween (DG.Tweening): the tween list, advanced once a frame by a hidden runner object.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps all tweens in one list, creating on first use a persistent runner that ticks top-level
    /// tweens each frame and drops finished ones; Kill and IsTweening match by target.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static TweenRunner _runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(null, getter, setter, endValue, duration, Mathf.Lerp, (a, b) => a + b);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.active && !t.inSequence && t.HasTarget(targetOrId))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in _tweens)
                if (t.active && !t.inSequence && t.HasTarget(targetOrId))
                    return true;
            return false;
        }

        internal static void Register(Tween t)
        {
            _tweens.Add(t);
            if (_runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<TweenRunner>();
            }
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in _tweens.ToArray())
                if (!t.inSequence)
                    t.Tick(dt);
            _tweens.RemoveAll(t => !t.active || t.inSequence);
        }

        internal static void Clear()
        {
            _tweens.Clear();
            _runner = null;
        }
    }
}
