using System;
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

        /// <summary>
        /// Destroys every child (at the end of the frame, as Destroy does).
        /// </summary>
        public static void ClearChilds(this Transform parent)
        {
            foreach (Transform child in parent)
            {
                Object.Destroy(child.gameObject);
            }
        }

        public static RectTransform GetRectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }

        public static Rect rect(this Transform transform)
        {
            return transform.GetRectTransform().rect;
        }

        /// <summary>
        /// Moves the pivot without moving the rect on screen: the position shifts by the pivot's
        /// change in scaled size units.
        /// </summary>
        public static void SetPivot(this RectTransform rectTransform, Vector2 pivot)
        {
            var size = rectTransform.rect.size;
            var scale = rectTransform.localScale;
            var deltaPivot = pivot - rectTransform.pivot;
            rectTransform.pivot = pivot;
            rectTransform.localPosition += new Vector3(deltaPivot.x * size.x * scale.x, deltaPivot.y * size.y * scale.y);
        }

        /// <summary>
        /// Adds one widget made from the prefab under this container for each item, as
        /// AnItemsPanel.FillItems does.
        /// </summary>
        public static void FillItems<TC, TItem>(this Transform container, TC prefab, IEnumerable<TItem> itemsData, Action<TC, TItem> setItemWidget) where TC : MonoBehaviour
        {
            AnItemsPanel.FillItems(container, prefab, itemsData, setItemWidget);
        }
    }
}
