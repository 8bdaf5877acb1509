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
        /// The returned task finishes after the callback has run: resolved with this task's
        /// result, or failed with this task's error or the callback's exception.
        /// </summary>
        IUnityTask Then(Action<IUnityTask> onResolved, Action<Exception> onFailed = null);
    }
}
