/*
 * Keeps the client's sparse copy of one kingdom's map cells, keyed by grid point, storing only
 * cells whose data is not an empty cell. Server data comes in through the two Update overloads.
 * The point overload adds, changes or removes one cell. The area overload treats its list as the
 * full contents of a subscribed area and drops every held cell the list does not name. Each change
 * is announced on signals created with the owning lifetime, and _onChanged fires for any add,
 * update or removal, so one subscriber can follow them all.
 */
namespace Map.Managers {
    using System;
    using System.Collections.Generic;
    using Objects;
    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using BelneVo.Flibustiers.Common.Api;
    using UnityTools.Threading;
    using Utils;
    using global::Utils;

    public class MapGridManager : IDisposable {
        /// <summary>
        /// Holds no EmptyKingdomCell entries, because Update sends empty data to Remove instead of
        /// storing it.
        /// </summary>
        private readonly Dictionary<Point, MapCell> _cells;
        private readonly HashSet<Point> _listToRemove;
        private readonly int _width;
        private readonly int _height;
        private readonly Signal<MapCell, bool> _onAdd;
        private readonly Signal<MapCell, bool> _onRemove;
        private readonly Signal<MapCell> _onUpdate;
        private readonly Signal<Point> _onRemoved;
        private readonly Signal<Point> _onChanged;

        private readonly Signal<MapArea> _onAreaUpdated;
        private Lifetime _lifeTime;
        /// <summary>
        /// The area last passed to the area Update. It is null before that and again after
        /// UnsubscribeArea or Dispose, and then both InSubscribeArea overloads return false.
        /// </summary>
        private KingdomArea Area;

        public MapGridManager(MapKingdomManager manager, Lifetime lifeTime) {
            _lifeTime = lifeTime;
            _lifeTime.AddAction(Dispose);
            // Map size is read from manager.Context here, so the manager must set its context
            // before it builds this grid.
            var mapSize = manager.Context.GameProvider.MapSize;
            _cells = new Dictionary<Point, MapCell>();
            _width = mapSize.Width;
            _height = mapSize.Height;
            _listToRemove = new HashSet<Point>();
            _onAdd = new Signal<MapCell, bool>(_lifeTime);
            _onRemove = new Signal<MapCell, bool>(_lifeTime);
            _onUpdate = new Signal<MapCell>(_lifeTime);
            _onRemoved = new Signal<Point>(_lifeTime);
            _onAreaUpdated = new Signal<MapArea>(_lifeTime);
            _onChanged = new Signal<Point>(_lifeTime);
        }


        public void Dispose() {
            UnsubscribeArea();
        }

        public void SubscribeOnCellAdded(Lifetime lifetime, Action<MapCell, bool> cell) {
            _onAdd.Subscribe(lifetime, cell);
        }

        public void SubscribeOnCellRemove(Lifetime lifetime, Action<MapCell, bool> cell) {
            _onRemove.Subscribe(lifetime, cell);
        }

        public void SubscribeOnCellUpdated(Lifetime lifetime, Action<MapCell> cell) {
            _onUpdate.Subscribe(lifetime, cell);
        }

        public void SubscribeOnCellRemoved(Lifetime lifetime, Action<Point> cell) {
            _onRemoved.Subscribe(lifetime, cell);
        }

        public void SubscribeOnCellChanged(Lifetime lifetime, Action<Point> cell) {
            _onChanged.Subscribe(lifetime, cell);
        }

        

        public void SubscribeOnAreaUpdated(Lifetime lifetime, Action<MapArea> area) {
            _onAreaUpdated.Subscribe(lifetime, area);
        }

        public IEnumerable<MapCell> GetArea(MapArea area, List<MapCell> result = null) {
            var lookupKey = new Point();
            if (result == null) {
                result = new List<MapCell>();
            }
            // Only the far edges are clamped to the map size. With _width 100, area.X 90 and Width
            // 20, Math.Min(10, 20) + 90 gives 100, so x runs from 90 to 99. Cells are appended to
            // result without clearing it.
            var width = Math.Min(_width-area.X, area.Width) + area.X;
            var height = Math.Min(_height-area.Y, area.Height) + area.Y;

            for (var x = area.X; x < width; x++) {
                for (var y = area.Y; y < height; y++) {
                    lookupKey.x = x;
                    lookupKey.y = y;

                    if (_cells.TryGetValue(lookupKey, out var cell) && cell != null) {
                        result.Add(cell);
                    }
                }
            }

            return result;
        }

