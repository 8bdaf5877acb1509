// Stands in for DOTween (DG.Tweening): the base of every tween. Runs on the frame clock; ease is not applied.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Waits out the delay once, then captures the start value and applies the linear position in
    /// each loop, reversing odd loops for Yoyo, until the loop count ends, never for a negative
    /// count. Unlike DOTween, no ease is applied; a destroyed target stops the tween.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool isRelative;
        internal Action onComplete;
        internal Action onUpdate;
        internal Action onStepComplete;
        internal bool active = true;
        internal bool inSequence;

        private float _delayElapsed;
        private float _elapsed;
        private int _completedLoops;
        private bool _started;

        internal float FullDuration { get { return delay + duration * Math.Max(1, loops); } }

        // Captures the start value once the delay has passed.
        internal abstract void Begin();

        // Applies the value at position t (0..1) of one loop.
        internal abstract void Apply(float t);

        internal void Tick(float dt)
        {
            if (!active)
                return;
            if (TargetGone())
            {
                active = false;
                return;
            }
            if (!_started)
            {
                _delayElapsed += dt;
                if (_delayElapsed < delay)
                    return;
                dt = _delayElapsed - delay;
                _started = true;
                Begin();
            }
            _elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(1f, _elapsed / duration);
            bool backwards = loopType == LoopType.Yoyo && _completedLoops % 2 == 1;
            Apply(backwards ? 1f - t : t);
            onUpdate?.Invoke();
            if (t < 1f)
                return;
            _completedLoops++;
            _elapsed = duration <= 0f ? 0f : _elapsed - duration;
            onStepComplete?.Invoke();
            if (loops >= 0 && _completedLoops >= Math.Max(1, loops))
            {
                active = false;
                onComplete?.Invoke();
            }
        }

        internal void Kill(bool complete)
        {
            if (!active)
                return;
            if (complete && !TargetGone())
            {
                if (!_started)
                {
                    _started = true;
                    Begin();
                }
                CompleteNow();
            }
            active = false;
            if (complete)
                onComplete?.Invoke();
        }

        internal virtual void CompleteNow()
        {
            bool backwards = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            Apply(backwards ? 0f : 1f);
        }

        internal bool HasTarget(object t)
        {
            return target != null && ReferenceEquals(target, t);
        }

        private bool TargetGone()
        {
            return target is UnityEngine.Object o && o == null;
        }
    }
}
