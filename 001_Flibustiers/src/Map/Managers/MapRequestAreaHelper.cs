/*
 * Records which map areas have been added as requested, using MapArea's equality, and holds a flag
 * that Request sets and ResetRequest clears. Add and Remove return the HashSet results, so adding
 * an area already held returns false.
 */
namespace Map.Managers {
    using System;
    using System.Collections.Generic;
    using Objects;
    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using BelneVo.Flibustiers.Common.Api;

    public class MapRequestAreaHelper : IDisposable {
        private readonly HashSet<MapArea> _requestKingdomObjects;
        private bool _subscribeAreaRequested;

        public MapRequestAreaHelper(Lifetime lifeTime) {
            _requestKingdomObjects = new HashSet<MapArea>();
            lifeTime.AddAction(Dispose);
        }

        public KingdomArea AreaToSubscribe { get; set; }

        public bool Add(MapArea area) {
            return _requestKingdomObjects.Add(area);
        }

        public bool Remove(MapArea area) {
            return _requestKingdomObjects.Remove(area);
        }

        public bool Contains(MapArea area) {
            return _requestKingdomObjects.Contains(area);
        }

        public bool SubscribeAreaRequested => _subscribeAreaRequested;

        public void Request() {
            _subscribeAreaRequested = true;
        }

        public void ResetRequest() {
            _subscribeAreaRequested = false;
        }

        /// <summary>
        /// Runs when the lifetime ends and does not reset AreaToSubscribe.
        /// </summary>
        public void Dispose() {
            _requestKingdomObjects.Clear();
            _subscribeAreaRequested = false;
        }
    }
}
