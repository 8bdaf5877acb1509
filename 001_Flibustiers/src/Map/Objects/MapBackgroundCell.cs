/*
 * Pairs a background id string with the grid point it occupies.
 */
using System;

namespace Map.Objects
{
    public class MapBackgroundCell
    {
        public String Id;
        public Point Point;
    }
}
