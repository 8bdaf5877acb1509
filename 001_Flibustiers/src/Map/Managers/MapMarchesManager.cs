/*
 * Keeps the visible marches of one kingdom keyed by MarchId and reports changes through added,
 * removed and updated signals bound to the given lifetime. Add, Remove and the single-march Update
 * patch the map one entry at a time. The list Update treats its input as the complete set and
 * reconciles the map against it. The lifetime also calls Dispose, which empties the map without
 * firing any signal.
 */
namespace Map.Managers {
    using System;
    using System.Collections.Generic;
    using global::Utils;
    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using BelneVo.Flibustiers.Common.Api;

    public class MapMarchesManager : IDisposable {
        private readonly Signal<MarchVisualData> _onMarchAdded;
        private readonly Signal<MarchId> _onMarchRemoved;
        private readonly Signal<MarchVisualData> _onMarchUpdated;
        private readonly Dictionary<MarchId, MarchVisualData> _map;

        public MapMarchesManager(MapKingdomManager manager, Lifetime lifetime) {
            _map = new Dictionary<MarchId, MarchVisualData>();
            _onMarchAdded = new Signal<MarchVisualData>(lifetime);
            _onMarchRemoved = new Signal<MarchId>(lifetime);
            _onMarchUpdated = new Signal<MarchVisualData>(lifetime);
            lifetime.AddAction(Dispose);
        }


        /// <summary>
        /// Appends to result without clearing it.
        /// </summary>
        public List<MarchVisualData> GetMarches(List<MarchVisualData> result = null) {
            if (result == null) {
                result = new List<MarchVisualData>();
            }

            result.AddRange(_map.Values);

            return result;
        }

        public void SubscribeOnMarchAdded(Lifetime lifetime, Action<MarchVisualData> listener) {
            _onMarchAdded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnMarchRemoved(Lifetime lifetime, Action<MarchId> listener) {
            _onMarchRemoved.Subscribe(lifetime, listener);
        }

        public void SubscribeOnMarchUpdated(Lifetime lifetime, Action<MarchVisualData> listener) {
            _onMarchUpdated.Subscribe(lifetime, listener);
        }

        public void Add(MarchVisualData march) {
            // A march that is already known goes to Update, so listeners get an update rather than
            // a second add.
            if (!_map.TryGetValue(march.MarchId, out var marchData)) {
                _map.Add(march.MarchId, march);
                _onMarchAdded.Fire(march);
            }
            else {
                Update(march);
            }
        }

        public void Remove(MarchId marchId) {
            if (_map.TryGetValue(marchId, out var data)) {
                _map.Remove(marchId);
                _onMarchRemoved.Fire(marchId);
            }
        }

        public void Update(List<MarchVisualData> marches) {
            // Pooled lists, pushed back to the pool at the end of the method.
            var toRemove = ListPool<MarchId>.Pop();
            var updates = ListPool<MarchVisualData>.Pop();
            var toAdd = ListPool<MarchVisualData>.Pop();

            // Every known id starts as a removal candidate and is kept only if the input lists it.
            // Example: held 1 and 2 with input 2 and 3 gives the removal of 1, then the add of 3,
            // then the update of 2, in that order.
            foreach (var data in _map.Keys) {
                toRemove.Add(data);
            }

            foreach (var march in marches) {
                if (_map.TryGetValue(march.MarchId, out var marchVisualData)) {
                    updates.Add(march);
                    toRemove.Remove(march.MarchId);
                }
                else {
                    toAdd.Add(march);
                }
            }

            foreach (var march in toRemove) {
                _map.Remove(march);
                _onMarchRemoved.Fire(march);
            }

            foreach (var march in toAdd) {
                _map.Add(march.MarchId, march);
                _onMarchAdded.Fire(march);
            }

            foreach (var march in updates) {
                _map[march.MarchId] = march;
                _onMarchUpdated.Fire(march);
            }

            ListPool.Push(updates);
            ListPool.Push(toAdd);
            ListPool.Push(toRemove);
        }

        public void Update(MarchVisualData march) {
            // Unknown ids are ignored here; only Add inserts a new march.
            if (_map.TryGetValue(march.MarchId, out var marchData)) {
                _map[march.MarchId] = march;
                
                _onMarchUpdated.Fire(march);
            }
        }

        public void RemoveAll() {
            // Values are copied out before the clear so removal events can still fire afterwards.
            // Listeners therefore run when the map is already empty.
            var marches = GetMarches(ListPool<MarchVisualData>.Pop());
            _map.Clear();
            foreach (var march in marches) {
                _onMarchRemoved.Fire(march.MarchId);
            }
            
            ListPool.Push(marches);
        }

        public void Dispose() {
            _map.Clear();
        }
    }
}
