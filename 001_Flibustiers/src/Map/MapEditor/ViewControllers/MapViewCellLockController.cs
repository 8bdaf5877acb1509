/*
 * Shows a marker for each locked cell inside the camera viewport grown by one cell, but only while
 * the brush provider's ShowLockCells is on. Turning it on creates a child lifetime that subscribes
 * to the lock controller's loaded, add and remove events and to camera moves. Turning it off
 * terminates that lifetime, which returns every marker to a shared pool and clears _lifetime so
 * that it can be turned on again. Markers are reconciled with the viewport on load and after each
 * camera move.
 */
using System.Collections.Generic;
using Map.View;
using Map.View.Controllers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Map.Utils;
using UnityEngine;
using Utils;

namespace Map.MapEditor.ViewControllers
{
    public class MapViewCellLockController : MapViewController
    {
        private Dictionary<Point, MapViewLockedCell> _views;
        private MapSize _mapSize;
        private MapGridLockCellsController _lockCellsController;
        private LifetimeDefinition _lifetime;
        private MapUnityBrushProvider _brushProvider;

        protected override void Initialize()
        {
            _mapSize = Context.GameProvider.MapSize;
            _brushProvider = GameContextProvider.Get<MapUnityBrushProvider>();
            _brushProvider.SubscribeOnShowLockCells(LifeTime, value =>
            {
                // The checks on _lifetime make a repeated value a no-op, since the provider fires
                // on every assignment.
                if (value && _lifetime == null)
                {
                    InitializeComponent();
                }
                else if (!value && _lifetime != null)
                {
                    _lifetime.Terminate();
                }
            });
            // Applies the setting in force at startup; later changes arrive through the handler
            // above.
            if (_brushProvider.ShowLockCells)
            {
                InitializeComponent();
            }
        }

        private void InitializeComponent()
        {
            _lifetime = Lifetimes.Define(LifeTime);

            _views = new Dictionary<Point, MapViewLockedCell>();
            _lockCellsController = Get<MapGridLockCellsController>();
            _lockCellsController.SubscribeOnLoaded(_lifetime.Lifetime, ValidateLockCell);
            _lockCellsController.SubscribeOnAdd(_lifetime.Lifetime, LockCellAdded);
            _lockCellsController.SubscribeOnRemove(_lifetime.Lifetime, LockCellRemoved);
            View.SubscribeOnMove(_lifetime.Lifetime, CameraMoveHandler);
            _lifetime.Lifetime.AddAction(() =>
            {
                foreach (var view in _views.Values)
                {
                    DisposeLockCell(view);
                }

                _views.Clear();
                _lifetime = null;
            });
        }
        private void ValidateLockCell()
        {
            if (!_lockCellsController.Loaded)
            {
                return;
            }

            // Both lists come from a pool and are pushed back at the end, so they must not be kept
            // beyond this call.
            var oldPoints = ListPool<Point>.Pop();
            var removed = ListPool<MapViewLockedCell>.Pop();
            var viewport = MapViewport;

            foreach (var keyValuePair in _views)
            {
                if (!InVisibleArea(keyValuePair.Value.Position))
                {
                    keyValuePair.Value.ReleaseView();
                    removed.Add(keyValuePair.Value);
                }
            }
            _lockCellsController.GetArea(viewport, oldPoints);
            foreach (var position in oldPoints.Enumerator())
            {
                if (!_views.ContainsKey(position))
                {
                    LockCellAdded(position);
                }
            }
            // Views are removed from _views only after the loop, because a Dictionary cannot be
            // modified while it is being enumerated.
            if (removed.Count != 0)
            {
                foreach (var view in removed.Enumerator())
                {
                    _views.Remove(view.Position);
                    DisposeLockCell(view);
                }
            }
            ListPool.Push(removed);
            ListPool.Push(oldPoints);
        }

        private void CameraMoveHandler(Vector3 position)
        {
            ValidateLockCell();
        }

        private void LockCellRemoved(Point position)
        {
            if (_views.TryGetValue(position, out var value))
            {
                DisposeLockCell(value);
                _views.Remove(position);
            }
        }

        private void LockCellAdded(Point position)
        {
            // Re-checks the lock state and visibility, so cells outside the viewport get no
            // marker. A position already in _views would make Dictionary.Add throw, which is why
            // ValidateLockCell checks ContainsKey first.
            if (_lockCellsController.IsLocked(position) && InVisibleArea(position))
            {
                _views.Add(position, InstantiateLockCell(position));
            }
        }

        /// <summary>
        /// Recomputed from the camera's world viewport on every access, so each InVisibleArea call
        /// converts it again.
        /// </summary>
        public MapViewport MapViewport => Converter.WorldToMap(View.WorldViewport).Expand(1, _mapSize);

        private bool InVisibleArea(Point cell)
        {
            return MapViewport.Contains(cell);
        }

        protected override void OnDispose()
        {
            // _lifetime is null when the markers were never shown or have already been hidden.
            _lifetime?.Terminate();
        }

        /// <summary>
        /// One pool is shared by all instances, and new markers are created with the
        /// Prefabs/LockCell path.
        /// </summary>
        private static readonly PoolFactory<MapViewLockedCell> Factory = new PoolFactory<MapViewLockedCell>(
            () => new MapViewLockedCell("Prefabs/LockCell"));

        private void DisposeLockCell(MapViewLockedCell view)
        {
            view.Dispose();
            Factory.Push(view);
        }

        private MapViewLockedCell InstantiateLockCell(Point point)
        {
            var lc = Factory.Pop();
            return lc.SetContent(ViewContext, point);
        }
    }
}
