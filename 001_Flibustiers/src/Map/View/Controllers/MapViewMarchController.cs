/*
 * Mirrors the kingdom's marches as pooled view containers keyed by march id. It reports additions,
 * removals and updates through signals. Marches are added, removed and updated through
 * KingdomManager.Marches events, and the whole set is rebuilt when the context loads. A
 * join-attack march that ends at a castle is not removed right away. Its container and the
 * castle's cell view start a fight instead, and the fight is stopped when the march is later
 * removed through Remove.
 */
using System;
using System.Collections.Generic;
using Map.Objects;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
	public class MapViewMarchController : MapViewController
	{
		private static readonly PoolFactory<MapViewMarchContainer> PoolFactory =
			new PoolFactory<MapViewMarchContainer>(()=> new MapViewMarchContainer());

		private Signal<MapViewMarchContainer> _onAdded;
		private Signal<MapViewMarchContainer> _onRemove;
		private Signal<MapViewMarchContainer> _onUpdate;
		private readonly Dictionary<MarchId, MapViewMarchContainer> _map = new Dictionary<MarchId, MapViewMarchContainer>();

		protected override void Preinitialize()
		{
			_onAdded = new Signal<MapViewMarchContainer>(LifeTime);
			_onRemove = new Signal<MapViewMarchContainer>(LifeTime);
			_onUpdate = new Signal<MapViewMarchContainer>(LifeTime);
		}

		protected override void Initialize()
		{
			KingdomManager.Marches.SubscribeOnMarchAdded(LifeTime, MarchAddedHandler);
			KingdomManager.Marches.SubscribeOnMarchRemoved(LifeTime, MarchRemovedHandler);
			KingdomManager.Marches.SubscribeOnMarchUpdated(LifeTime, MarchUpdatedHandler);

			// A rebuild clears the old containers without firing _onRemove, then fires _onAdded
			// for each current march.
			SubscirbeOnContextLoaded(LifeTime, () =>
			{
				List<MarchVisualData> list = KingdomManager.Marches.GetMarches(ListPool<MarchVisualData>.Pop());
				UpdateMarches(list);
				ListPool.Push(list);
			});
		}

		/// <summary>
		/// Returns null when the id is not tracked.
		/// </summary>
		public MapViewMarchContainer Get(MarchId marchId)
		{
			MapViewMarchContainer result;
			_map.TryGetValue(marchId, out result);
			return result;
		}

		/// <summary>
		/// Exposes the live dictionary values, which change as march events arrive.
		/// </summary>
		public IEnumerable<MapViewMarchContainer> Marches
		{
			get { return _map.Values; }
		}

		public void SubscribeOnAdded(Lifetime lifetime, Action<MapViewMarchContainer> listener)
		{
			_onAdded.Subscribe(lifetime, listener);
		}

		public void SubscribeOnRemove(Lifetime lifetime, Action<MapViewMarchContainer> listener)
		{
			_onRemove.Subscribe(lifetime, listener);
		}

		public void SubscribeOnUpdate(Lifetime lifetime, Action<MapViewMarchContainer> listener)
		{
			_onUpdate.Subscribe(lifetime, listener);
		}

		protected override void OnDispose()
		{
			ClearMarches();
			KingdomManager.Marches.RemoveAll();
		}

		/// <summary>
		/// Returns every container to the pool without firing _onRemove or stopping any fight.
		/// </summary>
		private void ClearMarches()
		{
			foreach (MapViewMarchContainer march in _map.Values)
			{
				DestroyView(march);
			}
			_map.Clear();
		}

		private void UpdateMarches(List<MarchVisualData> marches)
		{
			ClearMarches();

			foreach (MarchVisualData data in marches)
			{
				Add(data);
			}
		}

		private void MarchUpdatedHandler(MarchVisualData march)
		{
			Update(march);
		}

		private void MarchRemovedHandler(MarchId marchId)
		{
			MapViewMarchContainer container;
			if (_map.TryGetValue(marchId, out container))
			{
				// For a join attack on a castle the container stays in _map in its fighting state.
				// The early return skips Remove, so no _onRemove fires here.
				if (container.MarchKind == MarchKind.JoinAttackMarch)
				{
					MapCell cell = KingdomManager.Grid.Get((Point)container.March.To);
					if (cell != null && cell.ObjectType == KingdomCellObjectType.Castle)
					{
						container.StartFight(container.March.From, container.March.To);
						MapViewCell view = Get<MapViewCellController>().Get(cell.Point);
						if (view != null)
						{
							// The cell view gets the positions in the opposite order from the
							// container: target first, then origin.
							view.StartFight((Point)container.March.To, (Point)container.March.From);
						}
						return;
					}
				}
				Remove(marchId);
			}
		}

		private void MarchAddedHandler(MarchVisualData march)
		{
			Add(march);
		}

		/// <summary>
		/// Updates of unknown ids are ignored. The existing container is disposed and refilled in
		/// place, so subscribers that hold it keep the same instance.
		/// </summary>
		private void Update(MarchVisualData march)
		{
			MapViewMarchContainer container;
			if (_map.TryGetValue(march.MarchId, out container))
			{
				container.Dispose();
				container.SetContent(ViewContext, march);

				_onUpdate.Fire(container);
			}
		}

		private void Add(MarchVisualData data)
		{
			// Removing first means an id that is added again replaces its old container, firing
			// _onRemove and then _onAdded. It also keeps Dictionary.Add from throwing on a
			// duplicate key.
			Remove(data.MarchId);

			MapViewMarchContainer container = Instantiate(data);

			_map.Add(data.MarchId, container);

			_onAdded.Fire(container);
		}

		private void Remove(MarchId id)
		{
			MapViewMarchContainer container;

			if (_map.TryGetValue(id, out container))
			{
				if (container.MarchKind == MarchKind.JoinAttackMarch)
				{
					MapCell from = KingdomManager.Grid.Get((Point)container.March.From);
					MapCell to = KingdomManager.Grid.Get((Point)container.March.To);
					// Stops the fight on whichever end is a castle. The origin is checked first,
					// and the target is checked only when the origin is not a castle.
					if (from != null && from.ObjectType == KingdomCellObjectType.Castle)
					{
						MapViewCell view = Get<MapViewCellController>().Get(from.Point);
						if (view != null)
						{
							view.StopFight();
						}
					}
					else if(to != null && to.ObjectType == KingdomCellObjectType.Castle)
					{
						MapViewCell view = Get<MapViewCellController>().Get(to.Point);
						if (view != null)
						{
							view.StopFight();
						}
					}
				}
				
				
				// Fired before DestroyView, so listeners still see the container with its content.
				_onRemove.Fire(container);
				DestroyView(container);
				_map.Remove(id);
			}
		}

		private void DestroyView(MapViewMarchContainer view)
		{
			view.Dispose();
			PoolFactory.Push(view);
		}

		private MapViewMarchContainer Instantiate(MarchVisualData data)
		{
			MapViewMarchContainer container = PoolFactory.Pop();
			// SetContent returns the container, which becomes the result.
			return container.SetContent(ViewContext, data);
		}
	}
}
