/*
 * Saves a tornado-grid bit area to map_tornado_grid.bytes in streaming assets in the editor, and
 * reads it back synchronously with MapBitAreaSerializer. Only the save is compiled out without
 * UNITY_EDITOR; the read stays in every build.
 */
using System.Diagnostics;
using System.IO;
using Map.Objects;
using Map.Serializers;
using UnityEngine;

namespace Map.Utils
{
    public class MapTornadoGridHelper
    {
        public static readonly string FileName = "map_tornado_grid.bytes";

        [Conditional("UNITY_EDITOR")]
        public static void SaveToStreamingAssets(BitArea lockCells)
        {
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, FileName),
                MapBitAreaSerializer.ToBytes(lockCells.Width, lockCells.Height, lockCells.Array));
        }

        /// <summary>
        /// Returns null when the file does not exist, so callers must handle a missing grid.
        /// </summary>
        public static BitArea ReadFromStreamingAssets()
        {
            var path = Path.Combine(Application.streamingAssetsPath, FileName);
            if (File.Exists(path))
            {
                var data = File.ReadAllBytes(path);
                return MapBitAreaSerializer.FromBytes(data);
            }

            return null;
        }
    }
}
