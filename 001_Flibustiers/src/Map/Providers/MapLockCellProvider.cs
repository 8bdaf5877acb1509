/*
 * Bit-area loader for the lock-cell file named by MapLockCellsHelper.
 */
using Map.Utils;

namespace Map.Providers
{
    public class MapLockCellProvider : MapBitAreaLoader
    {
        public MapLockCellProvider(GameContextProvider contextProvider)
            : base(MapLockCellsHelper.FileName, contextProvider)
        {
        }
    }
}
