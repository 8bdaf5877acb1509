using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Utils
{
    /// <summary>
    /// An event with one argument. Each listener stays subscribed for its own lifetime, and every
    /// listener is dropped when the signal's owner lifetime ends.
    /// </summary>
    public class Signal<T> : ISignal<T>
    {
        private readonly Lifetime _lifetime;
        private readonly List<Action<T>> _listeners = new List<Action<T>>();

        public Signal(Lifetime lifetime)
        {
            _lifetime = lifetime;
            _lifetime.AddAction(_listeners.Clear);
        }

        public void Subscribe(Lifetime lifetime, Action<T> listener)
        {
            if (_lifetime.IsTerminated)
                return;
            LifetimeUtls.Add(_listeners, lifetime, listener);
        }

        public void Fire(T value)
        {
            foreach (var listener in _listeners.ToArray())
                listener(value);
        }

        /// <summary>Fires to every listener; one that throws is logged after the message and the rest still run.</summary>
        public void Fire(T value, string errorMessage)
        {
            foreach (var listener in _listeners.ToArray())
            {
                try
                {
                    listener(value);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(errorMessage + e);
                }
            }
        }
    }
}
