/*
 * Passes MapWindGridHelper.FileName and the context to the MapBitAreaLoader base and adds nothing
 * else.
 */
using Map.Utils;

namespace Map.Providers
{
    public class MapWindGridProvider : MapBitAreaLoader
    {
        public MapWindGridProvider(GameContextProvider contextProvider)
            : base(MapWindGridHelper.FileName, contextProvider)
        {
        }
    }
}
