using System;
using System.Collections;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Utils
{
    /// <summary>
    /// Loads prefabs from the game's resources by path and pools their instances. Each path has
    /// one shared result, so every caller asking for it shares the loaded prefab and its pool.
    /// </summary>
    public class ResourceManager : IDisposable
    {
        private readonly ICoroutineProvider _coroutineProvider;
        private readonly Dictionary<string, ResourceResult> _map = new Dictionary<string, ResourceResult>();

        public ResourceManager(ICoroutineProvider coroutineProvider)
        {
            _coroutineProvider = coroutineProvider;
        }

        public ResourceResult GetPrefab(string path)
        {
            ResourceResult result;
            if (!_map.TryGetValue(path, out result))
            {
                result = new ResourceResult(path, _coroutineProvider);
                _map[path] = result;
            }
            return result;
        }

        /// <summary>
        /// Destroys the released instances kept for reuse, for every path.
        /// </summary>
        public void Collect()
        {
            foreach (var result in _map.Values)
            {
                result.Collect();
            }
        }

        /// <summary>
        /// Destroys every instance of every path and forgets them all, as on a game restart.
        /// </summary>
        public void Dispose()
        {
            foreach (var result in _map.Values)
            {
                result.Dispose();
            }
            _map.Clear();
        }

        /// <summary>
        /// One prefab path: its load, once started, and the instances made from it. Released
        /// instances are kept hidden and handed out again before new ones are made.
        /// </summary>
        public class ResourceResult : IDisposable
        {
            private readonly string _path;
            private readonly ICoroutineProvider _coroutineProvider;
            private readonly List<Action<ResourceResult>> _waiting = new List<Action<ResourceResult>>();
            private readonly HashSet<GameObject> _used = new HashSet<GameObject>();
            private readonly Stack<GameObject> _free = new Stack<GameObject>();
            private Coroutine _loading;

            public ResourceResult(string path, ICoroutineProvider coroutineProvider)
            {
                _path = path;
                _coroutineProvider = coroutineProvider;
            }

            public GameObject Prefab { get; private set; }

            public bool IsCompleted { get; private set; }

            /// <summary>
            /// True once a finished load found no prefab at the path.
            /// </summary>
            public bool IsError => IsCompleted && Prefab == null;

            /// <summary>
            /// Calls back at once when the load has finished, otherwise when it does, unless the
            /// lifetime has ended by then. The first call starts the load.
            /// </summary>
            public void LoadAsync(Lifetime lifetime, Action<ResourceResult> onLoaded)
            {
                if (IsCompleted)
                {
                    onLoaded(this);
                    return;
                }

                Action<ResourceResult> listener = result =>
                {
                    if (!lifetime.IsTerminated)
                    {
                        onLoaded(result);
                    }
                };
                _waiting.Add(listener);
                lifetime.AddAction(() => _waiting.Remove(listener));

                if (_loading == null)
                {
                    _loading = _coroutineProvider.StartCoroutine(Load());
                }
            }

            private IEnumerator Load()
            {
                var request = Resources.LoadAsync<GameObject>(_path);
                yield return request;
                _loading = null;
                Prefab = request.asset as GameObject;
                IsCompleted = true;
                foreach (var listener in _waiting.ToArray())
                {
                    listener(this);
                }
                _waiting.Clear();
            }

            /// <summary>
            /// Callers instantiate without waiting for LoadAsync; the prefab is then loaded at once.
            /// </summary>
            public T Instantiate<T>(Transform parent = null) where T : Component
            {
                if (!IsCompleted)
                {
                    Prefab = Resources.Load<GameObject>(_path);
                    IsCompleted = true;
                }
                GameObject instance;
                if (_free.Count > 0)
                {
                    instance = _free.Pop();
                    instance.transform.SetParent(parent, false);
                    instance.SetActive(true);
                }
                else
                {
                    instance = parent != null ? Object.Instantiate(Prefab, parent, false) : Object.Instantiate(Prefab);
                }
                _used.Add(instance);
                return instance.GetComponent<T>();
            }

            public bool IsInstantiated(GameObject instance)
            {
                return _used.Contains(instance);
            }

            public void Release(Component instance)
            {
                Release(instance.gameObject);
            }

            /// <summary>
            /// An instance this result did not hand out, or already took back, is left alone.
            /// </summary>
            public void Release(GameObject instance)
            {
                if (_used.Remove(instance))
                {
                    instance.SetActive(false);
                    _free.Push(instance);
                }
            }

            /// <summary>
            /// Destroys the released instances kept for reuse.
            /// </summary>
            public void Collect()
            {
                while (_free.Count > 0)
                {
                    var instance = _free.Pop();
                    if (instance != null)
                    {
                        Object.Destroy(instance);
                    }
                }
            }

            /// <summary>
            /// Destroys every instance and forgets the prefab, so the next LoadAsync loads again.
            /// </summary>
            public void Dispose()
            {
                if (_loading != null)
                {
                    _coroutineProvider.StopCoroutine(_loading);
                    _loading = null;
                }
                _waiting.Clear();
                Collect();
                foreach (var instance in _used)
                {
                    if (instance != null)
                    {
                        Object.Destroy(instance);
                    }
                }
                _used.Clear();
                Prefab = null;
                IsCompleted = false;
            }
        }
    }
}
