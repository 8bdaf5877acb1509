using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Utils
{
    /// <summary>
    /// An event with two arguments. Each listener stays subscribed for its own lifetime, and every
    /// listener is dropped when the signal's owner lifetime ends.
    /// </summary>
    public class Signal<T1, T2>
    {
        private readonly Lifetime _lifetime;
        private readonly List<Action<T1, T2>> _listeners = new List<Action<T1, T2>>();

        public Signal(Lifetime lifetime)
        {
            _lifetime = lifetime;
            _lifetime.AddAction(_listeners.Clear);
        }

        public void Subscribe(Lifetime lifetime, Action<T1, T2> listener)
        {
            if (_lifetime.IsTerminated)
                return;
            LifetimeUtls.Add(_listeners, lifetime, listener);
        }

        public void Fire(T1 value1, T2 value2)
        {
            foreach (var listener in _listeners.ToArray())
                listener(value1, value2);
        }
    }
}
