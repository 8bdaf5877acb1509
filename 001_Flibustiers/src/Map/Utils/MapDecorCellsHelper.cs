/*
 * Editor-only save of decor cells to map_decor.bytes in streaming assets, written with
 * MapDecorCellSerializer. The Conditional attribute removes calls, argument evaluation included,
 * from builds without UNITY_EDITOR.
 */
using System.Diagnostics;
using System.IO;
using Map.Converters;
using Map.Objects;
using Map.Serializers;
using UnityEngine;

namespace Map.Utils
{
    public class MapDecorCellsHelper
    {
        public static readonly string FileName = "map_decor.bytes";

        [Conditional("UNITY_EDITOR")]
        public static void SaveToStreamingAssets(DecorCell[] cells, short width, short height)
        {
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, FileName),
                MapDecorCellSerializer.ToBytes(cells, width, height));
        }
    }
}
