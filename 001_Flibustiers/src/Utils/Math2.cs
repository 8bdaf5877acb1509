using System;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Small numeric helpers the engine's Mathf lacks.
    /// </summary>
    public static class Math2
    {
        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }

        public static int CeilToInt(float value)
        {
            return (int)Math.Ceiling(value);
        }

        /// <summary>
        /// Maps value from the range [fromMin, fromMax] onto [toMin, toMax], without clamping;
        /// either range may run downwards.
        /// </summary>
        public static float Remap(float value, float fromMin, float fromMax, float toMin, float toMax)
        {
            return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
        }

        /// <summary>
        /// Where value lies between from (0) and to (1), clamped to [0, 1].
        /// </summary>
        public static float Remap01(float value, float from, float to)
        {
            return Clamp01((value - from) / (to - from));
        }

        /// <summary>
        /// The point at the given length and angle (in radians) from the origin.
        /// </summary>
        public static Vector2 Polar(float length, float angle)
        {
            return new Vector2(length * (float)Math.Cos(angle), length * (float)Math.Sin(angle));
        }

        /// <summary>
        /// True when every channel of the two colours differs by no more than threshold; alpha
        /// is left out when ignoreAlpha is set.
        /// </summary>
        public static bool Equals(Color a, Color b, float threshold, bool ignoreAlpha)
        {
            return Math.Abs(a.r - b.r) <= threshold
                   && Math.Abs(a.g - b.g) <= threshold
                   && Math.Abs(a.b - b.b) <= threshold
                   && (ignoreAlpha || Math.Abs(a.a - b.a) <= threshold);
        }
    }
}
