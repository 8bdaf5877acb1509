/*
 * Holds a world-space segment; Distance is its Euclidean length.
 */
using UnityEngine;

namespace Map.Utils
{
    public struct MapWorldLine
    {
        public Vector2 From;
        public Vector2 To;

        public float Distance => Vector2.Distance(From, To);
    }
}
