/*
 * Default game state provider: it reports the Kingdom state and not initialized, and does nothing
 * on initialization subscriptions or state switches. All members are virtual so a subclass can
 * back them with real state.
 */
using System;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Map.Providers
{
    public class GameStateProvider
    {
        public virtual GameState CurrentState
        {
            get { return GameState.Kingdom; }
        }

        public virtual bool Initialized
        {
            get { return false; }
        }

        public virtual void SubscribeOnInitialized(Lifetime lifetime, Action listener)
        {
        }

        public virtual void SwitchState(GameState state)
        {
        }
    }
}
