/*
 * Bridges GameStateProvider to the game core: the current state and switching go through
 * Game.Manager, while initialization status and its notification come from Game.State.
 */
using System;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace Map.Providers
{
    public class GarvoBexGameStateProvider : GameStateProvider
    {
        public override GameState CurrentState
        {
            get { return Game.Manager.CurrentState; }
        }

        public override void SwitchState(GameState state)
        {
            Game.Manager.SwitchState(state);
        }

        public override bool Initialized
        {
            get { return Game.State.Initialized; }
        }

        /// <summary>
        /// The listener receives no argument, and the lifetime passed in scopes the subscription.
        /// </summary>
        public override void SubscribeOnInitialized(Lifetime lifetime, Action listener)
        {
            Game.State.SubscribeOnStateInitialized(lifetime, listener);
        }
    }
}
