/*
 * Thin facade over the kingdom manager's Context.UserAllianceHall: every member forwards its call
 * there unchanged.
 */
using Map.Objects;
using Map.Providers;
using Map.View;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Map.Managers
{
    public class MapAllianceHallManager
    {
        /// <summary>
        /// Each call reads Context.UserAllianceHall afresh through this reference, so whatever the
        /// kingdom context holds at call time is used.
        /// </summary>
        private readonly MapKingdomManager _kingdom;
        
        public MapAllianceHallManager(MapKingdomManager kingdom, Lifetime lifetime)
        {
            this._kingdom = kingdom;
        
        }

        /// <summary>
        /// The caller's lifetime is passed straight through, so subscriptions are scoped by it, not
        /// by the one given to the constructor.
        /// </summary>
        public void SubscribeOnInitialized(Lifetime lifetime, System.Action listener)
        {
            _kingdom.Context.UserAllianceHall.SubscribeOnInitialized(lifetime, listener);
        }
        
        public void SubscribeOnCaptured(Lifetime lifetime, System.Action<AllianceHallId> listener)
        {
            _kingdom.Context.UserAllianceHall.SubscribeOnCaptured(lifetime, listener);
        }

        public AllianceHallInfoCropped Get(AllianceHallId id)
        {
            return _kingdom.Context.UserAllianceHall.Get(id);
        }
    }
}
