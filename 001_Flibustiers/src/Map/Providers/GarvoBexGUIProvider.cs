/*
 * Adapts the game's UI manager to the GameGUIProvider contract, mapping window opened and closed
 * notifications and active-controller checks onto Game.UI.Manager.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace Map.Providers
{
    public class GarvoBexGUIProvider : GameGUIProvider
    {
        /// <summary>
        /// Treats both a HUD closing and a window opening as a window-opened event, so the listener
        /// can be called by either source.
        /// </summary>
        public override void SubscribeOnWindowOpened(Lifetime lifetime, Action listener)
        {
            Game.UI.Manager.SubscribeOnHudClose(lifetime, listener);
            Game.UI.Manager.SubscribeOnOpen(lifetime, listener);
        }

        public override void SubscribeOnWindowClosed(Lifetime lifetime, Action listener)
        {
            Game.UI.Manager.SubscribeOnHudOpen(lifetime, listener);
            Game.UI.Manager.SubscribeOnClose(lifetime, listener);
        }

        public override bool WindowOpened
        {
            get { return Game.UI.Manager.HasWindowActiveController; }
        }

        public override bool HasActiveController
        {
            get { return Game.UI.Manager.HasActiveController; }
        }
    }
}
