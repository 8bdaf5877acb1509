using System.Collections;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace AsyncBundles
{
    /// <summary>
    /// Downloads bundles in the order asked, at most MaxThreads at a time. A loader leaves the
    /// running list when its download ends, and the next waiting one starts. When the lifetime
    /// ends, running downloads are stopped and the queue is emptied.
    /// </summary>
    public class AsyncBundleQueue
    {
        private readonly ICoroutineProvider _coroutineProvider;
        private readonly List<AsyncBundleLoader> _queue = new List<AsyncBundleLoader>();
        private readonly Dictionary<AsyncBundleLoader, Coroutine> _current = new Dictionary<AsyncBundleLoader, Coroutine>();
        private int _maxThreads = 4;

        public AsyncBundleQueue(Lifetime lifetime, ICoroutineProvider coroutineProvider)
        {
            _coroutineProvider = coroutineProvider;
            lifetime.AddAction(() =>
            {
                foreach (var coroutine in _current.Values)
                {
                    _coroutineProvider.StopCoroutine(coroutine);
                }
                _current.Clear();
                _queue.Clear();
            });
        }

        public IAsyncLoaderItemProgress[] Current
        {
            get
            {
                var result = new IAsyncLoaderItemProgress[_current.Count];
                var i = 0;
                foreach (var loader in _current.Keys)
                {
                    result[i++] = loader;
                }
                return result;
            }
        }

        public IAsyncLoaderItemProgress[] Queue => _queue.ToArray();

        public int MaxThreads
        {
            get { return _maxThreads; }
            set
            {
                _maxThreads = value;
                ProcessQueue();
            }
        }

        public void Enqueue(AsyncBundleLoader loader)
        {
            if (!_queue.Contains(loader) && !_current.ContainsKey(loader))
            {
                _queue.Add(loader);
                ProcessQueue();
            }
        }

        private void ProcessQueue()
        {
            while (_current.Count < _maxThreads && _queue.Count > 0)
            {
                var loader = _queue[0];
                _queue.RemoveAt(0);
                _current[loader] = null;
                var coroutine = _coroutineProvider.StartCoroutine(Run(loader));
                // A download that ended at once has already left the running list.
                if (_current.ContainsKey(loader))
                {
                    _current[loader] = coroutine;
                }
            }
        }

        private IEnumerator Run(AsyncBundleLoader loader)
        {
            yield return loader.Download();
            _current.Remove(loader);
            ProcessQueue();
        }
    }
}
