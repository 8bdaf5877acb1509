/*
 * Carries one Color per scroll entry, which ColorContent paints onto its Image.
 */
using UnityEngine;

public class ColorData : InfinityScrollData
{
    public Color Color;

    public ColorData(Color color)
    {
        Color = color;
    }
}
