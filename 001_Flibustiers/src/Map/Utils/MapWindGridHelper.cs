/*
 * Saves and loads the wind grid as a bit area in the streaming assets folder, serialized by
 * MapBitAreaSerializer. The Conditional attribute keeps saving to editor builds only, while
 * loading has no such condition and runs in any build.
 */
using System.IO;
using Map.Objects;
using Map.Serializers;
using UnityEngine;

namespace Map.Utils
{
    public class MapWindGridHelper
    {
        public static readonly string FileName = "map_wind_grid.bytes";

        public MapWindGridHelper()
        {
        }


        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void SaveToStreamingAssets(BitArea lockCells)
        {
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.streamingAssetsPath, FileName), MapBitAreaSerializer.ToBytes(lockCells.Width, lockCells.Height, lockCells.Array));
        }

        public static BitArea ReadFromStreamingAssets()
        {
            string path = Path.Combine(Application.streamingAssetsPath, FileName);
            if (File.Exists(path))
            {
                var data = File.ReadAllBytes(path);
                return MapBitAreaSerializer.FromBytes(data);
            }
            // A missing file yields null, so callers have to handle the case where no grid exists.
            return null;
        }
    }
}
