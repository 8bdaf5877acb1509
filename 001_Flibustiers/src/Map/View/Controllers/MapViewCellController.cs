/*
 * Keeps view objects for the grid cells and decorations that are in the visible area, and
 * republishes changes to cell views through signals that other controllers subscribe to. Grid
 * events add, update and remove single cells. Validate runs on camera move, on area update and on
 * context load, and it drops out-of-view views and adds newly visible ones. A decoration is keyed
 * by its root position and is shown only while its cells are not covered by a cell view or a
 * non-empty grid cell. The signals are created in Preinitialize, so they already exist for
 * controllers that subscribe once preinitialization is done.
 */
using System.Collections.Generic;
using System.Linq;
using Map.Converters;
using Map.Managers;
using Map.Objects;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewCellController : MapViewController
    {
        /// <summary>
        /// A public static pool shared across instances. Views are disposed before being pushed
        /// back.
        /// </summary>
        public static readonly PoolFactory<MapViewCell> CellFactory = new PoolFactory<MapViewCell>(()=> new MapViewCell());
        private static readonly PoolFactory<MapViewDecorCell> DecorFactory = new PoolFactory<MapViewDecorCell>(()=> new MapViewDecorCell());
            
        /// <summary>
        /// Keyed by grid point, with one view per cell.
        /// </summary>
        private Dictionary<Point, MapViewCell> _cells;
        /// <summary>
        /// Keyed by a decoration's root position, so a decoration spanning several cells has a
        /// single entry.
        /// </summary>
        private Dictionary<Point, MapViewDecorCell> _decors;
        private MapGridManager _grid;
        private MapViewGridDecorController _decorController;
        private LifetimeDefinition _lifetime;
        private Signal<MapCell> _onAdd;
        /// <summary>
        /// _onRemove fires whenever a cell's view is dropped, or the grid reports a removal.
        /// _onRelease fires only when a view leaves the visible area, before it is removed.
        /// </summary>
        private Signal<Point> _onRemove, _onRelease;
        private Signal<MapCell> _onUpdated;
        private MapViewLookController _look;

        private MapViewWaterController _waterController;

        public MapViewCellController()
        {
        }

        protected override void Preinitialize()
        {
            _look = Get<MapViewLookController>();
            _waterController = Get<MapViewWaterController>();
            _cells = new Dictionary<Point, MapViewCell>();
            _decors = new Dictionary<Point, MapViewDecorCell>();
            _lifetime = Lifetimes.Define(LifeTime);
            
            _onAdd = new Signal<MapCell>(_lifetime.Lifetime);
            _onRemove = new Signal<Point>(_lifetime.Lifetime);
            _onUpdated = new Signal<MapCell>(_lifetime.Lifetime);
            _onRelease = new Signal<Point>(_lifetime.Lifetime);
        }
        
        protected override void Initialize()
        {
            _grid = ViewContext.ViewKingdomManager.Grid;
            
            _grid.SubscribeOnCellAdded(_lifetime.Lifetime, CellAdded);
            _grid.SubscribeOnCellRemoved(_lifetime.Lifetime, CellRemoved);
            _grid.SubscribeOnCellUpdated(_lifetime.Lifetime, CellUpdated);
            // Any area update triggers a full revalidation of both cells and decorations.
            _grid.SubscribeOnAreaUpdated(_lifetime.Lifetime, area => Validate());

            _decorController = Get<MapViewGridDecorController>();
            _decorController.SubscribeOnAdded(LifeTime, DecorAdded);
            _decorController.SubscribeOnRemoved(LifeTime, DecorRemoved);
            _decorController.SubscribeOnLoaded(LifeTime, ValidateDecors);

            View.SubscribeOnMove(_lifetime.Lifetime, position => Validate());
            SubscirbeOnContextLoaded(_lifetime.Lifetime, Validate);
        }

        public void SubscribeOnAdd(Lifetime lifetime, System.Action<MapCell> listener)
        {
            _onAdd.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRemoved(Lifetime lifetime, System.Action<Point> listener)
        {
            _onRemove.Subscribe(lifetime, listener);
        }
        
        public void SubscribeOnUpdated(Lifetime lifetime, System.Action<MapCell> listener)
        {
            _onUpdated.Subscribe(lifetime, listener);
        }
        
        public void SubscribeOnRelease(Lifetime lifetime, System.Action<Point> listener)
        {
            _onRelease.Subscribe(lifetime, listener);
        }

        /// <summary>
        /// A live view over the dictionary. Enumerating it while cells are added or removed throws.
        /// </summary>
        public IEnumerable<MapViewCell> Cells => _cells.Values;

        public MapViewCell Get(Point cell)
        {
            // Returns null when the point has no cell view.
            _cells.TryGetValue(cell, out var result);
            return result;
        }

        private void Validate()
        {
            ValidateCells();
            ValidateDecors();
        }

        private void ValidateCells()
        {
            var area = ListPool<MapCell>.Pop();
            var removed = ListPool<MapViewCell>.Pop();
            var viewport = _look.MapViewport;
            // Out-of-view cells are released and _onRelease is fired now. Removal, _onRemove and
            // disposal wait until after the new cells are added, because _cells cannot change
            // during this enumeration.
            foreach (var cells in _cells.Values)
            {
                if (InVisibleArea(cells.Position) == false)
                {
                    removed.Add(cells);
                    cells.ReleaseView();
                    _onRelease.Fire(cells.Position);
                }
            }

            // Each cell in the viewport area that has no view goes through CellAdded, which still
            // applies the visibility test.
            _grid.GetArea((MapArea)viewport, area);
            foreach (var cell in area.Enumerator())
            {
                var point = cell.Point;
                if(_cells.ContainsKey(point) == false)
                    CellAdded(cell, false);
            }

            if (removed.Count != 0)
            {
                foreach (var view in removed.Enumerator())
                {
                    _cells.Remove(view.Position);
                    _onRemove.Fire(view.Position);
                    DisposeCell(view);
                }
            }
            ListPool.Push(area);
            ListPool.Push(removed);
        }

        private void ValidateDecors()
        {
            // Skipped until the decor controller has loaded. The Loaded subscription calls this
            // method again at that point.
            if (!_decorController.Loaded)
                return;

            var visibleDecors = ListPool<DecorCell>.Pop();
            var removedDecors = ListPool<MapViewDecorCell>.Pop();
            var viewport = _look.MapViewport;
            
            foreach (var view in _decors.Values)
            {
                // Only root decorations are stored here. A view whose cell has a parent throws
                // InvalidOperationException.
                if(view.Cell.HasParent)
                    throw new System.InvalidOperationException();

                // A multi-cell decoration stays shown while any one of its positions is visible.
                if(InVisibleArea(view.Positions) == false)
                {
                    view.ReleaseView();
                    removedDecors.Add(view);
                }
            }

            _decorController.GetArea((MapArea)viewport, visibleDecors);
            foreach (var decor in visibleDecors.Enumerator())
            {
                // DecorAdded skips decorations that are already shown, out of view, or covered, so
                // only new ones get a view.
                DecorAdded(decor.Root);
            }

            if (removedDecors.Count != 0)
            {
                // Throws before any disposal if the same view was queued twice, so no view is
                // disposed or pooled twice.
                if(removedDecors.Distinct().Count() != removedDecors.Count)
                    throw new System.InvalidOperationException();

                foreach (var decor in removedDecors.Enumerator())
                {
                    var position = decor.Position;
                    DisposeDecor(decor);
                    _decors.Remove(position);
                }
            }
            ListPool.Push(removedDecors);
            ListPool.Push(visibleDecors);
        }

        /// <summary>
        /// The position may be a decoration's root or one of its other cells. If it is not a key,
        /// the decor data is looked up and the view stored under its RootPosition is removed.
        /// </summary>
        private void DecorRemoved(Point position)
        {
            if (_decors.TryGetValue(position, out var decor))
            {
                DisposeDecor(decor);
                _decors.Remove(position);
            }
            else
            {
                var decorData = _decorController.Get(position);
                if (decorData != null && _decors.TryGetValue(decorData.RootPosition, out decor))
                {
                    var point = decor.Position;
                    DisposeDecor(decor);
                    _decors.Remove(point);
                }
            }
        }

        private void DecorAdded(DecorCell decor)
        {
            var root = decor.Root;
            var point = root.RootPosition;
            // The root position is the key, so the same decoration reached from several cells is
            // added only once.
            if(!_decors.ContainsKey(point) && InVisibleArea(root) && IsFilledCell(root) == false)
                _decors.Add(point, InstantiateDecor(root));
        }

        private void CellUpdated(MapCell mapCell)
        {
            // Only cells that have a view are refreshed, and _onUpdated fires only for them.
            if (_cells.TryGetValue(mapCell.Point, out var cell))
            {
                cell.SetContent(ViewContext, mapCell, _waterController.IsWater(mapCell.Point));
                _onUpdated.Fire(mapCell);
            }
        }

        /// <summary>
        /// After a cell view goes away, the decoration on that point, if any, may be shown again
        /// through its root.
        /// </summary>
        private void AddDecorOnCell(Point cell)
        {
            if (_decorController.Loaded)
            {
                var decor = _decorController[cell.x, cell.y];
                if (decor != null)
                {
                    DecorAdded(decor.Root);
                }
            }
        }

        private void CellRemoved(Point mapPoint)
        {
            if (_cells.TryGetValue(mapPoint, out var cell))
            {
                DisposeCell(cell);
            }
            // Removal and _onRemove happen even when the point had no view, so subscribers can
            // receive removals for points they never saw added.
            _cells.Remove(mapPoint);
            _onRemove.Fire(mapPoint);
            
            AddDecorOnCell(mapPoint);
        }

        private void CellAdded(MapCell mapCell, bool isNotification)
        {
            var point = mapCell.Point;
            if(InVisibleArea(point))
            {
                // This path expects the point to have no view yet, because Dictionary.Add throws
                // on a duplicate point. Validate checks ContainsKey before calling it.
                _cells.Add(point, InstantiateCell(mapCell));
                _onAdd.Fire(mapCell);
                // Any decoration covering this point is dropped, since the cell view now occupies
                // it.
                DecorRemoved(point);
            }
        }
        
        private bool InVisibleArea(Point cell)
        {
            return _look.InVisibleArea(cell);
        }

        private bool InVisibleArea(Point[] positions)
        {
            foreach (var point in positions)
            {
                if (_look.InVisibleArea(point))
                    return true;
            }

            return false;
        }
        
        private bool InVisibleArea(DecorCell cell)
        {
            if (cell.Offset != null)
            {
                // For a multi-cell decoration, every position from MapConverter.GetPositions is
                // tested. The early return also pushes the pooled list back.
                var positions = ListPool<Point>.Pop();
                foreach (var position in MapConverter.GetPositions(cell.Position, cell.Offset, positions, true))
                {
                    if (InVisibleArea(position))
                    {
                        ListPool.Push(positions);
                        return true;
                    }
                }
                ListPool.Push(positions);
            }

            return InVisibleArea(cell.Position);
        }

        private bool IsFilledCell(DecorCell cell)
        {
            // A multi-cell decoration counts as filled if any of its positions holds a grid cell
            // whose type is not EmptyKingdomCell. A single-cell one counts as filled only if a
            // cell view exists at its position.
            if (cell.Offset != null)
            {
                var result = false;
                var positions = ListPool<Point>.Pop();
                MapConverter.GetPositions(cell.Position, cell.Offset, positions, true);
                foreach (var position in positions)
                {
                    var mapCell = _grid.Get(position);
                    if (mapCell != null && mapCell.ObjectType != BelneVo.Flibustiers.Common.Api.KingdomCellObjectType.EmptyKingdomCell)
                    {
                        result = true;
                        break;
                    }
                }
                ListPool.Push(positions);
                return result;
            }

            return _cells.ContainsKey(cell.Position);
        }

        protected override void OnDispose()
        {
            // Ending _lifetime first stops the grid, camera and signal callbacks tied to it before
            // the views are disposed.
            _lifetime.Terminate();
            foreach (var view in _cells.Values)
            {
                DisposeCell(view);
            }
            _cells.Clear();

            foreach (var view in _decors.Values)
            {
                DisposeDecor(view);
            }
            _decors.Clear();
        }

        private void DisposeCell(MapViewCell view)
        {
            view.Dispose();
            CellFactory.Push(view);
        }

        private void DisposeDecor(MapViewDecorCell view)
        {
            view.Dispose();
            DecorFactory.Push(view);
        }

        private MapViewCell InstantiateCell(MapCell mapCell)
        {
            // The water flag is read when the view is created, and CellUpdated reads it again.
            return CellFactory.Pop().SetContent(ViewContext, mapCell, _waterController.IsWater(mapCell.Point));
        }

        private MapViewDecorCell InstantiateDecor(DecorCell decorCell)
        {
            return DecorFactory.Pop().SetContent(ViewContext, decorCell);
        }
    }
}
