using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    /// <summary>
    /// Snaps the construction tab's horizontal list to one of its items.
    /// </summary>
    public class ScrollSnapConstructionTab : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;

        /// <summary>Shows the item at this index: 0 is the first, the last is the list's end.</summary>
        public void SetScrollPosition(int index)
        {
            var count = _scrollRect.content.childCount;
            _scrollRect.horizontalNormalizedPosition = count > 1 ? Mathf.Clamp01((float)index / (count - 1)) : 0f;
        }

        /// <summary>Shows the given item of the list; nothing happens for none.</summary>
        public void DragTo(Transform item)
        {
            if (item != null)
            {
                SetScrollPosition(item.GetSiblingIndex());
            }
        }
    }
}
