/*
 * Shows pooled bookmark views for the bookmarks held by the bookmark manager. Added, removed and
 * updated events from the manager create, drop or rebuild single views. Camera moves and context
 * load resync the views: those outside the visible area are dropped, and any bookmark the manager
 * returns for the viewport that has no view gets one. Each view records whether its cell is water.
 * When the water controller becomes ready, every existing view is rebuilt so it picks up that
 * state.
 */
using System.Collections.Generic;
using Map.Managers;
using Map.Objects;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewBookmarkController : MapViewController
    {
        private static readonly PoolFactory<MapViewBookmark> Pool = new PoolFactory<MapViewBookmark>(()=> new MapViewBookmark());
        /// <summary>
        /// Holds one view per bookmark cell. Add uses Dictionary.Add, so adding the same cell twice
        /// throws, which is why Update removes the view first.
        /// </summary>
        private Dictionary<Point, MapViewBookmark> _map;
        private MapBookmarkManager _bookmark;
        private LifetimeDefinition _lifetime;
        private MapViewLookController _look;
        private MapViewWaterController _waterController;

        public MapViewBookmarkController()
        {
        }

        protected override void Initialize()
        {
            // Every subscription below is tied to this child lifetime defined from the
            // controller's lifetime.
            _lifetime = Lifetimes.Define(LifeTime);
            
            _map = new Dictionary<Point, MapViewBookmark>();
            _look = Get<MapViewLookController>();
            _bookmark = Context.Bookmark;
            _waterController = ViewContext.Get<MapViewWaterController>();
            
            _bookmark.SubscribeOnAdded(_lifetime.Lifetime, AddedHandler);
            _bookmark.SubscribeOnRemoved(_lifetime.Lifetime, RemovedHandler);
            _bookmark.SubscribeOnUpdate(_lifetime.Lifetime, UpdateHandler);
            View.SubscribeOnMove(_lifetime.Lifetime, CameraMoveHadler);
            // Views made before the water grid loaded are rebuilt with their water state.
            _waterController.ExecuteOnReady(_lifetime.Lifetime, () =>
            {
                // The keys are copied into a pooled list first, because Update removes and re-adds
                // entries in _map while the loop runs.
                var cells = ListPool.Pop(_map.Keys);
                foreach (var cell in cells)
                {
                    Update(_bookmark.Get(cell));
                }
                ListPool.Push(cells);
            });
            
            SubscirbeOnContextLoaded(_lifetime.Lifetime, () =>
            {
                CameraMoveHadler(Vector3.zero);
            });
        }

        private void CameraMoveHadler(Vector3 cameraPosition)
        {
            var pool = ListPool<Bookmark>.Pop();
            var removed = ListPool<MapViewBookmark>.Pop();
            var viewport = _look.MapViewport;
            // Views outside the visible area are released and collected here, and they are removed
            // from _map only after the enumeration ends.
            foreach (var points in _map.Values)
            {
                if (InVisibleArea(points.Position) == false)
                {
                    points.ReleaseView();
                    removed.Add(points);
                }
            }

            // Any bookmark that the manager returns for the viewport and that has no view gets
            // one.
            _bookmark.GetArea(viewport, pool);
            foreach (var bookmark in pool.Enumerator())
            {
                var point = bookmark.Cell;
                if(_map.ContainsKey(point) == false)
                    Add(bookmark);
            }

            // Remove disposes each collected view and returns it to the pool.
            if (removed.Count != 0)
            {
                foreach (var bookmark in removed.Enumerator())
                {
                    Remove(bookmark.Position);
                }
            }
            
            ListPool.Push(removed);
            ListPool.Push(pool);
        }

        protected override void OnDispose()
        {
            foreach (var cell in _map.Values)
            {
                cell.Dispose();
                Pool.Push(cell);
            }
            _map.Clear();
        }
        
        private bool InVisibleArea(Point cell)
        {
            return _look.InVisibleArea(cell);
        }
        
        private void UpdateHandler(Bookmark bookmark)
        {
            Update(bookmark);
        }
        
        private void RemovedHandler(Point cell)
        {
            Remove(cell);
        }
        
        private void AddedHandler(Bookmark bookmark)
        {
            Add(bookmark);
        }
        
        private void Add(Bookmark bookmark)
        {
            // This path does no visibility check, so a bookmark added outside the visible area
            // gets a view until the next camera move drops it.
            _map.Add(bookmark.Cell, Instantiate(bookmark));
        }
        
        private void Remove(Point cell)
        {
            // An unknown cell is ignored, so Update on a bookmark that has no view simply adds
            // one.
            if (_map.TryGetValue(cell, out var point))
            {
                _map.Remove(cell);
                point.Dispose();
                Pool.Push(point);
            }
        }

        /// <summary>
        /// Removing and re-adding gives a freshly configured view and reads the water state again.
        /// </summary>
        private void Update(Bookmark bookmark)
        {
            RemovedHandler(bookmark.Cell);
            AddedHandler(bookmark);
        }
        
        private MapViewBookmark Instantiate(Bookmark bookmark)
        {
            var point = Pool.Pop();
            // Water state is only read once the water controller is ready; otherwise the pooled
            // object is reset to not water.
            if (_waterController.IsReady)
            {
                point.IsWater = _waterController.IsWater(bookmark.Cell);
            }
            else
            {
                point.IsWater = false;
            }
            return point.SetContent(ViewContext, bookmark);
        }
    }
}
