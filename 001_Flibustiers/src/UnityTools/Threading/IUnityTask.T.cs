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
        /// Either callback may be null. onFinally runs after whichever of the other two ran.
        /// </summary>
        IUnityTask<T> Then(Action<T> onResolved, Action<Exception> onFailed = null, Action onFinally = null);
    }
}
