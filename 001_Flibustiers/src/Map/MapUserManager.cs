/*
 * Tracks the player's kingdom id and city location. Set stores them without notice, while Move
 * stores them and fires the moved signal, which MapIncomingAttackManager uses to resync incoming
 * marches.
 */
using System;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;
using Utils;

namespace Map
{
    /// <summary>
    /// Manager contains data about the current kingdom and the player city location.
    /// </summary>
    public class MapUserManager : IDisposable
    {
        private readonly Signal _onMoved;

        public MapUserManager(Lifetime lifetime, GameContextProvider contextProvider)
        {
            _onMoved = new Signal(lifetime);
        }

        public KingdomId KingdomId { get; private set; }

        public KingdomLocation Location { get; private set; }

        public void Set(KingdomId id, KingdomLocation location)
        {
            KingdomId = id;
            Location = location;
        }
        
        #region IStorageManager

        public void Dispose()
        {
            // After disposal the location is (-1, -1), and IsPlayerCityCell compares against that
            // value.
            KingdomId = default(KingdomId);
            Location = new KingdomLocation(-1, -1);
        }

        #endregion
        
        #region Public

        public void Move(KingdomId kingdomId, KingdomLocation kingdomLocation)
        {
            Set(kingdomId, kingdomLocation);
            _onMoved.Fire();
        }

        public bool IsPlayerCityCell(KingdomLocation location)
        {
            // Uses KingdomLocation's Equals, so the result depends on that type's equality.
            return Location.Equals(location);
        }

        public void SubscribeOnMove(Lifetime lifetime, Action listener)
        {
            _onMoved.Subscribe(lifetime, listener);
        }

        #endregion
    }
}
