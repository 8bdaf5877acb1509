/*
 * Keeps the decor layout of the map as a grid of cells and notifies listeners when decor is
 * loaded, added or removed. The grid arrives asynchronously from the decor provider, and an empty
 * grid sized to the map is used when the provider returns null. A decor item can cover several
 * cells. Its root cell holds the prefab, rotation and offsets, and every other covered cell holds
 * a child cell whose Parent points back to that root. Add clears any decor in the new footprint
 * before placing. Remove always resolves a hit to the root and clears the whole footprint.
 */
using System;
using System.Collections.Generic;
using Map.Converters;
using Map.Objects;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;

namespace Map.View.Controllers
{
	public class MapViewGridDecorController : MapViewController
	{
		#region Subscribe
		private Signal<DecorCell> _onAdded;    
		private Signal<Point> _onRemoved;
		private Signal _onLoaded;
		#endregion        

		private DecorCell[,] _map;

		protected override void Initialize()
		{
            // The signals are tied to the controller's LifeTime, so their subscriptions end when
            // the controller does.
            _onAdded = new Signal<DecorCell>(LifeTime);
            _onRemoved = new Signal<Point>(LifeTime);
            _onLoaded = new Signal(LifeTime);

			Context.GameProvider.DecorProvider.GetGrid().Then( data => 
			{
				// A null grid still produces a usable empty grid sized by the map size, so Loaded
				// becomes true either way.
				if(data == null)
				{
					MapSize mapSize = Context.GameProvider.MapSize;
					_map = new DecorCell[mapSize.Width, mapSize.Height];
				}
				else
				{
					_map = data;
				}
				// Fires only after _map is assigned, so loaded listeners can read cells
				// immediately.
				_onLoaded.Fire();
			});
		}

		protected override void OnDispose()
		{
			_map = null;
		}

		/// <summary>
		/// False until the GetGrid callback has run, and false again after OnDispose.
		/// </summary>
		public bool Loaded
		{
			get { return _map != null; }
		}
		/// <summary>
		/// Reads _map directly, so it can only be used once Loaded is true.
		/// </summary>
		public MapSize Size
		{
			get
			{
				return new MapSize(_map.GetLength(0), _map.GetLength(1));
			}
		}

		public void SubscribeOnAdded(Lifetime lifetime, Action<DecorCell> listener)
		{
			_onAdded.Subscribe(lifetime, listener);
		}

		public void SubscribeOnRemoved(Lifetime lifetime, Action<Point> listener)
		{
			_onRemoved.Subscribe(lifetime, listener);
		}

		public void SubscribeOnLoaded(Lifetime lifetime, Action listener)
		{
			_onLoaded.Subscribe(lifetime, listener);
		}

		public DecorCell Get(Point position)
		{
			return Get(position.x, position.y);
		}

		/// <summary>
		/// The controller does no filtering itself: the delegate receives the controller and the
		/// list and decides what to add. A list is allocated only when the caller passes none.
		/// </summary>
		public List<DecorCell> Get(Action<MapViewGridDecorController, List<DecorCell>> predicate, List<DecorCell> result = null)
		{
			if (result == null) result = new List<DecorCell>();

			predicate(this, result);
			return result;
		}
        
		/// <summary>
		/// Returns null both for an empty cell and for coordinates outside the grid or before
		/// loading, whereas the indexer below reads _map without any checks.
		/// </summary>
		public DecorCell Get(int x, int y)
		{
			if(_map != null && x >= 0 && x < _map.GetLength(0) && y >= 0 && y < _map.GetLength(1))
			{
				return _map[x, y];
			}
			else
			{
				return null;
			}
		}

		public DecorCell this[int x, int y]
		{
			get { return _map[x, y]; }
		}

		/// <summary>
		/// Child cells are non-null entries too, so the result contains the roots and every covered
		/// cell of multi-cell decor.
		/// </summary>
		public DecorCell[] ToArray()
		{
			var list = new List<DecorCell>();
			foreach (DecorCell cell in _map)
			{
				if (cell != null)
				{
					list.Add(cell);
				}
			}
			return list.ToArray();
		}
		
