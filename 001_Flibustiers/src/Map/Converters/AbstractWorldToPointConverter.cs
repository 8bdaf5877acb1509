/*
 * Default world-to-cell mapping: truncates world x and z toward zero; subclasses override it.
 */
using System;
using UnityEngine;

namespace Map.Converters
{
    [Serializable]
    public class AbstractWorldToPointConverter
    {
        public virtual Point WorldToPoint(Vector3 world)
        {
            return new Point((int)world.x, (int)world.z);
        }
    }
}
