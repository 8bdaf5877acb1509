/*
 * Places a pooled empty-march marker on march endpoints that are in view but have no map view cell
 * of their own. _marches holds the From and To points of all known marches, and Validate brings
 * the markers in _cells into line with it: it starts from the set of current marker points, keeps
 * or creates markers where they are still needed, and disposes whatever is left. Camera moves,
 * march add, update and remove, and cell add, update and remove at a visible march endpoint all
 * lead into Validate. Subscriptions are made only after the view context has loaded and the water
 * controller is ready, and existing marches are then fed through the add path once.
 */
using System.Collections.Generic;
using Map.Converters;
using Map.Objects;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{   
    public class MapViewMarchEmptyCellController : MapViewController
    {
        private static readonly PoolFactory<MapViewEmptyMarchCell> Factory = new PoolFactory<MapViewEmptyMarchCell>(() => new MapViewEmptyMarchCell(), null, null);
        /// <summary>
        /// Both hooks passed to the pool clear the set, so Validate starts from an empty set.
        /// </summary>
        private static readonly PoolFactory<HashSet<Point>> HashsetFactory = new PoolFactory<HashSet<Point>>(() => new HashSet<Point>(), (s) => s.Clear(), (s) => s.Clear());
        
        private MapViewMarchController _marchController;
        private MapViewCellController _cellController;
        private MapViewLookController _lookController;
        private MapViewWaterController _waterController;
        
        /// <summary>
        /// Holds endpoints rather than marches, so an endpoint used by several marches appears
        /// once.
        /// </summary>
        private readonly HashSet<Point> _marches = new HashSet<Point>();
        private Dictionary<Point, MapViewEmptyMarchCell> _cells = new Dictionary<Point, MapViewEmptyMarchCell>();

        protected override void Initialize()
        {
            _marchController = Get<MapViewMarchController>();
            _cellController = Get<MapViewCellController>();
            _lookController = Get<MapViewLookController>();
            _waterController = Get<MapViewWaterController>();
            
            // The nesting waits for both the view context and the water controller, so markers
            // made by the first pass can already ask whether their point is water.
            SubscirbeOnContextLoaded(LifeTime, () =>
            {
                _waterController.ExecuteOnReady(LifeTime, () =>
                {
                    _marchController.SubscribeOnAdded(LifeTime, AddMarchHandler);
                    _marchController.SubscribeOnRemove(LifeTime, RemoveMarchHandler);
                    _marchController.SubscribeOnUpdate(LifeTime, UpdateMarchHandler);

                    _cellController.SubscribeOnAdd(LifeTime, AddCellHandler);
                    _cellController.SubscribeOnRemoved(LifeTime, RemoveCellHandler);
                    _cellController.SubscribeOnUpdated(LifeTime, UpdateCellHandler);

                    View.SubscribeOnMove(LifeTime, CameraMoveHandler);
                    // Existing marches go through AddMarchHandler once, so their markers appear
                    // without waiting for a march event.
                    List<MapViewMarchContainer> marches = ListPool.Pop(_marchController.Marches);
                    UpdateMarches(marches);
                    ListPool.Push(marches);
                });
            });
            
            // Registered outside the loaded callback, so markers are released when LifeTime ends
            // even if loading never finished.
            LifeTime.AddAction(() =>
            {
                foreach (MapViewEmptyMarchCell cell in _cells.Values)
                {
                    cell.Dispose();
                    Factory.Push(cell);
                }
                _cells.Clear();
                _marches.Clear();
            });
        }
        
        private void CameraMoveHandler(Vector3 cameraPosition)
        {
            Validate();
        }
        
        /// <summary>
        /// Example: markers exist at A and B, and _marches holds B and C, with C visible and empty.
        /// The set starts as {A, B}; B is kept and taken out of the set, C gets a new marker, and A
        /// is left in the set and disposed.
        /// </summary>
        private void Validate()
        {
            HashSet<Point> set = HashsetFactory.Pop();
            foreach (KeyValuePair<Point, MapViewEmptyMarchCell> cell in _cells)
            {
                set.Add(cell.Key);
            }
            
            foreach (var cell in _marches)
            {
                var point = cell;
                // A point that has its own view cell gets no marker; since it is not taken out of
                // the set, an existing marker there is disposed below.
                MapViewCell mapCell = _cellController.Get(point);
                if (mapCell != null)
                {   
                    continue;
                }

                // Markers at points that have left the visible area also stay in the set and are
                // disposed.
                if (!_lookController.InVisibleArea(point))
                {   
                    continue;
                }

                if (_cells.ContainsKey(point))
                {
                    set.Remove(point);
                    continue;
                }

                AddInstance(point);
            }

            // Whatever remains was not confirmed in this pass: the point has a view cell, is out
            // of view, or is no longer a march endpoint.
            foreach (Point cell in set)
            {
                DisposeInstance(cell);
            }
            HashsetFactory.Push(set);
        }

        private void DisposeInstance(Point point)
        {
            if (_cells.TryGetValue(point, out MapViewEmptyMarchCell cell))
            {
                _cells.Remove(point);
                cell.Dispose();
                Factory.Push(cell);
            }
        }

        private void AddInstance(Point point)
        {
            MapViewEmptyMarchCell cell = Factory.Pop();
            // Counts as not water while the water controller is not ready.
            cell.IsWater = _waterController.IsReady && _waterController.IsWater(point);
            cell.SetContent(ViewContext, point);
            _cells.Add(point, cell);
        }
        
        /// <summary>
        /// A cell change at a visible march endpoint can make a marker needed or obsolete; changes
        /// anywhere else skip the full Validate pass.
        /// </summary>
        private void UpdateCellHandler(MapCell mapCell)
        {
            Point point = mapCell.Point;
            if (_marches.Contains(point))
            {
                if (_lookController.InVisibleArea(point))
                {
                    Validate();
                }
            }
        }
        
        /// <summary>
        /// Removing a cell at a visible endpoint can free the point for a marker.
        /// </summary>
        private void RemoveCellHandler(Point removedPoint)
        {
            Point point = removedPoint;
            if (_marches.Contains(point))
            {
                if (_lookController.InVisibleArea(point))
                {
                    Validate();
                }
            }
        }
        
        private void AddCellHandler(MapCell mapCell)
        {
            Point point = mapCell.Point;
            if (_marches.Contains(point))
            {
                if (_lookController.InVisibleArea(point))
                {
                    Validate();
                }
            }
        }
        
        private void UpdateMarchHandler(MapViewMarchContainer marchContainer)
        {
            // An update may move an endpoint, so the set is rebuilt from all marches and validated
            // whatever is visible.
            RebuildMarchPoints(null);
            Validate();
        }
        
        private void RemoveMarchHandler(MapViewMarchContainer marchContainer)
        {
            KingdomLocation from = marchContainer.March.From;
            KingdomLocation to = marchContainer.March.To;
            
            // The set is rebuilt from the remaining marches, so a point shared with another march
            // stays in it.
            RebuildMarchPoints(marchContainer);

            // Validate runs only when an endpoint of the removed march is visible; markers out of
            // view are cleared by the next camera move.
            if (_lookController.InVisibleArea(from) || _lookController.InVisibleArea(to))
            {
                Validate();
            }
        }
        
        private void AddMarchHandler(MapViewMarchContainer marchContainer)
        {
            KingdomLocation from = marchContainer.March.From;
            KingdomLocation to = marchContainer.March.To;

            // HashSet.Add ignores an endpoint that is already present.
            _marches.Add(from);
            _marches.Add(to);

            if (_lookController.InVisibleArea(from) || _lookController.InVisibleArea(to))
            {
                Validate();
            }
        }

        /// <summary>
        /// The march passed as skip is left out even while the march controller still lists it;
        /// null keeps every march.
        /// </summary>
        private void RebuildMarchPoints(MapViewMarchContainer skip)
        {
            _marches.Clear();
            List<MapViewMarchContainer> marches = ListPool.Pop(_marchController.Marches);
            foreach (MapViewMarchContainer container in marches)
            {
                if (container == skip)
                {
                    continue;
                }
                _marches.Add(container.March.From);
                _marches.Add(container.March.To);
            }
            ListPool.Push(marches);
        }

        private void UpdateMarches(List<MapViewMarchContainer> marches)
        {
            foreach (MapViewMarchContainer container in marches)
            {
                AddMarchHandler(container);
            }
        }
    }
}
