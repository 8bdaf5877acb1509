using System;

namespace UnityTools.Threading
{
    /// <summary>
    /// A task with a typed result.
    /// </summary>
    public interface IUnityTask<T> : IUnityTask
    {
        new T Result { get; }

        IUnityTask<T> Resolve(T result);

        /// <summary>
        /// As IUnityTask.Then, with the result typed.
        /// </summary>
        IUnityTask<T> Then(Action<T> onResolved, Action<Exception> onFailed = null, Action<float> onProgress = null, Action onFinally = null);
    }
}
