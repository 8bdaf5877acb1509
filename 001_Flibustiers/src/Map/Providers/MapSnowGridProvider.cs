/*
 * Passes MapSnowGridHelper.FileName and the context to the MapBitAreaLoader base and adds no
 * members.
 */
using Map.Utils;

namespace Map.Providers
{
    public class MapSnowGridProvider : MapBitAreaLoader
    {
        public MapSnowGridProvider(GameContextProvider contextGameProvider)
            : base(MapSnowGridHelper.FileName, contextGameProvider)
        {
        }
    }
}