        public MapCell Get(int x, int y) {
            _cells.TryGetValue(new Point(x, y), out var cell);
            return cell;
        }

        public MapCell Get(Point point) {
            return Get(point.x, point.y);
        }

        public void Update(Point cell, KingdomCellObjectRpc data, bool isNotification) {
            // There are three cases. An unknown point with non-empty data is added. Empty data
            // goes to Remove, which does nothing for an unknown point. Otherwise the known cell
            // keeps its MapCell object and only its data is replaced.
            if (!_cells.TryGetValue(cell, out var currentCell) && data.ObjectType != (int)BelneVo.Flibustiers.Common.Api.KingdomCellObjectType.EmptyKingdomCell) {
                _cells[cell] = currentCell = new MapCell {
                    X = cell.x,
                    Y = cell.y,
                    Data = data
                   
                };

                OnCellAdded(currentCell, isNotification);
            }
            else if (data.ObjectType == (int)BelneVo.Flibustiers.Common.Api.KingdomCellObjectType.EmptyKingdomCell) {
                Remove(cell, isNotification);
                
            }
            else {
                currentCell.Data = data;
                OnCellUpdated(currentCell, isNotification);
            }
        }

        public void Remove(Point cell, bool isNotification = false) {
            if (_cells.TryGetValue(cell, out var currentCell) && currentCell != null) {
                // The remove signal fires while the cell is still in _cells. The removed signal
                // and _onChanged fire only after it is gone, and they receive just the point.
                OnCellRemove(currentCell, isNotification);
                _cells.Remove(cell);
                OnCellRemoved(cell);
            }
        }

        /// <summary>
        /// A single static instance is shared by all grids and overwritten on every viewport check,
        /// so no KingdomArea is allocated per call.
        /// </summary>
        private static readonly KingdomArea TempArea = new KingdomArea();

        public bool InSubscribeArea(MapViewport viewport) {
            TempArea.X = viewport.X;
            TempArea.Y = viewport.Y;
            TempArea.Width = viewport.Width;
            TempArea.Height = viewport.Height;
            return  (this.Area != null &&  this.Area.Contains(TempArea));
         
        }

        public bool InSubscribeArea(KingdomLocation location) {
            return  (this.Area != null &&  this.Area.Contains(location));
        }


        public void UnsubscribeArea() {
            Area = null;
        }

        public KingdomArea SubscribeArea => Area;

        public void Update(KingdomArea area, List<CellData> list) {
            Area = area;

            // Every held cell is marked, not only those inside the area, and any cell the list
            // does not name is removed below. Example: held A and B with list B and C gives B
            // updated, C added and A removed.
            MarkToRemove(area);

            foreach (var pair in list) {
                _listToRemove.Remove(pair.Point);
                Update(pair.Point, pair.Data, false);
            }

            // Leftover cells are removed only after all adds and updates, with isNotification
            // false, and the area signal fires last.
            ClearMarked();

            OnAreaUpdated(new MapArea {
                X = area.X,
                Y = area.Y,
                Width = area.Width,
                Height = area.Height
            });
        }

        private void MarkToRemove(KingdomArea area) {
            foreach (var cell in _cells.Keys) {
                _listToRemove.Add(cell);
            }
        }

        private void ClearMarked() {
            foreach (var position in _listToRemove) {
                Remove(position);
            }

            _listToRemove.Clear();
        }

        private void OnCellUpdated(MapCell cell, bool isNotification) {
            _onUpdate.Fire(cell);
            _onChanged.Fire(cell.Point);
        }

        private void OnCellAdded(MapCell cell, bool isNotification) {
            _onAdd.Fire(cell, isNotification);
            _onChanged.Fire(cell.Point);
        }

        private void OnCellRemove(MapCell cell, bool isNotification) {
            _onRemove.Fire(cell, isNotification);
        }

        private void OnCellRemoved(Point cell) {
            _onRemoved.Fire(cell);
            _onChanged.Fire(cell);
        }

        private void OnAreaUpdated(MapArea area) {
            _onAreaUpdated.Fire(area);
        }
    }
}
