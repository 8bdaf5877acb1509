using System;
using System.Threading;

namespace UnityTools.Threading
{
    /// <summary>
    /// A task with a typed result; see UnityTask.
    /// </summary>
    public class UnityTask<T> : UnityTask, IUnityTask<T>
    {
        public UnityTask(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        /// <summary>
        /// Runs the body on a worker thread; the body resolves the task it is given, now or later.
        /// A body that throws fails the task.
        /// </summary>
        public UnityTask(Action<IUnityTask<T>> body, IDispatcher dispatcher)
            : base(dispatcher)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    body(this);
                }
                catch (Exception ex)
                {
                    Fail(ex);
                }
            });
        }

        public new T Result
        {
            get
            {
                var result = base.Result;
                return result == null ? default(T) : (T)result;
            }
        }

        public IUnityTask<T> Resolve(T result)
        {
            base.Resolve(result);
            return this;
        }

        public IUnityTask<T> Then(Action<T> onResolved, Action<Exception> onFailed = null, Action<float> onProgress = null, Action onFinally = null)
        {
            var next = new UnityTask<T>(_dispatcher);
            OnFinished(() => Continue(next, () =>
            {
                if (onResolved != null)
                {
                    onResolved(Result);
                }
            }, onFailed, onFinally));
            return next;
        }
    }
}
