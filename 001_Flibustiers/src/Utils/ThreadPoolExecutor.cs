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
    }
}
