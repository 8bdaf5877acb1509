/*
 * Serializable list of alternative boundary corner sets, each with four points; the read-only
 * corner properties return the set at the current index.
 */
namespace PiratesCity
{
    using System;
    using UnityEngine;

    [Serializable]
    public struct LocationViewOffSet
    {
        [Serializable]
        public class Boundary {
            public Vector3 BottomLeft;
            public Vector3 BottomRight;
            public Vector3 UpLeft;
            public Vector3 UpRight;
        }

        public Boundary[] _borders;

        public Vector3 BottomLeft { get { return _borders[_currentIndex].BottomLeft; } }

        public Vector3 BottomRight { get { return _borders[_currentIndex].BottomRight; } }

        public Vector3 UpLeft { get { return _borders[_currentIndex].UpLeft; } }

        public Vector3 UpRight { get { return _borders[_currentIndex].UpRight; } }

        int _currentIndex;
        public int CurrentIndex
        {
            set {
                _currentIndex = value;
                // The index is clamped into range: with 5 sets, 7 becomes 4 and -1 becomes 0.
                // Since this is a struct, setting it on a copy leaves the original unchanged.
                _currentIndex = Mathf.Clamp(_currentIndex, 0, Mathf.Max(0, _borders.Length - 1));
            }
        }
    };
}
