/*
 * Serializable integer width and height of a location, with a text form for logs.
 */
using System;
using UnityEngine;

namespace PiratesCity
{
    [Serializable]
    public class LocationBounds
    {
        public int width;
        public int height;

        public override string ToString()
        {
            return string.Format("Width: {0}, Height: {1}", width, height);
        }
    }
}
