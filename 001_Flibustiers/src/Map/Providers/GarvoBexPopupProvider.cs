/*
 * Routes map popup requests to the game UI: opening a kingdom location's map window and reporting
 * whether a controller or window controller is active, all via Game.UI.
 */
using BelneVo.Flibustiers.Common.Api;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace Map.Providers
{
    public class GarvoBexPopupProvider : MapPopupProvider
    {
        public override void OpenMapWindow(KingdomLocation location)
        {
            Game.UI.OpenMapObject(location);
        }

        public override bool HasActiveController
        {
            get { return Game.UI.Manager.HasActiveController; }
        }

        public override bool HasWindowActiveController
        {
            get { return Game.UI.Manager.HasWindowActiveController; }
        }
    }
}
