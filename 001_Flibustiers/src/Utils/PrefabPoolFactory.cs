using UnityEngine;

namespace Utils
{
    /// <summary>A pool of copies of a prefab, shown when taken and hidden when released.</summary>
    public class PrefabPoolFactory : PrefabPoolInstances
    {
        public PrefabPoolFactory(GameObject prefab)
            : base(prefab, g => g.SetActive(true), g => g.SetActive(false))
        {
        }

        public T Instantiate<T>() where T : Component
        {
            return Instantiate<T>(null);
        }
    }
}
