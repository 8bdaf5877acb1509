using System;

namespace UnityTools.Threading
{
    /// <summary>
    /// An operation that finishes once, either resolved with a result or failed with an error.
    /// Continuations run on the task's dispatcher.
    /// </summary>
    public interface IUnityTask
    {
        /// <summary>
        /// True once the task is resolved or has failed.
        /// </summary>
        bool Finished { get; }

        object Result { get; }

        IUnityTask Resolve(object result);

        /// <summary>
        /// Any callback may be null. onResolved gets the result, onFailed the error, onFinally runs
        /// after either; no task here reports progress, so onProgress is never called. The
        /// returned task finishes after the callbacks have run: resolved with this task's result,
        /// or failed with this task's error or a callback's exception.
        /// </summary>
        IUnityTask Then(Action<object> onResolved, Action<Exception> onFailed = null, Action<float> onProgress = null, Action onFinally = null);
    }
}
