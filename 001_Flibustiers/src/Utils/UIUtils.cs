using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Helpers for components that find their parts on their own object.
    /// </summary>
    public static class UIUtils
    {
        /// <summary>
        /// Fills a field left empty in the inspector with the matching component of the object;
        /// a field already set is kept.
        /// </summary>
        public static void FindAndSet<T>(ref T field, GameObject gameObject) where T : Component
        {
            if (field == null)
            {
                field = gameObject.GetComponent<T>();
            }
        }
    }
}
