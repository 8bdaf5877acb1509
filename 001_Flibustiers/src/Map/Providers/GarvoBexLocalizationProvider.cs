/*
 * Supplies localized strings through I2 Localization's ScriptLocalization and turns its global
 * OnLocalizeEvent into a per-provider signal that listeners join with their own lifetimes.
 */
using System;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace Map.Providers
{
    public class GarvoBexLocalizationProvider : LocalizationProvider
    {
        private global::Utils.Signal _onChanged;

        public override void SubscribeOnChanged(Lifetime lifetime, Action listener)
        {
            // The signal and the event hookup are created on the first subscription only, both
            // bound to Game.Lifetime, so later calls just add listeners.
            if (_onChanged == null)
            {
                _onChanged = new global::Utils.Signal(Game.Lifetime);
                Game.Lifetime.AddBracket(
                    () => { LocalizationManager.OnLocalizeEvent += LocalizationChangedHandler; },
                    () => { LocalizationManager.OnLocalizeEvent -= LocalizationChangedHandler; });
            }

            _onChanged.Subscribe(lifetime, listener);
        }

        public override string Get(string key)
        {
            return ScriptLocalization.Get(key);
        }

        private void LocalizationChangedHandler()
        {
            if (_onChanged != null)
            {
                _onChanged.Fire();
            }
        }
    }
}
