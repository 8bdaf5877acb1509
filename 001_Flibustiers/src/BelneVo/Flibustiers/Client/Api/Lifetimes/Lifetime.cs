using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace BelneVo.Flibustiers.Client.Api.Lifetimes
{
    /// <summary>
    /// A span of time that ends once. Actions added to it run once, in reverse order of adding,
    /// when its definition terminates; an action added after that runs at once.
    /// An action that throws does not stop the others; the first failure is rethrown at the end.
    /// </summary>
    public class Lifetime
    {
        private readonly bool _eternal;
        private List<Action> _actions = new List<Action>();

        internal Lifetime(bool eternal)
        {
            _eternal = eternal;
        }

        public bool IsTerminated
        {
            get { return _actions == null; }
        }

        public void AddAction(Action action)
        {
            if (_eternal)
                return;
            if (_actions == null)
            {
                action();
                return;
            }
            _actions.Add(action);
        }

        /// <summary>Runs <paramref name="open"/> now and <paramref name="close"/> when the lifetime ends.</summary>
        public void AddBracket(Action open, Action close)
        {
            open();
            AddAction(close);
        }

        /// <summary>A nested definition that ends with this lifetime or sooner.</summary>
        public LifetimeDefinition Define(string id = null)
        {
            return Lifetimes.Define(this, id);
        }

        internal void RemoveAction(Action action)
        {
            if (_actions != null)
                _actions.Remove(action);
        }

        internal void Terminate()
        {
            var actions = _actions;
            if (actions == null || _eternal)
                return;
            _actions = null;
            ExceptionDispatchInfo failure = null;
            for (var i = actions.Count - 1; i >= 0; i--)
            {
                try
                {
                    actions[i]();
                }
                catch (Exception e)
                {
                    if (failure == null)
                        failure = ExceptionDispatchInfo.Capture(e);
                }
            }
            if (failure != null)
                failure.Throw();
        }
    }
}
