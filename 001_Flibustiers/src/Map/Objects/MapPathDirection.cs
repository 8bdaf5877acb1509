using UnityEngine;
using Utils;

namespace Map.Objects
{
    /// <summary>
    /// Where a march's line runs in the world, from one end to the other.
    /// </summary>
    public struct MapPathDirection
    {
        public DVector3 From;
        public DVector3 To;
    }
}
