/*
 * Debug overlay that marks locked deposit cells near the camera with pooled views. The
 * ShowLockCells debug flag switches it on and off through a nested lifetime. Terminating that
 * lifetime disposes every view and resets _lifetime, so the overlay can be switched on again. The
 * locked points are read from a streaming asset into a static bool grid that all instances share.
 * Each camera move reconciles the shown views against the locked cells inside the viewport widened
 * by one cell.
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
	public class MapViewLockDepositCellsViewerController : MapViewController
	{
		/// <summary>
		/// The pool is static, so views released by one instance can be reused by another.
		/// </summary>
		private static readonly PoolFactory<MapViewLockedCell> Factory =
			new PoolFactory<MapViewLockedCell>(() => new MapViewLockedCell("Prefabs/LockCellDeposit"));
			
		/// <summary>
		/// Static and filled from the file at most once. The null checks on _map and _fileLoader
		/// keep a load that is still in flight from being started again.
		/// </summary>
		private static bool[,] _map;
		private static StreamingAssetFileLoader _fileLoader;
        
		private Dictionary<Point, MapViewLockedCell> _views;
		private MapSize _mapSize;
		private LifetimeDefinition _lifetime;
		private GameDebugProvider _debugProvider;

		protected override void Initialize()
		{
			_mapSize = Context.GameProvider.MapSize;
			_debugProvider = GameContextProvider.DebugProvider;
            
			_debugProvider.SubscribeOnShowLockCells(LifeTime, value =>
			{
				// The checks against _lifetime stop a repeated true from building a second overlay
				// and a repeated false from terminating a lifetime that is already gone.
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

			if (_map == null && _fileLoader == null)
			{
				_fileLoader = new StreamingAssetFileLoader("map_lock_deposit", GameContextProvider.Dispatcher, GameContextProvider.CoroutineProvider);
				_fileLoader.Result().Then( bytes => 
				{
					Point[] points = bytes.ToPoints();
					bool[,] map = new bool[GameContextProvider.MapSize.Width, GameContextProvider.MapSize.Height];
					foreach (var point in points)
					{
						map[point.x, point.y] = true;
					}
					_map = map;
					if (_lifetime != null)
					{
						ValidateLockCell();
					}
				});
			}

			View.SubscribeOnMove(_lifetime.Lifetime, CameraMoveHandler);
			ValidateLockCell();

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

		/// <summary>
		/// Does nothing until the file has loaded. Views that left the screen are released first,
		/// then missing views are created for locked cells in the viewport, and only then are the
		/// released views taken out of _views. They are removed after the loop because the
		/// dictionary cannot change while it is being enumerated.
		/// </summary>
		private void ValidateLockCell()
		{
			if(_map == null)
			{
				return;
			}
			
			List<Point> area = ListPool<Point>.Pop();

            List<MapViewLockedCell> outOfScreenCells = ListPool<MapViewLockedCell>.Pop();
            MapViewport mapViewport = MapViewport;
            foreach (var view in _views.Values)
            {
                if (!InVisibleArea(view.Position))
                {
                    view.ReleaseView();
                    outOfScreenCells.Add(view);
                }
            }

            GetArea(mapViewport, area);
            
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

		/// <summary>
		/// Builds the list by scanning every cell of the viewport and keeping only the locked ones.
		/// </summary>
		private List<Point> GetArea(MapViewport viewport, List<Point> result)
		{
			if(result == null) result = new List<Point>();
			for (int  x = 0; x < viewport.Width; x++)
			{
				for (int  y = 0; y < viewport.Height; y++)
				{
					int kx = x + viewport.X;
					int ky = y + viewport.Y;
					Point pos = new Point(kx, ky);
					if(IsLocked(pos))
						result.Add(pos);
				}
			}
			return result;
		}

		private void CameraMoveHandler(Vector3 position)
		{
			ValidateLockCell();
		}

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
		/// Dictionary.Add throws on a duplicate key, which is why ValidateLockCell checks _views
		/// before calling this.
		/// </summary>
		private void LockCellAdded(Point position)
		{
			if (IsLocked(position) && InVisibleArea(position))
			{
				_views.Add(position, InstantiateLockCell(position));
			}
		}

		/// <summary>
		/// Indexes the grid without a bounds check, so the position must lie within the map size
		/// used to build _map.
		/// </summary>
		private bool IsLocked(Point position)
		{
			if (_map == null)
			{
				return false;
			}
			return _map[position.x, position.y];
		}

		/// <summary>
		/// Converts the camera's world viewport to map cells and widens it by one cell, using
		/// _mapSize in the call.
		/// </summary>
		public MapViewport MapViewport
		{
			get { return Converter.WorldToMap(View.WorldViewport).Expand(1, _mapSize); }
		}

		private bool InVisibleArea(Point cell)
		{
			MapViewport viewport = MapViewport;
                    
			return viewport.Contains(cell);
		}

		/// <summary>
		/// Disposes the view before it goes back into the shared pool.
		/// </summary>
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
