using System;

namespace Utils
{
    /// <summary>
    /// Runs its action once, on the first Dispose.
    /// </summary>
    public class DisposableAction : IDisposable
    {
        private Action _action;

        public DisposableAction(Action action)
        {
            _action = action;
        }

        public void Dispose()
        {
            var action = _action;
            _action = null;
            if (action != null)
            {
                action();
            }
        }
    }
}
