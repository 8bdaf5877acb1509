using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UnityTools.Threading
{
    /// <summary>
    /// Runs queued actions on the main loop, once a frame in Update. The last dispatcher created is
    /// the one Instance returns.
    /// </summary>
    public class UnityDispatcher : MonoBehaviour, IDispatcher
    {
        private readonly object _lock = new object();
        private List<Action> _queue = new List<Action>();
        private List<Action> _running = new List<Action>();
        private Thread _mainThread;

        public static UnityDispatcher Instance { get; private set; }

        private void Awake()
        {
            _mainThread = Thread.CurrentThread;
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private bool IsMainThread
        {
            get { return Thread.CurrentThread == _mainThread; }
        }

        public void Dispatch(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                DispatchLater(action);
            }
        }

        /// <summary>
        /// Always queues, even on the main thread: the action runs in the next Update.
        /// </summary>
        public void DispatchLater(Action action)
        {
            lock (_lock)
            {
                _queue.Add(action);
            }
        }

        /// <summary>
        /// Runs the action on the main thread and returns when it has run.
        /// </summary>
        public void DispatchWait(Action action)
        {
            if (IsMainThread)
            {
                action();
                return;
            }
            using (var done = new ManualResetEvent(false))
            {
                DispatchLater(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.WaitOne();
            }
        }

        public void ClearActionQueue()
        {
            lock (_lock)
            {
                _queue.Clear();
            }
        }

        private void Update()
        {
            lock (_lock)
            {
                var swap = _running;
                _running = _queue;
                _queue = swap;
            }
            foreach (var action in _running)
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            _running.Clear();
        }
    }
}
