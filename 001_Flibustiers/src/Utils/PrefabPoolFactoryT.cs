using System;
using UnityEngine;

namespace Utils
{
    /// <summary>A pool of copies of a prefab's component, shown when taken and hidden when released.</summary>
    public class PrefabPoolFactory<T> : PrefabPoolInstances, IDisposable where T : Component
    {
        public PrefabPoolFactory(T prefab)
            : base(prefab.gameObject, g => g.SetActive(true), g => g.SetActive(false))
        {
        }

        public new T Instantiate(Transform parent)
        {
            return Instantiate<T>(parent);
        }

        public bool IsInstantiated(T instance)
        {
            return IsInstantiated(instance.gameObject);
        }

        public void Dispose()
        {
            Collect();
        }
    }
}
