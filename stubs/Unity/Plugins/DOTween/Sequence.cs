// Stands in for DOTween (DG.Tweening): tweens and callbacks played one after another or side by side.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Places Append and Join items on one timeline and feeds each nested tween the time since its
    /// start; unlike DOTween, after the first pass nested tweens are killed and callbacks stay
    /// fired, so further loops replay nothing.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float Start;
            public Tween Tween;
            public Action Callback;
            public float Fed;
            public bool Fired;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastStart;

        internal Sequence()
        {
            DOTween.Register(this);
        }

        public Sequence Append(Tween t)
        {
            _lastStart = duration;
            return Add(_lastStart, t);
        }

        public Sequence Join(Tween t)
        {
            return Add(_lastStart, t);
        }

        public Sequence AppendCallback(Action callback)
        {
            _items.Add(new Item { Start = duration, Callback = callback });
            return this;
        }

        private Sequence Add(float start, Tween t)
        {
            if (t == null)
                return this;
            t.inSequence = true;
            _items.Add(new Item { Start = start, Tween = t });
            duration = Math.Max(duration, start + t.FullDuration);
            return this;
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float t)
        {
            float now = t * duration;
            foreach (Item item in _items)
            {
                if (now < item.Start)
                    continue;
                if (item.Callback != null)
                {
                    if (!item.Fired)
                    {
                        item.Fired = true;
                        item.Callback();
                    }
                    continue;
                }
                float feed = now - item.Start - item.Fed;
                item.Fed += feed;
                item.Tween.Tick(Math.Max(0f, feed));
            }
            if (t >= 1f)
            {
                foreach (Item item in _items)
                    if (item.Tween != null && item.Tween.active)
                        item.Tween.Kill(true);
            }
        }

        internal override void CompleteNow()
        {
            foreach (Item item in _items)
            {
                if (item.Callback != null)
                {
                    if (!item.Fired)
                    {
                        item.Fired = true;
                        item.Callback();
                    }
                }
                else
                {
                    item.Tween.Kill(true);
                }
            }
        }

    }
}
