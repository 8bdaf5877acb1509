/*
 * Keeps a pooled animation cell for each deposit march that has reached a resource generator. Each
 * one is indexed both by march id in _map and by generator point in _mapCells, so either key can
 * find and drop it. Animations are made in two ways: a generator cell comes into view whose data
 * already carries a march id, or a deposit march is removed while its destination is a generator,
 * and then the march's own view is kept and handed over. A cell release, a changed destination or
 * the march controller adding the march again tear the animation down.
 */
using System.Collections.Generic;
using Map.View.Cells;
using BelneVo.Flibustiers.Common.Api;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewMarchDepositAnimationController : MapViewController
    {
        /// <summary>
        /// Shared by every instance of this controller; popped cells get their content from
        /// SetContentImmediately or SetContent.
        /// </summary>
        private static readonly PoolFactory<MapViewMarchDepositAnimationCell> _factory = new PoolFactory<MapViewMarchDepositAnimationCell>(() => new MapViewMarchDepositAnimationCell(), null, null);
        
        private MapViewMarchController _marchController;
        private MapViewCellController _cellController;
        
        /// <summary>
        /// The two dictionaries mirror each other: each march id in _map has its destination point
        /// in _mapCells, and every removal path deletes from both.
        /// </summary>
        private readonly Dictionary<MarchId, MapViewMarchDepositAnimationCell> _map = new Dictionary<MarchId, MapViewMarchDepositAnimationCell>();
        private readonly Dictionary<Point, MarchId> _mapCells = new Dictionary<Point, MarchId>();

        /// <summary>
        /// Only fetches the sibling controllers; Initialize subscribes to them, so these fields
        /// must be set before it runs.
        /// </summary>
        protected override void Preinitialize()
        {
            _marchController = Get<MapViewMarchController>();
            _cellController = Get<MapViewCellController>();
        }
        
        protected override void Initialize()
        {
            _marchController.SubscribeOnAdded(LifeTime, MarchAddControllerHandler);
            _marchController.SubscribeOnRemove(LifeTime, MarchRemoveControllerHandler);
            _marchController.SubscribeOnUpdate(LifeTime, MatchUpdateControllerHandler);
            _cellController.SubscribeOnAdd(LifeTime, CellAddHandler);
            _cellController.SubscribeOnRelease(LifeTime, CellReleaseHandler);
        }
        
        /// <summary>
        /// Returns each live animation to the pool, then empties both maps together so they stay in
        /// step.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (MapViewMarchDepositAnimationCell cell in _map.Values)
            {
                cell.Dispose();
                _factory.Push(cell);
            }
            _map.Clear();
            _mapCells.Clear();
        }
        
        private void CellAddHandler(Map.Objects.MapCell cell)
        {
            if (cell.ObjectType == KingdomCellObjectType.ResourceGenerator)
            {
                // A generator whose data carries a march id gets its animation at once, from the
                // deposit prefab chosen for the march owner's citadel level.
                if (cell.Data.MarchId != null)
                {
                    MapViewMarchDepositAnimationCell mapCell = _factory.Pop();
                    mapCell.SetContentImmediately(ViewContext, ViewContext.PrefabPathProvider.GetMarchPrefabPath(MarchKind.Deposit, cell.Data.MarchId.MarchOwnerCitadelLevel), cell.Point);
                    // Dictionary.Add throws if this march id or this point is already tracked.
                    _map.Add(cell.Data.MarchId, mapCell);
                    _mapCells.Add(cell.Point, cell.Data.MarchId);
                }
            }
        }

        private void CellReleaseHandler(Point cellPoint)
        {
            // Points without a tracked animation are ignored, so releasing any other cell does
            // nothing here.
            if (_mapCells.TryGetValue(cellPoint, out MarchId marchId))
            {
                MapViewMarchDepositAnimationCell mapCell = _map[marchId];
                mapCell.Dispose();
                _factory.Push(mapCell);
                _map.Remove(marchId);
                _mapCells.Remove(cellPoint);
            }
        }
        
        private void MatchUpdateControllerHandler(MapViewMarchContainer container)
        {
            // Only deposit marches that already have an animation matter here; if the march now
            // heads somewhere other than the point where the animation was placed, the animation
            // is dropped from both maps and disposed.
            if (container.MarchKind == MarchKind.Deposit && _map.TryGetValue(container.March.MarchId, out MapViewMarchDepositAnimationCell mapCell))
            {
                Point to = container.March.To;
                if (mapCell.MarchTo != to)
                {
                    _mapCells.Remove(mapCell.MarchTo);
                    mapCell.Dispose();
                    _map.Remove(container.March.MarchId);
                }
            }
        }

        private void MarchRemoveControllerHandler(MapViewMarchContainer container)
        {
            if (container.MarchKind == MarchKind.Deposit)
            {
                Point marchTo = container.March.To;
                // An animation already standing at the destination point takes priority: it is
                // torn down and the method returns without building a new one, even when that
                // entry belongs to a different march id.
                if (_mapCells.TryGetValue(marchTo, out MarchId localMarchId))
                {
                    if (_map.TryGetValue(localMarchId, out MapViewMarchDepositAnimationCell mapCell))
                    {
                        _mapCells.Remove(marchTo);
                        _map.Remove(localMarchId);
                        mapCell.Dispose();
                        _factory.Push(mapCell);
                    }
                    return;
                }

                // Otherwise, when the destination is a generator in the kingdom grid, the march's
                // view is released but kept alive, and its prefab path and transform are reused so
                // the animation carries on from the existing object between To and From.
                Map.Objects.MapCell cell = KingdomManager.Grid.Get(marchTo);
                if (cell != null && cell.ObjectType == KingdomCellObjectType.ResourceGenerator)
                {
                    if (container.View.ReleaseViewAndRetain(out string path, out UnityEngine.Transform transform))
                    {
                        MapViewMarchDepositAnimationCell mapCell = _factory.Pop();
                        mapCell.SetContent(ViewContext, path, transform, container.March.To, container.March.From);
                        _map.Add(container.March.MarchId, mapCell);
                        _mapCells.Add(cell.Point, container.March.MarchId);
                    }
                }
            }                
        }
        
        private void MarchAddControllerHandler(MapViewMarchContainer container)
        {
            // A march that the march controller adds again loses its deposit animation, found by
            // id and removed from _mapCells through its MarchTo point.
            if (_map.TryGetValue(container.March.MarchId, out MapViewMarchDepositAnimationCell mapCell))
            {
                _map.Remove(container.March.MarchId);
                _mapCells.Remove(mapCell.MarchTo);
                mapCell.Dispose();
                _factory.Push(mapCell);
            }
        }
    }
}
