/*
 * A plain field container for a texture-mask collection: a converter, the mask texture, a target
 * colour, threshold, ratio and equality settings, the Unity world size, a progress flag and a
 * Result array of points. It has no behaviour of its own, and Accuracy alone starts at 1 instead
 * of 0.
 */
using System;
using Map.Converters;
using Map.MapEditor.Components;
using Map.Objects;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Map.MapEditor
{
    public class CollectByTextureMaskEvent
    {
        public AbstractWorldToPointConverter Converter;
        public TextureMaskActionType Type;
        public Color Color;
        public float Threashold;
        public float Ratio;
        public float Accuracy = 1f;
        public Texture2D Texture;
        public TextureMaskEqualsType EqualsType;
        public float EqualsPercent;
        public Point[] Result;
        public float       UnityWorldWidth;
        public float       UnityWorldHeight;
        public bool        ShowProgress;
    }    
}
