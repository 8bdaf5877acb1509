/*
 * Holds sprites and a tint for SpriteContent. The one-argument constructor leaves Sprite2 null and
 * color at default (0,0,0,0), which is fully transparent.
 */
using UnityEngine;

public class SpriteData : InfinityScrollData
{
    public AsyncSprite Sprite;
    public AsyncSprite Sprite2;
    public Color color;
    public SpriteData(AsyncSprite sprite)
    {
        Sprite = sprite;
    }
    public SpriteData(AsyncSprite _sprite, AsyncSprite _sprite2, Color _color)
    {
        Sprite = _sprite;
        Sprite2 = _sprite2;
        color = _color;
    }
}
