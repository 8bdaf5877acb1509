/*
 * Holds the parameters for a texture-mask editor action. The constructor sets Type, Texture and
 * Color, and callers assign the remaining public fields before passing the object to the brush
 * provider.
 */
using Map.Converters;
using UnityEngine;

namespace Map.MapEditor
{
    public class TextureMaskActionData
    {
        public TextureMaskActionData(TextureMaskActionType type, Texture2D texture, Color color)
        {
            Type = type;
            Texture = texture;
            Color = color;
        }

        public AbstractWorldToPointConverter Converter;
        public TextureMaskActionType Type;
        public Color Color;
        public float Threashold;
        public float Ratio;
        public Texture2D Texture;
        public TextureMaskEqualsType EqualsType;
        public float EqualsPercent;
        public EqualMethod Method;
        public string[] Names;
        /// <summary>
        /// Accuracy starts at 1 and ShowProgress at true unless a caller overrides them.
        /// </summary>
        public float Accuracy = 1f;
        public bool ShowProgress = true;

        public enum EqualMethod
        {
            All,
            ByBrush,
        }
    }
}
