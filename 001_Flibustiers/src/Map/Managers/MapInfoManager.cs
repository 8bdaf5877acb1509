/*
 * Serves per-cell detail info. Request asks the kingdom's request manager about one cell and
 * delivers each answer through a signal kept per point. Update broadcasts info that arrives from
 * outside to SubscribeCellInfoChanged listeners.
 */
namespace Map.Managers {
    using System;
    using System.Collections.Generic;
    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using BelneVo.Flibustiers.Common.Api;
    using global::Utils;

    public class MapInfoManager {
        private readonly MapKingdomManager _kingdomManager;
        private readonly Lifetime _lifetime;
        private readonly Signal<Point, KingdomCellInfo> _onCellInfoChanged;
        private readonly Dictionary<Point, Signal<KingdomCellInfo>> _requests;

        public MapInfoManager(MapKingdomManager kingdomManager, Lifetime lifetime) {
            _kingdomManager = kingdomManager;
            _lifetime = lifetime;
            _onCellInfoChanged = new Signal<Point, KingdomCellInfo>(lifetime);
            _requests = new Dictionary<Point, Signal<KingdomCellInfo>>();
        }

        public void Request(Lifetime lifetime, Point cell, Action<KingdomCellInfo> listener) {
            if (listener == null) {
                throw new ArgumentException();
            }

            if (!_requests.TryGetValue(cell, out var signal)) {
                // One signal per point, bound to the manager's lifetime and reused by later
                // requests for the same point.
                _requests[cell] = signal = new Signal<KingdomCellInfo>(_lifetime);
            }

            signal.Subscribe(lifetime, listener);

            // Each call sends its own request, and each answer fires the shared signal. Every
            // listener still subscribed to the point therefore gets every answer: two requests for
            // one cell give the first listener both.
            _kingdomManager.Request
                .RequestCellInfo(new KingdomLocation(cell.x, cell.y))
                .Then(signal.Fire);
        }

        public void SubscribeCellInfoChanged(Lifetime lifetime, Action<Point, KingdomCellInfo> listener) {
            _onCellInfoChanged.Subscribe(lifetime, listener);
        }

        public void Update(Point cell, KingdomCellInfo info) {
            _onCellInfoChanged.Fire(cell, info);
        }
    }
}
