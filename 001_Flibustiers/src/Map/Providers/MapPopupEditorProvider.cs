/*
 * A MapPopupProvider that does nothing: opening a window is ignored and both controller flags are
 * always false.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Map.Providers
{
    public class MapPopupEditorProvider : MapPopupProvider
    {
        public MapPopupEditorProvider()
        {
        }

        public override void OpenMapWindow(KingdomLocation location)
        {
        }

        public override bool HasActiveController => false;

        public override bool HasWindowActiveController => false;
    }
}
