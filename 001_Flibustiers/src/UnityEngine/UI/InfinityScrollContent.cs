/*
 * Base for scroll item views. Subclasses draw the entry in InitContent and then call the base,
 * which stores the entry and click callback. GetCurrentContent returns that entry so the scroll
 * can find its list index. OnContentClick forwards a click to the stored callback, and does
 * nothing before InitContent.
 */
using UnityEngine;
using System;

namespace UnityEngine.UI
{
    public abstract class InfinityScrollContent : MonoBehaviour
    {
        protected int _idx;
        protected InfinityScrollData _data;
        protected Action<InfinityScrollContent> _onItemClick;

        public void SetIndex(int idx)
        {
            _idx = idx;
        }

        public virtual void InitContent(InfinityScrollData data, Action<InfinityScrollContent> onItemClick)
        {
            // Reassigned on each recycle, so an item always reports its newest entry.
            _onItemClick = onItemClick;
            _data = data;
        }

        public virtual InfinityScrollData GetCurrentContent()
        {
            return _data;
        }

        public void OnContentClick()
        {
            if (_onItemClick != null)
            {
                _onItemClick(this);
            }
        }
    }
}
