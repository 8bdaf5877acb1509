// Stands in for DOTween (DG.Tweening): the value tween behind DOTween.To and the DO* shortcuts.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// Reads the start when the delay ends unless ChangeStartValue fixed it, adds it to the end
    /// under SetRelative, then interpolates linearly.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T, T> _add;
        private T _start;
        private T _end;
        private bool _startFixed;

        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add = null)
        {
            this.target = target;
            this.duration = duration;
            _getter = getter;
            _setter = setter;
            _end = end;
            _lerp = lerp;
            _add = add;
            DOTween.Register(this);
        }

        internal override void Begin()
        {
            if (!_startFixed)
                _start = _getter();
            if (isRelative && _add != null)
                _end = _add(_start, _end);
        }

        internal override void Apply(float t)
        {
            _setter(_lerp(_start, _end, t));
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            _start = (T)Convert.ChangeType(newStartValue, typeof(T));
            _startFixed = true;
            if (newDuration > 0f)
                duration = newDuration;
            return this;
        }
    }
}
