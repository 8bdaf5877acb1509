/*
 * Passes MapWaterCellsHelper.FileName and the context to the MapBitAreaLoader base and adds
 * nothing else.
 */
using Map.Utils;

namespace Map.Providers
{
    public class MapWaterCellProvider : MapBitAreaLoader
    {
        public MapWaterCellProvider(GameContextProvider contextProvider)
            : base(MapWaterCellsHelper.FileName, contextProvider)
        {
        }
    }
}
