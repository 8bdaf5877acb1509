using System;

namespace UnityTools.Threading
{
    /// <summary>
    /// Runs actions on the thread that owns the dispatcher (the main loop for UnityDispatcher).
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// Runs the action at once when called on the owner thread, otherwise queues it for the
        /// owner's next turn.
        /// </summary>
        void Dispatch(Action action);
    }
}
