/*
 * Passes MapTornadoGridHelper.FileName and the context to the MapBitAreaLoader base and adds no
 * members.
 */
using Map.Utils;

namespace Map.Providers
{
    public class MapTornadoGridProvider : MapBitAreaLoader
    {
        public MapTornadoGridProvider(GameContextProvider contextProvider)
            : base(MapTornadoGridHelper.FileName, contextProvider)
        {
        }
    }
}
