/*
 * Tracks each copy made by Instantiate<T> in one of two collections: _used while a caller holds
 * it, _free once released and hidden. Instantiate<T> moves a copy from _free (or a new one) into
 * _used, Release moves it back, and Collect destroys and empties _free. Copies from
 * Instantiate(parent) go into neither, so Release ignores them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Utils
{
    /// <summary>
    /// Copies of one loaded prefab. Instantiate&lt;T&gt; reuses a released copy or makes a new one and
    /// calls onInstantiate; Release calls onRelease and keeps the copy for reuse; Collect destroys
    /// the kept copies. Instantiate(parent) makes a copy the caller owns alone.
    /// </summary>
    public class PrefabPoolInstances
    {
        private readonly GameObject _prefab;
        private readonly Action<GameObject> _onInstantiate;
        private readonly Action<GameObject> _onRelease;
        /// <summary>
        /// Released copies, taken back from the end of the list.
        /// </summary>
        private readonly List<GameObject> _free = new List<GameObject>();
        private readonly HashSet<GameObject> _used = new HashSet<GameObject>();

        public PrefabPoolInstances(GameObject prefab, Action<GameObject> onInstantiate, Action<GameObject> onRelease)
        {
            _prefab = prefab;
            _onInstantiate = onInstantiate;
            _onRelease = onRelease;
        }

        public GameObject Prefab
        {
            get { return _prefab; }
        }

        public PrefabInstance Instantiate(Transform parent)
        {
            return new PrefabInstance(_prefab, parent);
        }

        public T Instantiate<T>(Transform parent) where T : Component
        {
            GameObject instance = null;
            // Unity reports a destroyed object as null, so free copies destroyed elsewhere are
            // dropped here until a live one is found or the list runs out.
            while (instance == null && _free.Count > 0)
            {
                instance = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
            }

            // Passing false keeps the prefab's local layout under the new parent, for new and
            // reused copies alike.
            if (instance == null)
                instance = Object.Instantiate(_prefab, parent, false);
            else
                instance.transform.SetParent(parent, false);

            // Registered before onInstantiate runs, so Release accepts the copy from now on.
            _used.Add(instance);
            if (_onInstantiate != null)
                _onInstantiate(instance);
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

        public void Release(GameObject instance)
        {
            // A copy not handed out here, or already released, is left alone, so _free never holds
            // the same copy twice.
            if (!_used.Remove(instance))
                return;
            if (_onRelease != null)
                _onRelease(instance);
            _free.Add(instance);
        }

        public void Collect()
        {
            // Only kept copies are destroyed; those still in _used stay with their callers.
            foreach (var instance in _free)
            {
                if (instance != null)
                    Object.Destroy(instance);
            }
            _free.Clear();
        }
    }
}
