using System;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Keeps objects for reuse: Pop gives a pooled one or a newly created one, Push takes it back
    /// (calling onPush), and Purge drops every pooled one (calling destroy on each).
    /// </summary>
    public class PoolFactory<T>
    {
        private readonly Func<T> _create;
        private readonly Action<T> _destroy;
        private readonly Action<T> _onPush;
        private readonly Stack<T> _free = new Stack<T>();

        public PoolFactory(Func<T> create, Action<T> destroy = null, Action<T> onPush = null)
        {
            _create = create;
            _destroy = destroy;
            _onPush = onPush;
        }

        public T Pop()
        {
            return _free.Count > 0 ? _free.Pop() : _create();
        }

        public void Push(T item)
        {
            if (_onPush != null)
                _onPush(item);
            _free.Push(item);
        }

        public void Purge()
        {
            while (_free.Count > 0)
            {
                var item = _free.Pop();
                if (_destroy != null)
                    _destroy(item);
            }
        }
    }
}
