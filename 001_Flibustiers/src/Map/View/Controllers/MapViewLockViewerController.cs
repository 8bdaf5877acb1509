/*
 * Shows pooled lock-cell views for locked cells near the camera while the ShowLockCells debug flag
 * is on. The data comes from MapGridLockCellsController. Its loaded, add and remove signals,
 * together with camera moves, are all subscribed on a nested lifetime. Terminating that lifetime
 * disposes every view and resets _lifetime, so the overlay can be enabled again.
 */
using System;
using System.Collections.Generic;
using Map.Providers;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
	public class MapViewLockViewerController : MapViewController
	{
		private static readonly PoolFactory<MapViewLockedCell> Factory =
			new PoolFactory<MapViewLockedCell>(() => new MapViewLockedCell("Prefabs/LockCell"));
			
		private Dictionary<Point, MapViewLockedCell> _views;
		private MapSize _mapSize;
		private MapGridLockCellsController _lockCellsController;
		private LifetimeDefinition _lifetime;
		private GameDebugProvider _debugProvider;

		protected override void Initialize()
		{
			_mapSize = Context.GameProvider.MapSize;
			_debugProvider = GameContextProvider.DebugProvider;
            
			_debugProvider.SubscribeOnShowLockCells(LifeTime, value =>
			{
				if (value && _lifetime == null)
				{
					InitializeComponent();
				}
				else if (!value && _lifetime != null)
				{
					_lifetime.Terminate();
				}
			});
            
			if (_debugProvider.ShowLockCells)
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
				foreach (MapViewLockedCell view in _views.Values)
				{
					DisposeLockCell(view);
				}
				_views.Clear();
				_lifetime = null;
			});
		}

		private void ValidateLockCell()
		{
			// Does nothing until the lock-cells controller reports that it has loaded.
			if(!_lockCellsController.Loaded)
			{
				return;
			}
			
			List<Point> area = ListPool<Point>.Pop();

            List<MapViewLockedCell> outOfScreenCells = ListPool<MapViewLockedCell>.Pop();
            MapViewport mapViewport = MapViewport;
            // Off-screen views are collected first and dropped from _views after the loop, because
            // the dictionary cannot change while it is being enumerated.
            foreach (var view in _views.Values)
            {
                if (!InVisibleArea(view.Position))
                {
                    view.ReleaseView();
                    outOfScreenCells.Add(view);
                }
            }

            // The controller fills the list for the widened viewport. LockCellAdded then checks
            // again that each cell is locked and visible.
            _lockCellsController.GetArea(mapViewport, area);
            
            foreach (Point cell in area)
            {
	            if (!_views.ContainsKey(cell))
	            {
		            LockCellAdded(cell);
	            }
            }


            if (outOfScreenCells.Count != 0)
            {
                foreach(var view in outOfScreenCells)
                {
                    _views.Remove(view.Position);
                    DisposeLockCell(view);
                }
            }
            ListPool.Push(outOfScreenCells);
            ListPool.Push(area);
		}
		private void CameraMoveHandler(Vector3 position)
		{
			ValidateLockCell();
		}

		/// <summary>
		/// Handles the controller's remove signal. A position with no view is ignored.
		/// </summary>
		private void LockCellRemoved(Point position)
		{
			MapViewLockedCell view;
		    if (_views.TryGetValue(position, out view))
		    {
		        DisposeLockCell(view);
		        _views.Remove(position);
		    }
		}

		/// <summary>
		/// Handles the controller's add signal. A cell that is off screen gets no view now and is
		/// picked up by ValidateLockCell after a later camera move.
		/// </summary>
		private void LockCellAdded(Point position)
		{
			if (_lockCellsController.IsLocked(position) && InVisibleArea(position))
			{
				_views.Add(position, InstantiateLockCell(position));
			}
		}
		
		public MapViewport MapViewport
		{
			get { return Converter.WorldToMap(View.WorldViewport).Expand(1, _mapSize); }
		}

		private bool InVisibleArea(Point cell)
		{
			MapViewport viewport = MapViewport;
                    
			return viewport.Contains(cell);
		}

		private void DisposeLockCell(MapViewLockedCell view)
		{
			view.Dispose();
			Factory.Push(view);
		}

		private MapViewLockedCell InstantiateLockCell(Point point)
		{            
			MapViewLockedCell cell = Factory.Pop();
			cell.SetContent(ViewContext, point);
			return cell;
		}
	}
}
