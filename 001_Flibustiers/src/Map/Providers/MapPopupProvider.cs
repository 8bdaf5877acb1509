/*
 * Abstract contract for opening a map window at a kingdom location and reporting whether
 * controllers are active.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Map.Providers
{
    public abstract class MapPopupProvider
    {
        public abstract void OpenMapWindow(KingdomLocation location);

        public abstract bool HasActiveController { get; }

        public abstract bool HasWindowActiveController { get; }
    }
}
