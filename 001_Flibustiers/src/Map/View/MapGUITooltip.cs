/*
 * Shows a pooled tooltip for a map cell on the GUI canvas, positioned from two world points above
 * and below the cell. SetContent captures the owner type and alliance hall info, loads the tooltip
 * prefab for the cell's object type and repositions the view on every view move. UpdateContent
 * rebuilds the tooltip from the stored context and data. Dispose and ReleaseView use the same
 * release and pooling steps as the monster health bar tooltip.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Map.Objects;
using Map.Providers;
using Map.View.GUI;
using UnityEngine;
using Utils;
using static Utils.ResourceManager;

namespace Map.View
{
	public class MapGUITooltip : IDisposable
	{
		private LifetimeDefinition _lifetime;
		private MapGUICellTooltip _view;
		private bool _released;
		private ResourceResult _prefab;
		private MapTransformProvider _transformProvider;
		private Objects.MapCell _data;
		private MapViewContext _context;

		public void UpdateContent()
		{
			Dispose();
			// Depends on an earlier SetContent for the stored context and data; rebuilding also
			// reads the owner type and alliance info again, since SetContent captures them only
			// once.
			SetContent(_context, _data);
		}

		public void SetContent(MapViewContext context, MapCell data)
		{
			_data = data;
			_context = context;
			_lifetime = BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetimes.Define(context.LifeTime);
			_released = false;
			_transformProvider = context.TransformProvider;

			var worldPosition = context.Converter.MapToWorld(data.Point).ToVector3();
			// The top anchor sits 0.9 above the cell; the bottom anchor is moved a third of the
			// cell size toward negative Z.
			var topPosition = worldPosition + new Vector3(0, 0.9f, 0);
			var bottomPosition = worldPosition + new Vector3(0, 0, -context.Converter.CellSize / 3);

			var cellOwnerType = context.Context.UserData.GetOwnerType(data);
			// Alliance info is looked up only for an alliance hall that has an id; every other
			// cell passes null.
			var allianceInfo = data.ObjectType == KingdomCellObjectType.AllianceHall && data.Data.AllianceHallId != null
				? context.ViewKingdomManager.AllianceHall.Get(data.Data.AllianceHallId)
				: null;

			var prefabPath = context.PrefabPathProvider.GetTooltipPrefabPath(data.ObjectType);
			// With no prefab path nothing is loaded and no move subscription is made, so no
			// tooltip appears until it is rebuilt.
			if (prefabPath != null)
			{
				_prefab = context.Resources.GetPrefab(prefabPath);
				_prefab.LoadAsync(_lifetime.Lifetime, loadResult =>
				{
					if (loadResult.IsCompleted && !loadResult.IsError)
					{
						_view = loadResult.Instantiate<MapGUICellTooltip>(context.View.Canvas.transform);
						_view.FromPool();
						_view.SetContent(data.Data, cellOwnerType, allianceInfo);
						_view.SetPosition(context.View.Canvas, context.View.Camera, topPosition, bottomPosition);
					}
				});

				context.View.SubscribeOnMove(_lifetime.Lifetime, position =>
				{
					if (_view != null)
					{
						_view.SetPosition(context.View.Canvas, context.View.Camera, topPosition, bottomPosition);
					}
				});
			}
		}

		public void Dispose()
		{
			_lifetime.Terminate();
			if (_view != null)
			{
				if (_released)
				{
					if (!_prefab.IsInstantiated(_view.gameObject))
					{
						_view.ToPool();
					}
				}
				else
				{
					_prefab.Release(_view.gameObject);
					_view.ToPool();
				}
				_view = null;
			}
			_transformProvider = null;
			_prefab = null;
		}

		public void ReleaseView()
		{
			_released = true;
			_lifetime.Terminate();
			if (_view != null)
			{
				_prefab.Release(_view);
			}
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		private void SetName(Point dataPoint)
		{
			_view.gameObject.name = "ToolTip " + dataPoint;
		}
	}
}
