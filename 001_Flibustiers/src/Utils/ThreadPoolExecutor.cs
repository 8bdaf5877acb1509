using System;
using System.Threading;
using UnityEngine;
using UnityTools.Threading;

namespace Utils
{
    /// <summary>
    /// Runs work on the thread pool; an exception from the work is logged on the main thread.
    /// </summary>
    public class ThreadPoolExecutor
    {
        private readonly IDispatcher _dispatcher;
        private readonly ILogger _logger;

        public ThreadPoolExecutor(IDispatcher dispatcher, ILogger logger)
        {
            _dispatcher = dispatcher;
            _logger = logger;
        }

        public void QueueUserWorkItem(Action work)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    _dispatcher.Dispatch(() => _logger.LogException(e));
                }
            });
        }

        /// <summary>
        /// Runs work on the thread pool; the task resolves with its result (Then runs through the
        /// dispatcher), or fails with the exception the work threw.
        /// </summary>
        public IUnityTask<T> QueueUserWorkItem<T>(Func<T> work)
        {
            return new UnityTask<T>(task => task.Resolve(work()), _dispatcher);
        }
    }
}
