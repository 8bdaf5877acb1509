using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parenting helpers: a child added keeps its local position, rotation and scale.
    /// </summary>
    public static class TransformEx
    {
        public static void AddChild(this Transform parent, Transform child)
        {
            child.SetParent(parent, false);
        }

        public static void AddChild(this GameObject parent, GameObject child)
        {
            child.transform.SetParent(parent.transform, false);
        }

        public static void AddChild(this GameObject parent, Transform child)
        {
            child.SetParent(parent.transform, false);
        }

        /// <summary>
        /// The direct children, in order, as a new list.
        /// </summary>
        public static List<Transform> GetChildren(this Transform parent)
        {
            var children = new List<Transform>(parent.childCount);
            for (var i = 0; i < parent.childCount; i++)
            {
                children.Add(parent.GetChild(i));
            }
            return children;
        }
    }
}
