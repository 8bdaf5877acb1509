/*
 * Item view that shows a SpriteData entry: the main sprite always, and the second sprite and tint
 * only when image2 is assigned. It then stores the entry through the base.
 */
using UnityEngine;
using System;

namespace UnityEngine.UI
{
    public class SpriteContent : InfinityScrollContent
    {
        [SerializeField]
        private Image image;

        [SerializeField]
        private Image image2;

        public override void InitContent(InfinityScrollData data, Action<InfinityScrollContent> onItemClick)
        {
            // Expects SpriteData. A different type gives null from the as-cast and throws here.
            image.Set((data as SpriteData).Sprite, false);
            if (image2 != null)
            {
                image2.Set((data as SpriteData).Sprite2, false);
                // One-argument SpriteData leaves color at (0,0,0,0), which makes image2 fully
                // transparent.
                image2.color = (data as SpriteData).color;
            }
                
            base.InitContent(data, onItemClick);
        }
    }
}
