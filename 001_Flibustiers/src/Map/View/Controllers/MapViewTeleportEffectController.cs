/*
 * Plays a teleport animation and effect when a user city or union statue is added to or removed
 * from the kingdom grid, but only for notification events. An added cell uses its existing view
 * from the cell controller. A removed cell gets a temporary pooled view, built from the removed
 * data and disposed when the effect ends. Each effect has its own lifetime, ended after two
 * seconds by a coroutine. One cleanup, run at most once, is tied to both that lifetime and the
 * cell lifetime.
 */
using System.Collections;
using Map.Objects;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using static Utils.ResourceManager;
using Utils;

namespace Map.View.Controllers
{
	public class MapViewTeleportEffectController : MapViewController
	{
		/// <summary>
		/// Same pool as the cell controller's, so temporary views of removed cells come from it.
		/// </summary>
		private static readonly PoolFactory<MapViewCell> CellFactory = MapViewCellController.CellFactory;

		private const string TeleportOutAnimationName = "Teleport_out";
		private const string TeleportInAnimationName = "Teleport_in";
		private const string TeleportVfxName = "TeleportVFX";
		private const string TeleportVfxPath = "Prefabs/TeleportVFX";
		private const string ControllerPath = "Controllers/Teleport";
		private RuntimeAnimatorController _animatorController;
		private MapViewWaterController _waterController;

		private ResourceResult _prefab;

		/// <summary>
		/// Loaded from Resources on first use and cached until OnDispose clears it.
		/// </summary>
		private RuntimeAnimatorController AnimatorController => _animatorController
			?? (_animatorController = Resources.Load<RuntimeAnimatorController>(ControllerPath));

		protected override void Preinitialize()
		{
			// Resolved before Initialize subscribes to grid events, which use it.
			_waterController = Get<MapViewWaterController>();
		}

		protected override void Initialize()
		{
			KingdomManager.Grid.SubscribeOnCellRemove(LifeTime, CellRemoveHandler);
			KingdomManager.Grid.SubscribeOnCellAdded(LifeTime, CellAddHandler);

			// Preloads the effect prefab; OnViewReady loads it on demand if this hasn't finished.
			ViewContext.Resources.GetPrefab(TeleportVfxPath).LoadAsync(LifeTime, (result) => { _prefab = result; });
		}

		protected override void OnDispose()
		{
			_prefab = null;
			_animatorController = null;

			base.OnDispose();
		}

		private void CellAddHandler(MapCell mapCell, bool isNotification)
		{
			if (mapCell.ObjectType == KingdomCellObjectType.UserCity || mapCell.ObjectType == KingdomCellObjectType.StatueUnion)
			{
				// Non-notification adds get no animation.
				if (!isNotification)
				{
					return;
				}

				var lifetime = Lifetimes.Define(LifeTime);
				// May give null; OnViewReady then returns without playing.
				var cell = Get<MapViewCellController>().Get(mapCell.Point);
				OnViewReady(cell, lifetime, TeleportInAnimationName, false);
			}
		}

		private void CellRemoveHandler(MapCell mapCell, bool isNotification)
		{
			if (mapCell.ObjectType == KingdomCellObjectType.UserCity || mapCell.ObjectType == KingdomCellObjectType.StatueUnion)
			{
				if (!isNotification)
				{
					return;
				}

				var lifetime = Lifetimes.Define(LifeTime);
				// The removed cell has no view left, so a pooled one is built from its data, with
				// its water state.
				var cell = CellFactory.Pop().SetContent(ViewContext, mapCell, _waterController.IsWater(mapCell.Point));
				OnViewReady(cell, lifetime, TeleportOutAnimationName, true);
				// The temporary view is disposed when the effect lifetime ends, two seconds after
				// the coroutine starts.
				lifetime.Lifetime.AddAction(() => { cell.Dispose(); });
			}
		}

		private void OnViewReady(MapViewCell cell, LifetimeDefinition definition, string animationName, bool disposeShield)
		{
			if (cell == null)
			{
				return;
			}

			// All work waits until the cell's view transform t exists.
			cell.SubscribeOnViewReady(cell.Lifetime, t =>
			{
				var action = new System.Action<ResourceResult>(result =>
				{
					// Teleport out hides the shield, and teleport in shows it.
					if (cell.ShieldCell != null)
					{
						if (disposeShield)
						{
							cell.ShieldCell.Disappear();
						}
						else
						{
							cell.ShieldCell.Appear();
						}
					}
					
					var vfx = ViewContext.TransformProvider.FromPool(result.Instantiate<Transform>());
					vfx.gameObject.name = TeleportVfxName;
					vfx.SetParent(t, false);
					
					// A new Animator is added on each play and destroyed again in cleanup.
					var animator = t.gameObject.AddComponent<Animator>();
					animator.runtimeAnimatorController = AnimatorController;
					animator.Play(animationName);

					var coroutine = GameContextProvider.CoroutineProvider.StartCoroutine(WaitAndRemove(definition));

					// Cleanup is tied to the cell lifetime and the effect lifetime, whichever ends
					// first, so a cell disposed early also stops the coroutine and removes the animator.
					var released = false;
					System.Action cleanup = () =>
					{
						if (released)
						{
							return;
						}
						// Both lifetimes call this cleanup, and the flag makes only the first call
						// do the work.
						released = true;
						result.Release(vfx);
						ViewContext.TransformProvider.AddToPool(vfx.gameObject);

						Object.DestroyImmediate(animator);
						GameContextProvider.CoroutineProvider.StopCoroutine(coroutine);
					};
					cell.Lifetime.AddAction(cleanup);
					definition.Lifetime.AddAction(cleanup);
				});

				// Uses the preloaded prefab if present; otherwise loads it tied to the cell
				// lifetime.
				if (_prefab != null)
				{
					action.Invoke(_prefab);
				}
				else
				{
					ViewContext.Resources.GetPrefab(TeleportVfxPath).LoadAsync(cell.Lifetime, action);
				}
			});
		}

		IEnumerator WaitAndRemove(LifetimeDefinition definition)
		{
			yield return new WaitForSeconds(2f);

			// Ending the lifetime runs the cleanup and, for removed cells, the view dispose
			// action.
			definition.Terminate();
		}
	}
}
