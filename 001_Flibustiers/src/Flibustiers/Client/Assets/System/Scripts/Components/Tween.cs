using System;

namespace Flibustiers.Client.Assets.System.Scripts.Components
{
    /// <summary>
    /// A number running from one value to another over a duration. The ease function maps the
    /// elapsed share of the duration (0..1) to the share of the way covered.
    /// </summary>
    public class Tween
    {
        private float _from;
        private float _to;
        private float _duration;
        private Func<float, float> _ease;
        private float _time;

        public Tween(float from, float to, float duration, Func<float, float> ease)
        {
            Reset(from, to, duration, ease);
        }

        public float Value { get; private set; }

        public bool IsComplete
        {
            get { return _time >= _duration; }
        }

        public void Reset(float from, float to, float duration, Func<float, float> ease)
        {
            _from = from;
            _to = to;
            _duration = duration;
            _ease = ease;
            _time = 0f;
            Value = from;
        }

        public void AdvanceTime(float deltaTime)
        {
            _time += deltaTime;
            float ratio = _duration <= 0f ? 1f : Math.Min(1f, _time / _duration);
            Value = _from + (_to - _from) * _ease(ratio);
        }
    }
}
