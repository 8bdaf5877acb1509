/*
 * Groups the client-side managers of one kingdom. The grid, request, marches, info and alliance
 * hall managers each receive this manager and a child lifetime named after the kingdom id, so
 * ending that lifetime ends their signals and runs their disposal. The update, remove and add
 * methods only forward server data to the grid, info or marches manager. MoveCity chains a
 * teleport request with local state changes.
 */
namespace Map.Managers {
    using System.Collections.Generic;
    using Objects;
    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using BelneVo.Flibustiers.Common.Api;
    using UnityTools.Threading;

    public class MapKingdomManager {
        private readonly MapGridManager _gridManager;
        private readonly MapRequestManager _requestManager;
        private readonly MapContext _context;
        private readonly KingdomId _id;
        private readonly LifetimeDefinition _lifetimeDefinition;
        private readonly MapMarchesManager _marchesManager;
        private readonly MapInfoManager _infoManager;
        private readonly MapAllianceHallManager _allianceHallManager;

        public MapKingdomManager(MapContext context, KingdomId id, Lifetime lifetime) {
            // A child of the given lifetime, so ending the outer lifetime also ends this kingdom's
            // managers.
            _lifetimeDefinition = Lifetimes.Define(lifetime, "kingdom_" + id.Id);
            // Assigned before the sub-managers are built, because MapGridManager reads
            // Context.GameProvider.MapSize in its constructor.
            _context = context;
            _id = id;
            _gridManager = new MapGridManager(this, _lifetimeDefinition.Lifetime);
            _requestManager = new MapRequestManager(this, _lifetimeDefinition.Lifetime);
            _marchesManager = new MapMarchesManager(this, _lifetimeDefinition.Lifetime);
            _infoManager = new MapInfoManager(this, _lifetimeDefinition.Lifetime);
            _allianceHallManager = new MapAllianceHallManager(this, _lifetimeDefinition.Lifetime);
        }

        public MapInfoManager Info => _infoManager;

        public KingdomId KingdomId => _id;

        public bool IsPlayerKingdom => _id == _context.User.KingdomId;

        public MapContext Context => _context;

        public MapGridManager Grid => _gridManager;
        public MapRequestManager Request => _requestManager;

        public MapMarchesManager Marches => _marchesManager;

        public MapAllianceHallManager AllianceHall => _allianceHallManager;


        /// <summary>
        /// The task resolves True only after the teleport succeeds and the follow-up cell info
        /// request answers. A refused teleport passes its own result through, and a failed info
        /// request gives False with MovingFailed.
        /// </summary>
        public UnityTask<BoolAck> MoveCity(KingdomId kingdomId, KingdomLocation kingdomLocation) {
            var task = new UnityTask<BoolAck>(_context.GameProvider.Dispatcher);
            Request.RequestTeleport(kingdomLocation).Then(result => {
                if (result.Result) {
                    // The old location is read before User.Move changes it, so the city's previous
                    // cell is the one removed, with isNotification true.
                    var oldLocation = _context.User.Location;
                    RemoveCell(new Point(oldLocation.X, oldLocation.Y), true);
                    _context.User.Move(kingdomId, kingdomLocation);
                    Request.RequestCellInfo(kingdomLocation).Then(info => {
                        task.Resolve(BoolAck.True);
                    }, ex => {
                        task.Resolve(BoolAck.False(ErrorMessageId.MovingFailed));
                    });
                }
                else {
                    task.Resolve(result);
                }
            });

            return task;
        }

        public UnityTask<BoolAck> MoveCity(KingdomLocation location) {
            // Moves within the user's current kingdom.
            return MoveCity(_context.User.KingdomId, location);
        }

        public void RemoveCell(Point location, bool isNotification) {
            Grid.Remove(location, isNotification);
          
        }

        public void UpdateCell(Point cell, KingdomCellInfo info) {
            Info.Update(cell, info);
        }

        public void UpdateCell(Point cell, KingdomCellObjectRpc data, bool isNotification) {
            Grid.Update(cell, data, isNotification);
        }


        public void UpdateArea(KingdomArea area, List<CellData> list) {
            Grid.Update(area, list);
        }

        public void UpdateMarches(List<MarchVisualData> marches) {
            Marches.Update(marches);
        }

        public void UpdateMarche(MarchVisualData cell) {
            Marches.Update(cell);
        }

        public void RemoveMarch(MarchId march) {
            Marches.Remove(march);
        }

        public void AddMarch(MarchVisualData march) {
            Marches.Add(march);
        }
    }
}
