/*
 * Holds the player's VIP status and answers questions derived from it, such as whether VIP is
 * running and which daily quest kinds finish automatically. SetState stores a status silently.
 * VipStatusChanged also opens the level-up window when the level changes, notifies subscribers and
 * logs an analytics event. Auto-finish rules come from the game-data VIP descriptor for the
 * current level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientVipStatusManager
    {
        private Lifetime _lifetime;
        private VipStatus _vipStatus;              

        private readonly List<Action<VipStatus>> _listeners = new List<Action<VipStatus>>();

        /// <summary>
        /// VIP counts as active exactly while a VIP timer is present.
        /// </summary>
        public bool VipStatusIsActive => _vipStatus.VipTimer != null;
        /// <summary>
        /// An empty string when there is no timer, otherwise the timer formatted by ToTimerStr.
        /// </summary>
        public string VipTimer => _vipStatus.VipTimer == null ? String.Empty : _vipStatus.VipTimer.ToTimerStr();
        public ulong VipPoints => Game.State.Inventory.VipPoints.Count;

        public ClientVipStatusManager(Lifetime lifetime)
        {
            _lifetime = lifetime;            
        }

        public VipStatus GetState()
        {
            return _vipStatus;
        }

        public void SetState(VipStatus vipStatus)
        {
            _vipStatus = vipStatus;
        }

        public void ListenVipStatusChange(Lifetime lifetime, Action<VipStatus> action)
        {
            var lt = Lifetimes.CreateIntersection(new[] { _lifetime, lifetime }).Lifetime;
            _listeners.Add(lt, action);
        }

        public bool CanAutoFinishQuest(DailyQuestKind questKind)
        {
            // Without a VIP timer nothing is auto-finished, whatever the level grants.
            if (_vipStatus.VipTimer == null)
                return false;

            var vipDescriptor = Game.Data.GetVipDescriptorByLevel(_vipStatus.VipLevel);
            // Each quest kind maps to its own boost flag, and only a value of 1 enables it; for
            // example, an Adventure quest needs AutoCompleteQuestsFlag at 1. Kinds not listed here
            // fall through to false.
            switch (questKind)
            {
                case DailyQuestKind.Lucky:
                    var luckyBoost = vipDescriptor.Boosts.Find(value => value.Kind == BoostKind.AutoCompleteVipQuestsFlag);
                    if (luckyBoost != null && luckyBoost.Value == 1)
                        return true;                        

                    break;
                case DailyQuestKind.Adventure:
                    var adventureBoost = vipDescriptor.Boosts.Find(value => value.Kind == BoostKind.AutoCompleteQuestsFlag);
                    if (adventureBoost != null && adventureBoost.Value == 1)
                        return true;                        

                    break;
                case DailyQuestKind.BandList:
                    var bandListBoost = vipDescriptor.Boosts.Find(value => value.Kind == BoostKind.AutoCompleteClanQuestsFlag);

                    if (bandListBoost != null && bandListBoost.Value == 1)
                        return true;
                    
                    break;
            }

            return false;
        }

        public void VipStatusChanged(VipStatus vipStatus)
        {
            // Compared against the stored status before it is replaced, and the window receives
            // the new status.
            if (_vipStatus.VipLevel != vipStatus.VipLevel)
            {
                var window = Game.UI.GetTopWindow<VipLevelUpWindow>(WindowId.VipLevelUp);
                window.Open(vipStatus);
            }

            _vipStatus = vipStatus;            

            foreach (var listener in _listeners)
            {
                listener(_vipStatus);
            }
            
            // Logged after the listeners have run, with the new level and the active flag.
            AnalyticsContext.LogVipStatusChangedEvent(_vipStatus.VipLevel, VipStatusIsActive);
        }
    }
}
