/*
 * Controls refreshing of bank offers. A manual refresh turns refreshing off for 10 seconds. After
 * that, refreshing is turned back on and an automatic refresh is scheduled 180 seconds later. The
 * enabled flag lives in BankOffersManager and is shared. Times are kept as ticks and compared with
 * TimeSource.Now in Update each frame.
 */
using System;
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class BankUpdateOffersItem : APropertyBindableBehaviour
    {
        private long _refreshingDisabledTime;
        private long _nextAutoRefreshTime;
        private Action _action;

        [Bindable]
        private bool IsUpdateEnabled
        {
            get { return Game.State.BankOffersManager.IsOffersRefreshEnabled; }
        }

        [Bindable]
        private string RefreshDisabledText
        {
            get { return _refreshingDisabledTime.ToLocalTimeString(); }
        }

        [Bindable]
        private string RefreshEnabledText
        {
            get { return string.Format(I2.Loc.ScriptLocalization.OffersRefresh_Hint2, _nextAutoRefreshTime.ToLocalTimeString()); }
        }

        public void Init(long nextUpdateTime, Action onUpdateOffers)
        {
            // The given time is when refreshing is allowed again, stored as ticks.
            _refreshingDisabledTime = nextUpdateTime;
            UpdateNextAutoRefreshTime();
            _action = onUpdateOffers;
            MakeBindReadyAndRebindAll();
        }

        private void Update()
        {
            if (Game.State.BankOffersManager.IsOffersRefreshEnabled)
            {
                // When the scheduled time has passed, offers are refreshed, which turns refreshing
                // off again for 10 s.
                if (_nextAutoRefreshTime <= TimeSource.Now.Ticks)
                {
                    UpdateOffers();
                    return;
                }
            }
            // Example: a refresh at time t turns refreshing off until t+10 s. From then it is on
            // again, and the next automatic refresh is at t+190 s.
            if (!Game.State.BankOffersManager.IsOffersRefreshEnabled && _refreshingDisabledTime < TimeSource.Now.Ticks)
            {
                Game.State.BankOffersManager.IsOffersRefreshEnabled = true;
                UpdateNextAutoRefreshTime();
                RebindAll();
            }
        }

        private void UpdateNextAutoRefreshTime()
        {
            _nextAutoRefreshTime = TimeSource.Now.AddSeconds(180).Ticks;
        }

        public void UpdateOffers()
        {
            // The 10 s cooldown starts before the callback runs. The next automatic time is not
            // reset here; it is set when refreshing is turned back on.
            _refreshingDisabledTime = TimeSource.Now.AddSeconds(10).Ticks;
            Game.State.BankOffersManager.IsOffersRefreshEnabled = false;
            if (_action != null)
            {
                _action.Invoke();
            }
            RebindAll();
        }
    }
}
