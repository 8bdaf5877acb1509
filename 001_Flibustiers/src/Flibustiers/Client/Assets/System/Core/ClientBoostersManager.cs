/*
 * Tracks at most one active booster per BoostKind and notifies listeners when one changes.
 * SetState rebuilds the map from a full snapshot. ApplyBoosterStateChanged applies single updates,
 * where a non-null TimerId means the booster is active and null means it has ended. CanApplayBoost
 * reads the map to decide whether a new booster can be applied at once or needs a confirmation
 * popup. The timer queries get finish times from Game.Timers through each booster's TimerId.
 */
using System;
using System.Collections.Generic;

using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;


namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientBoostersManager
    {

        private readonly Lifetime _lifetime;
        private readonly Dictionary<BoostKind, ActiveBoosterCardData> _activeBoosts = new Dictionary<BoostKind, ActiveBoosterCardData>();
        private readonly List<Action<ActiveBoosterCardData>> _boosterListeners = new List<Action<ActiveBoosterCardData>>();

        public ClientBoostersManager(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }

        public void SubscribeMarkerChanged(Lifetime lifetime, Action<ActiveBoosterCardData> action)
        {
            // The lifetime stored with the listener is the intersection of this manager's lifetime
            // and the caller's, so it ends as soon as either one does.
            Lifetime boundLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            _boosterListeners.Add(boundLifetime, action);
        }

        private void OnMarkerChanged(ActiveBoosterCardData data)
        {
            foreach (var action in _boosterListeners)
            {
                // Each listener is wrapped on its own, so an exception in one is logged and the
                // remaining listeners still run.
                try
                {
                    action(data);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogException(ex);
                }
            }
        }

        public ActiveBoosterCardData GetMinActiveTimerBoost()
        {
            if (_activeBoosts == null || _activeBoosts.Count == 0)
            {
                return null;
            }

            TimerInfo min = null;
            ActiveBoosterCardData minBoost = null;

            foreach (var boost in _activeBoosts)
            {
                TimerInfo curInfo = Game.Timers.GetTimerInfo(boost.Value.TimerId);

                // Keeps the earliest FinishTime. With finish times 100 and 60, the booster ending
                // at 60 is chosen. Because the comparison is strict, the first one seen wins a
                // tie.
                if (min == null || min.FinishTime > curInfo.FinishTime)
                {
                    min = curInfo;
                    minBoost = boost.Value;
                }
            }

            return minBoost;
        }

        public TimerInfo GetMinActiveTimer()
        {
            // The scan runs a second time below to get the TimerId of the chosen booster.
            if (GetMinActiveTimerBoost() == null)
            {
                return null;
            }

            return Game.Timers.GetTimerInfo(GetMinActiveTimerBoost().TimerId);
        }

        public ActiveBoosterCardData GetActiveBooster(BoostKind kind)
        {
            _activeBoosts.TryGetValue(kind, out ActiveBoosterCardData booster);
            return booster;
        }

        public void SetState(List<ActiveBoosterCardData> activeBoosters)
        {
            _activeBoosts.Clear();
            if (activeBoosters == null)
            {
                return;
            }
            foreach (var booster in activeBoosters)
            {
                // Dictionary.Add throws if two boosters in the snapshot share a kind. Clearing
                // first makes this a full replacement rather than a merge.
                _activeBoosts.Add(Game.Data.GetBooster(booster.BoosterId).Value.Kind, booster);
            }
        }

        public void ApplyBoosterStateChanged(ActiveBoosterCardData booster)
        {
            BoosterDescriptor descriptor = Game.Data.GetBooster(booster.BoosterId);
            if (booster.TimerId != null)
            {

                _activeBoosts[descriptor.Value.Kind] = booster;
                // The descriptor value is divided by 1000 before formatting, so 250 becomes 0.25.
                AnalyticsContext.LogActiveBoosterChangedEvent(descriptor.Id, descriptor.Value.GetBoostName(), (descriptor.Value.Value / 1000.0f).ToPersentString()); 
            }
            else
            {
                _activeBoosts.Remove(descriptor.Value.Kind);
            }
            // Listeners are also notified on removal and receive the booster whose TimerId is
            // null.
            OnMarkerChanged(booster);
        }

        public void CanApplayBoost(ItemId itemId, Action<bool> callback)
        {
            // Both lookups resolve the same descriptor from CroppedId, one to find the kind and
            // one to compare strength.
            var card = GetActiveBooster(Game.Data.GetBooster(itemId.CroppedId).Value.Kind);
            var newBooster = Game.Data.GetBooster(itemId.CroppedId);
            // If no booster of this kind is active, or the active one has the same Value, the
            // callback gets true at once. Otherwise the popup receives the current card and the
            // callback, and the decision is left to it.
            if(card == null)
            {
                callback?.Invoke(true);
                return;
            }
            var activeBooster = Game.Data.GetBooster(card.BoosterId);
            if (activeBooster.Value.Value == newBooster.Value.Value)
            {
                callback?.Invoke(true);
                return;
            }

            var data = new ApplyBoosterConfirmContent.Data
                {
                    BoosterCard = card,
                    Callback = callback
                };

            Game.UI.OpenPopup(PopupId.ApplyBoosterConfirmPopup, data);
        }
    }
}
