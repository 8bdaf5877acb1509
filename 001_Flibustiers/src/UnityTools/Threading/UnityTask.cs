using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UnityTools.Threading
{
    /// <summary>
    /// A task that is resolved or failed once; continuations added with Then run on the dispatcher
    /// (or at once, on the finishing thread, when there is none). Only the first Resolve or Fail
    /// counts.
    /// </summary>
    public class UnityTask : IUnityTask
    {
        private readonly object _lock = new object();
        private readonly List<Action> _continuations = new List<Action>();
        protected readonly IDispatcher _dispatcher;
        private bool _finished;
        private object _result;
        private Exception _error;

        public UnityTask(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Runs the body on a worker thread; the task is resolved when the body returns, or failed
        /// with what it throws.
        /// </summary>
        public UnityTask(Action<IUnityTask> body, IDispatcher dispatcher)
            : this(dispatcher)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    body(this);
                    Resolve(null);
                }
                catch (Exception ex)
                {
                    Fail(ex);
                }
            });
        }

        public bool Finished
        {
            get
            {
                lock (_lock)
                {
                    return _finished;
                }
            }
        }

        public object Result
        {
            get
            {
                lock (_lock)
                {
                    return _result;
                }
            }
        }

        private Exception Error
        {
            get
            {
                lock (_lock)
                {
                    return _error;
                }
            }
        }

        public IUnityTask Resolve(object result)
        {
            Finish(result, null);
            return this;
        }

        public void Fail(Exception error)
        {
            Finish(null, error);
        }

        public IUnityTask Then(Action<object> onResolved, Action<Exception> onFailed = null, Action<float> onProgress = null, Action onFinally = null)
        {
            var next = new UnityTask(_dispatcher);
            OnFinished(() => Continue(next, () =>
            {
                if (onResolved != null)
                {
                    onResolved(Result);
                }
            }, onFailed, onFinally));
            return next;
        }

        /// <summary>
        /// Runs the callback for this task's outcome, then finishes next the same way, unless the
        /// callback throws: then next fails with that exception.
        /// </summary>
        protected void Continue(UnityTask next, Action onResolved, Action<Exception> onFailed, Action onFinally)
        {
            var error = Error;
            try
            {
                if (error == null)
                {
                    onResolved();
                }
                else if (onFailed != null)
                {
                    onFailed(error);
                }
                if (onFinally != null)
                {
                    onFinally();
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                next.Fail(ex);
                return;
            }
            next.Finish(Result, error);
        }

        /// <summary>
        /// Runs the action on the dispatcher once the task has finished.
        /// </summary>
        protected void OnFinished(Action action)
        {
            lock (_lock)
            {
                if (!_finished)
                {
                    _continuations.Add(action);
                    return;
                }
            }
            Run(action);
        }

        private void Finish(object result, Exception error)
        {
            Action[] continuations;
            lock (_lock)
            {
                if (_finished)
                {
                    return;
                }
                _finished = true;
                _result = result;
                _error = error;
                continuations = _continuations.ToArray();
                _continuations.Clear();
            }
            foreach (var action in continuations)
            {
                Run(action);
            }
        }

        private void Run(Action action)
        {
            if (_dispatcher != null)
            {
                _dispatcher.Dispatch(action);
            }
            else
            {
                action();
            }
        }
    }
}
