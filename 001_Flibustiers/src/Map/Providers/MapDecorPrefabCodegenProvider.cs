/*
 * Holds a decor cell grid and gives the prefab path for a cell, or null when the cell is empty.
 */
using Map.Objects;

namespace Map.Providers
{
    public class MapDecorPrefabCodegenProvider
    {
        private const int Width = 0;
        private const int Height = 0;

        private readonly DecorCell[,] _map = new DecorCell[Width, Height];
        public DecorCell[,] Grid { get { return _map; } }

        public string GetPath(int x, int y) 
        {
            var paths = _map[x, y];
            return paths != null ? paths.Prefab : null;
        }
    }
}
