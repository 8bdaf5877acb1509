/*
 * Keeps a set of highlighted map points and shows a pooled preview component for each of them that
 * lies in the current viewport. Callers change the set through Add, Remove, Update, RemoveAll and
 * Set, and each of these re-runs Validate. Validate also runs whenever the view moves. Validate
 * collects the set's points inside the viewport, creates components for new points and disposes
 * components that are no longer needed. When the controller's LifeTime ends, the set is cleared
 * and every component is disposed back into the pool, which is then purged.
 */
using System;
using System.Collections.Generic;
using Map.MapEditor.Components;
using Map.Objects;
using Map.View.Controllers;
using UnityEngine;
using Utils;

namespace Map.MapEditor.ViewControllers
{
    public class MapViewPreviewCellsController : Map.View.MapViewController
    {
        /// <summary>
        /// _map holds the points to preview and _cells holds the components currently shown. The
        /// factory reuses disposed components.
        /// </summary>
        private readonly HashSet<Point> _map = new HashSet<Point>();
        private readonly Dictionary<Point, MapViewPreviewCellComponent> _cells = new Dictionary<Point, MapViewPreviewCellComponent>();
        private readonly PoolFactory<MapViewPreviewCellComponent> _factory = new PoolFactory<MapViewPreviewCellComponent>(() => new MapViewPreviewCellComponent(), null, null);

        private MapViewLookController _look;

        public MapViewPreviewCellsController()
        {
        }
        
        /// <summary>
        /// The look controller is resolved during Preinitialize, so it is already available when
        /// Initialize subscribes Validate to view movement.
        /// </summary>
        protected override void Preinitialize()
        {
            _look = Get<MapViewLookController>();
        }
        
        protected override void Initialize()
        {
            View.SubscribeOnMove(LifeTime, vector3 => Validate());
            LifeTime.AddAction(() =>
            {
                _map.Clear();

                // The values are copied first, because DisposeCell removes entries from _cells
                // while the loop runs.
                var components = ListPool<MapViewPreviewCellComponent>.Pop(_cells.Values);
                foreach (var component in components)
                {
                    DisposeCell(component);
                }
                ListPool<MapViewPreviewCellComponent>.Push(components);

                _factory.Purge();
            });
        }

        private MapViewPreviewCellComponent InstantiateCell(Point position)
        {
            // SetContent places the pooled component at the given position in the view context.
            return _factory.Pop().SetContent(position, ViewContext);
        }

        private void DisposeCell(MapViewPreviewCellComponent cell)
        {
            var position = cell.Position;
            // Disposing a component also returns it to the pool and drops its entry from _cells.
            cell.Dispose();
            _factory.Push(cell);
            _cells.Remove(position);
        }

        private void Validate()
        {
            var cells = ListPool<Point>.Pop();
            var removeCells = ListPool<MapViewPreviewCellComponent>.Pop();

            var viewport = _look.MapViewport;
            foreach (var kvp in _cells)
            {
                removeCells.Add(kvp.Value);
            }

            GetArea(viewport, cells);
            foreach (var pointKvp in cells.Enumerator())
            {
                // A component is created for any point in the viewport that has none. An existing
                // component is kept only while its point passes InVisibleArea.
                if (!_cells.ContainsKey(pointKvp))
                {
                    var view = InstantiateCell(pointKvp);
                    _cells.Add(pointKvp, view);
                }
                else if (InVisibleArea(pointKvp))
                {
                    removeCells.Remove(_cells[pointKvp]);
                }
            }

            if (removeCells.Count > 0)
            {
                foreach (var gameObject in removeCells.Enumerator())
                {
                    DisposeCell(gameObject);
                }
            }

            ListPool.Push(cells);
            ListPool.Push(removeCells);
        }

        /// <summary>
        /// Scans every position in the area rectangle and returns those that are in the set. The
        /// cost grows with the area size, not with the set size. For example, a 3×2 area at (10, 5)
        /// checks x from 10 to 12 and y from 5 to 6.
        /// </summary>
        public IEnumerable<Point> GetArea(MapArea area, List<Point> result = null)
        {
            result ??= new List<Point>();

            for (var x = 0; x < area.Width; x++)
            {
                for (var y = 0; y < area.Height; y++)
                {
                    var cx = (x + area.X);
                    var cy = (y + area.Y);

                    var position = new Point(cx, cy);
                    if (_map.Contains(position))
                    {
                        result.Add(position);
                    }
                }
            }

            return result;
        }

        private bool InVisibleArea(Point cell)
        {
            return _look.InVisibleArea(cell);
        }

        public void Add(IEnumerable<Point> points)
        {
            foreach (var point in points)
            {
                _map.Add(point);
            }

            Validate();
        }

        public void Remove(IEnumerable<Point> points)
        {
            foreach (var point in points)
            {
                _map.Remove(point);
            }

            Validate();
        }

        /// <summary>
        /// Replaces the whole set with the given points and then redraws.
        /// </summary>
        public void Update(IEnumerable<Point> points)
        {
            _map.Clear();
            Add(points);
        }

        public void RemoveAll()
        {
            _map.Clear();
            Validate();
        }
        
        /// <summary>
        /// Adds the point when value is true and removes it otherwise.
        /// </summary>
        public void Set(Point position, bool value)
        {
            if (value)
            {
                _map.Add(position);
            }
            else
            {
                _map.Remove(position);
            }
            Validate();
        }
    }
}
