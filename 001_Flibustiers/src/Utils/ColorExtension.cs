using UnityEngine;

namespace Utils
{
    public static class ColorExtension
    {
        /// <summary>
        /// The same colour with its alpha replaced.
        /// </summary>
        public static Color WithAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }
    }
}
