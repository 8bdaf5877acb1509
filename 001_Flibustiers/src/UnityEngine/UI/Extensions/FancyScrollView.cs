/*
 * Defines base types for scrolling-list cells. An empty sealed class serves as the context type
 * when a list has no shared context, and the one-parameter versions bind to it. The cell base
 * stores its data index and exposes no-op virtual hooks for context, content and position.
 * SetVisible switches the cell's GameObject on and off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// MonoBehabiour to null context class to FancyScrollView
    /// </summary>
    public sealed class FancyScrollViewNullContext
    {
    }

    /// <summary>
    /// MonoBehabiour
    /// </summary>
    public class FancyScrollView<TData> : FancyScrollView<TData, FancyScrollViewNullContext>
    {
    }

    /// <summary>
    /// Cell UI of FancyScrollView
    /// </summary>
    public class FancyScrollViewCell<TData, TContext> : MonoBehaviour
        where TContext : class
    {
        /// <summary>
        /// Settable from outside; nothing in this class reads it.
        /// </summary>
        public int DataIndex { get; set; }
        public virtual void SetContext(TContext context)
        {
        }

        public virtual void UpdateContent(TData itemData)
        {
        }

        public virtual void UpdatePosition(float position)
        {
        }

        public virtual void SetVisible(bool visible)
        {
            // Deactivating the GameObject also stops Update and running coroutines on hidden
            // cells.
            gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Cell UI of FancyScrollView
    /// </summary>
    public class FancyScrollViewCell<TData> : FancyScrollViewCell<TData, FancyScrollViewNullContext>
    {
    }
}