		/// <summary>
		/// There is no bounds check, so the area must lie inside the grid. As in ToArray, child
		/// cells are returned alongside the roots.
		/// </summary>
		public IEnumerable<DecorCell> GetArea(MapArea area, List<DecorCell> result = null)
		{
			if(result == null) result = new List<DecorCell>();
			for (int  x = 0; x < area.Width; x++)
			{
				for (int  y = 0; y < area.Height; y++)
				{
					int kx = x + area.X;
					int ky = y + area.Y;
					DecorCell cell = _map[kx, ky];
					if(cell != null)
						result.Add(cell);
				}
			}
			return result;
		}

		public void Remove(Point position)
		{
			if (Size.Contains(position))
			{
				DecorCell mapCell = _map[position.x, position.y];
				if (mapCell != null)
				{
					// A hit on a covered cell is redirected to its root, so the whole item is
					// removed. For example, decor rooted at (5,5) that also covers (6,5) is
					// removed by Remove((6,5)): both cells are cleared and (5,5) is fired.
					if (mapCell.HasParent)
					{
						mapCell = mapCell.Parent;
					}
					if (mapCell.Offset != null)
					{
						List<Point> list = ListPool<Point>.Pop();
						var positions = MapConverter.GetPositions(mapCell.Position, mapCell.Offset, list, true);
						foreach (Point point in positions)
						{
							_map[point.x, point.y] = null;
						}
						ListPool.Push(list);
					}
					_map[mapCell.X, mapCell.Y] = null;
					// Listeners receive the root position, not the position that was passed in.
					_onRemoved.Fire(mapCell.Position);
				}
			}
		}

		public void Add(Point position, string prefabPath, float rotation, Point[] offsets)
		{
			if (Size.Contains(position))
			{
				if (offsets != null)
				{
					// Every covered position must be inside the map. If any one is outside, the
					// whole Add is abandoned with nothing changed.
					foreach (Point offsetPoint in MapConverter.GetPositions(position, offsets, null, true))
					{
						if (!Size.Contains(offsetPoint))
						{
							return;
						}
					}
                    
					List<Point> positions = MapConverter.GetPositions(position, offsets, ListPool<Point>.Pop(), true);
					List<Point> rootsToRemove = ListPool<Point>.Pop();
					foreach(Point p in positions)
					{
						DecorCell preMapCell = _map[p.x, p.y];
						// Several covered cells can belong to the same item, so roots are
						// collected without duplicates and each item is removed once.
						if(preMapCell != null && !rootsToRemove.Contains(preMapCell.RootPosition))
						{
							rootsToRemove.Add(preMapCell.RootPosition);
						}
					}
					foreach(Point t in rootsToRemove)
					{
						Remove(t);
					}
					ListPool.Push(rootsToRemove);
					ListPool.Push(positions);
				}


				DecorCell mapCell = _map[position.x, position.y];

				if (mapCell != null)
				{
					// && binds tighter than ||, so this reads (root with a different prefab) or
					// (child whose root has a different prefab). In that case the occupant is
					// cleared and nothing is placed. When the prefab is the same, the cell is
					// overwritten by the new root below.
					if (mapCell.Prefab != prefabPath && !mapCell.HasParent || mapCell.HasParent && mapCell.Parent.Prefab != prefabPath)
					{
						Remove(position);
						return;
					}
				}
				
				mapCell = new DecorCell {X = position.x, Y = position.y, Prefab = prefabPath, Rotation = rotation, Offset = offsets};

				if(offsets != null)
				{
					List<Point> positions = MapConverter.GetPositions(position, offsets, ListPool<Point>.Pop(), true);
					
					foreach(Point p in positions)
					{
						// The root position is skipped here because it receives the root cell
						// itself on the next step.
						if(p != position)
						{
							_map[p.x, p.y] = new DecorCell { X = p.x, Y = p.y, Parent = mapCell};
						}
					}
				
					ListPool.Push(positions);
				}

				_map[position.x, position.y] = mapCell;
				
				// Only the root is announced; the child cells are not.
				_onAdded.Fire(mapCell);
			}
		}

		public void RemoveAll()
		{
			for (int x = 0; x < _map.GetLength(0); x++)
			{
				for (int y = 0; y < _map.GetLength(1); y++)
				{
					DecorCell cell = _map[x, y];
					if (cell != null)
					{
						// Once a root is removed its children are already null, so each item fires
						// _onRemoved once during this sweep.
						Remove(new Point(x, y));
					}
				}
			}
			Clear();
		}

		/// <summary>
		/// Empties the grid without firing any signal, unlike RemoveAll.
		/// </summary>
		public void Clear()
		{
			Array.Clear(_map, 0, _map.Length);
		}
	}
}
