/*
 * Shows a shootback effect over user-city cells targeted by incoming attack marches from a user
 * other than the city's owner. After the shootback prefab loads, it subscribes to cell events from
 * the cell controller and march events from the march controller, then replays the marches that
 * already exist. _marchTo maps each target point to the march ids heading there. _marchDefinitions
 * holds a child lifetime per march, and ending that lifetime undoes the march's bookkeeping.
 * _cells holds the pooled effect cell for each point. An effect cell is created by whichever
 * arrives second, the march or the city cell, once a march's user differs from the city owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Map.Objects;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;
using static Utils.ResourceManager;
using Object = UnityEngine.Object;

namespace Map.View.Controllers
{
    public class MapViewShootbackController : MapViewController
    {
        /// <summary>
        /// Static, so one pool of effect cells is shared by every instance of this controller.
        /// </summary>
        private static readonly PoolFactory<MapViewShootbackCell> CellFactory = new PoolFactory<MapViewShootbackCell>(() => new MapViewShootbackCell());
        /// <summary>
        /// Lists come from ListPool and go back to it when their last march leaves, through the
        /// march lifetime action.
        /// </summary>
        private readonly Dictionary<Point, List<MarchId>> _marchTo = new Dictionary<Point, List<MarchId>>();
        /// <summary>
        /// Terminating a definition removes its march from _marchTo and from any effect cell at its
        /// target.
        /// </summary>
        private readonly Dictionary<MarchId, LifetimeDefinition> _marchDefinitions = new Dictionary<MarchId, LifetimeDefinition>();
        /// <summary>
        /// At most one effect cell per point; Instantiate uses Dictionary.Add, so callers check for
        /// an existing entry first.
        /// </summary>
        private readonly Dictionary<Point, MapViewShootbackCell> _cells = new Dictionary<Point, MapViewShootbackCell>();
        private LifetimeDefinition _lifetimeDefinition;
        private Lifetime _lifetime;
        private MapViewCellController _cellController;
        private MapViewMarchController _marchViewController;
        private ResourceResult _prefab;

        protected override void Preinitialize()
        {
            _lifetimeDefinition = Lifetimes.Define(LifeTime);
            _lifetime = _lifetimeDefinition.Lifetime;
        }

        protected override void Initialize()
        {
            var prefabPath = ViewContext.EffectsPrefabPathProvider.GetShootbackPrefabPath();
            // Subscriptions are made only inside the load callback, so no handler runs before
            // _prefab is set, which Instantiate needs.
            ViewContext.Resources.GetPrefab(prefabPath).LoadAsync(_lifetime, result =>
            {
                _prefab = result;
                _cellController = Get<MapViewCellController>();
                _cellController.SubscribeOnAdd(_lifetime, CellAddedHandler);
                _cellController.SubscribeOnRemoved(_lifetime, CellRemoveHandler);
                _cellController.SubscribeOnUpdated(_lifetime, CellUpdateHandler);

                _marchViewController = Get<MapViewMarchController>();
                _marchViewController.SubscribeOnAdded(_lifetime, MarchAddedHandler);
                _marchViewController.SubscribeOnRemove(_lifetime, MarchRemoveHandler);
                _marchViewController.SubscribeOnUpdate(_lifetime, MarchUpdateHandler);
                // Marches that existed before the subscription get no Added event, so they are fed
                // through the handler here.
                foreach (var march in _marchViewController.Marches)
                {
                    MarchAddedHandler(march);
                }
            });
        }

        protected override void OnDispose()
        {
            // The values are copied because each Terminate runs an action that removes its entry
            // from _marchDefinitions.
            foreach (var lt in _marchDefinitions.Values.ToList())
            {
                lt.Terminate();
            }

            // The march terminations above have already removed their ids from these cells before
            // they are disposed.
            foreach (var cell in _cells)
            {
                DisposeCell(cell.Value);
            }

            _marchDefinitions.Clear();
            _marchTo.Clear();
            _cells.Clear();
        }

        private void CellUpdateHandler(MapCell cell)
        {
            // Only a change of object type drops the effect; the owner is not rechecked here.
            if ((KingdomCellObjectType)cell.Data.ObjectType != KingdomCellObjectType.UserCity)
            {
                CellRemoveHandler(cell.Point);
            }
        }

        private void CellRemoveHandler(Point cell)
        {
            // Only the effect cell goes; _marchTo keeps the march ids, so a later add of a city at
            // this point can rebuild it.
            if (_cells.TryGetValue(cell, out var shootbackCell))
            {
                DisposeCell(shootbackCell);
                _cells.Remove(cell);
            }
        }

        private void CellAddedHandler(MapCell cell)
        {
            if (cell.ObjectType != KingdomCellObjectType.UserCity)
            {
                return;
            }

            if (_cells.ContainsKey(cell.Point))
            {
                return;
            }

            if (!_marchTo.TryGetValue(cell.Point, out var list))
            {
                return;
            }

            // An empty list can stay in _marchTo only between creation and Add in
            // MarchAddedHandler.
            if (list.Count == 0)
            {
                return;
            }

            // Needs at least one march from a user other than the owner. Example: owner 5 with
            // marches from users 5 and 7 passes because of user 7. A null owner fails this check.
            if (!list.Any(marchId => cell.Data.CityOwnerId != null && cell.Data.CityOwnerId.Id != marchId.UserId.Id))
            {
                return;
            }

            var viewCell = _cellController.Get(cell.Point);
            var shootbackCell = Instantiate(cell.Point, ViewContext, viewCell);

            // Uses the same filter as the check above, so in that example only user 7's march is
            // added.
            foreach (var marchId in list)
            {
                if (cell.Data.CityOwnerId == null || cell.Data.CityOwnerId.Id == marchId.UserId.Id)
                {
                    continue;
                }

                shootbackCell.Add(marchId);
            }
        }

        private void MarchUpdateHandler(MapViewMarchContainer march)
        {
            // An update is treated as remove plus add. Terminating runs the cleanup that drops the
            // id from its old target, so a changed destination is registered again.
            if (_marchDefinitions.TryGetValue(march.March.MarchId, out var lifeTimeDefinition))
            {
                lifeTimeDefinition.Terminate();
            }

            MarchAddedHandler(march);
        }

        private void MarchRemoveHandler(MapViewMarchContainer march)
        {
            if (_marchDefinitions.TryGetValue(march.March.MarchId, out var lifeTimeDefinition))
            {
                lifeTimeDefinition.Terminate();
            }
        }

        private void MarchAddedHandler(MapViewMarchContainer march)
        {
            if (march.MarchKind != MarchKind.IncomingAttack)
            {
                return;
            }

            var marchId = march.March.MarchId;
            var toCell = march.March.To;
            var toPoint = new Point(toCell.X, toCell.Y);

            if (!_marchTo.TryGetValue(toPoint, out var marches))
            {
                // A new target point gets a pooled list, which the lifetime action returns when it
                // empties.
                marches = _marchTo[toPoint] = ListPool<MarchId>.Pop();
            }

            // The same id at the same target is ignored; after an update, the termination above
            // has already removed it.
            if (marches.Contains(marchId))
            {
                return;
            }

            marches.Add(marchId);

            var definition = Lifetimes.Define(_lifetime);
            // The closure captures this march's list and point, so it undoes exactly this
            // registration even after the march moves.
            definition.Lifetime.AddAction(() =>
            {
                _marchDefinitions.Remove(marchId);
                marches.Remove(marchId);
                if (marches.Count == 0)
                {
                    _marchTo.Remove(toPoint);
                    ListPool.Push(marches);
                }

                if (_cells.TryGetValue(toPoint, out var cell))
                {
                    cell.Remove(marchId);
                }
            });

            _marchDefinitions[march.March.MarchId] = definition;

            // An existing effect at the target takes the march directly.
            if (_cells.TryGetValue(toPoint, out var mapViewShootback))
            {
                mapViewShootback.Add(marchId);
                return;
            }

            var cellView = _cellController.Get(toPoint);
            // Without a loaded, owned city cell of another user, the march stays only in _marchTo
            // until CellAddedHandler sees the city.
            if (cellView == null || (KingdomCellObjectType)cellView.Data.ObjectType != KingdomCellObjectType.UserCity)
            {
                return;
            }

            if (cellView.Data.CityOwnerId == null)
            {
                return;
            }

            if (cellView.Data.CityOwnerId.Id == marchId.UserId.Id)
            {
                return;
            }

            var shootbackCell = Instantiate(toPoint, ViewContext, cellView);
            shootbackCell.Add(marchId);
        }

        private MapViewShootbackCell Instantiate(Point point, MapViewContext viewContext, MapViewCell cell)
        {
            // Takes a pooled cell, binds it to the loaded prefab and the map view cell, and
            // registers it under the point.
            var view = CellFactory.Pop();
            view.InitializeContent(_prefab, viewContext, cell);
            _cells.Add(point, view);
            return view;
        }

        private void DisposeCell(MapViewShootbackCell cell)
        {
            // Disposed before it returns to the shared pool.
            cell.Dispose();
            CellFactory.Push(cell);
        }
    }
}
