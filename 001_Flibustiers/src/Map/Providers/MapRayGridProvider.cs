/*
 * Passes MapRayGridHelper.FileName and the context to the MapBitAreaLoader base and adds nothing
 * else.
 */
using Map.Utils;

namespace Map.Providers
{
    public class MapRayGridProvider : MapBitAreaLoader
    {
        public MapRayGridProvider(GameContextProvider contextGameProvider)
            : base(MapRayGridHelper.FileName, contextGameProvider)
        {
        }
    }
}
