/*
 * Exposes the game's shadow, animation and effects switches through the GameSettingsProvider
 * contract, reading each value live from Game.Settings on every access.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace Map.Providers
{
    public class GarvoBexGameSettingsProvider : GameSettingsProvider
    {
        /// <summary>
        /// The listener gets no argument, so it must reread the properties to learn what changed.
        /// </summary>
        public override void SubscribeOnChange(Lifetime lifetime, Action listener)
        {
            Game.Settings.ListenSettingsChange(lifetime, listener);
        }

        public override bool Shadows
        {
            get { return Game.Settings.IsShadowsOn; }
        }

        public override bool Animation
        {
            get { return Game.Settings.IsAnimationsOn; }
        }

        public override bool Effects
        {
            get { return Game.Settings.IsEffectsOn; }
        }
    }
}
