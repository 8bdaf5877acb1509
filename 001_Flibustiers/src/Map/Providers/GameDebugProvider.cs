/*
 * Exposes the debug setting for showing lock cells and lets callers subscribe to changes of that
 * one flag.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Map.Providers
{
    public class GameDebugProvider
    {
        public bool ShowLockCells
        {
            get { return Flibustiers.Client.Assets.System.Core.Game.Settings.IsMapShowDebugLockCells; }
        }

        public void SubscribeOnShowLockCells(Lifetime lifeTime, Action<bool> action)
        {
            // last is captured by the closure, so the action runs only when the flag differs from
            // the last value seen. A settings change that leaves the flag as it was stays silent.
            bool last = ShowLockCells;
            Flibustiers.Client.Assets.System.Core.Game.Settings.ListenSettingsChange(lifeTime, () =>
            {
                var newValue = Flibustiers.Client.Assets.System.Core.Game.Settings.IsMapShowDebugLockCells;
                if (newValue != last)
                {
                    last = newValue;
                    action(last);
                }
            });
        }
    }
}
