/*
 * Loads the map's background grid once and caches it in a static field shared by every instance.
 * The data comes from a text resource deserialized from its bytes. If that resource is missing, it
 * falls back to a 7 by 22 grid where every cell uses the same ground id.
 */
using System.Collections.Generic;
using Map.Objects;
using Map.Utils;
using UnityEngine;

namespace Map.Providers
{
    public class MapBackgroundProvider
    {
        /// <summary>
        /// Maps ground ids to lake texture asset paths; nothing in this class reads it.
        /// </summary>
        public static readonly Dictionary<string, string> AssetLake = new Dictionary<string, string>()
        {
            {"Ground_01", "Assets/Map/Assets/Ground/LakesArea/Lakes_map_01_24bit.tga"},
            {"Ground_02", "Assets/Map/Assets/Ground/LakesArea/Lakes_map_02_24bit.tga"},
            {"Ground_03", "Assets/Map/Assets/Ground/LakesArea/Lakes_map_03_24bit.tga"},
        };
        public const string Path = @"Content/Map/Resources/Data/backgrounds.bytes";
        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder without extension, so this
        /// names the backgrounds.bytes file given in Path.
        /// </summary>
        public const string ResourcePath = @"Data/backgrounds";
        public const int Width = 7;
        public const int Height = 22;

        private static MapBackgroundCell[,] _instance;

        public MapBackgroundCell[,] GetBackgrounds()
        {
            // After the first call the cached grid is returned as is, so later changes to the
            // resource are not picked up, and all instances share one array.
            if (_instance == null)
            {
                var asset = Resources.Load<TextAsset>(ResourcePath);
                if (asset == null)
                {
                    _instance = Defaults();
                }
                else
                {
                    _instance = MapBackgroundCellSerializer.FromBytes(asset.bytes);
                }
            }
            return _instance;
        }

        /// <summary>
        /// Builds a new grid on each call, indexed [x, y] with each cell's Point matching its
        /// index.
        /// </summary>
        public MapBackgroundCell[,] Defaults()
        {
            var defaultCells = new MapBackgroundCell[Width,Height];
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    defaultCells[x, y] = new MapBackgroundCell() { Id = "Ground_04", Point = new Point(x, y)};
                }
            }
            return defaultCells;
        }
    }
}
