using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Utils
{
    /// <summary>
    /// An event without arguments. Each listener stays subscribed for its own lifetime, and every
    /// listener is dropped when the signal's owner lifetime ends.
    /// </summary>
    public class Signal
    {
        private readonly Lifetime _lifetime;
        private readonly List<Action> _listeners = new List<Action>();

        public Signal(Lifetime lifetime)
        {
            _lifetime = lifetime;
            _lifetime.AddAction(_listeners.Clear);
        }

        public void Subscribe(Lifetime lifetime, Action listener)
        {
            if (_lifetime.IsTerminated)
                return;
            LifetimeUtls.Add(_listeners, lifetime, listener);
        }

        public void Fire()
        {
            foreach (var listener in _listeners.ToArray())
                listener();
        }

        /// <summary>Fires to every listener; one that throws is logged after the message and the rest still run.</summary>
        public void Fire(string errorMessage)
        {
            foreach (var listener in _listeners.ToArray())
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(errorMessage + e);
                }
            }
        }
    }
}
