/*
 * Writes a water-cell bit area into the streaming assets folder under FileName, using
 * MapBitAreaSerializer for the byte layout. The Conditional attribute removes calls to the save
 * outside editor builds.
 */
using System.IO;
using Map.Objects;
using Map.Serializers;
using UnityEngine;

namespace Map.Utils
{
    public class MapWaterCellsHelper
    {
        public static readonly string FileName = "map_water_cells.bytes";

        public MapWaterCellsHelper()
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void SaveToStreamingAssets(BitArea lockCells)
        {
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.streamingAssetsPath, FileName), MapBitAreaSerializer.ToBytes(lockCells.Width, lockCells.Height, lockCells.Array));
        }
    }
}
