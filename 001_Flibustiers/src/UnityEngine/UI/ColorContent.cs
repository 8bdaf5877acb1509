/*
 * Item view that shows a ColorData entry by tinting its Image, then stores the entry through the
 * base class so the scroll can map the item back to a list index.
 */
using UnityEngine;
using System;

namespace UnityEngine.UI
{
    public class ColorContent : InfinityScrollContent
    {
        [SerializeField]
        private Image image;

        public override void InitContent(InfinityScrollData data, Action<InfinityScrollContent> onItemClick)
        {
            // Expects ColorData. Any other type makes the as-cast null, and reading .Color then
            // throws.
            image.color = (data as ColorData).Color;
            base.InitContent(data, onItemClick);
        }
    }
}
