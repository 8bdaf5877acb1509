/*
 * Keeps one pooled tooltip for each cell point by following the cell controller's add, remove,
 * update and release events. Every tooltip is refreshed when the localization or the user's
 * alliance changes.
 */
using System.Collections.Generic;
using Map.Objects;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewTooltipController : MapViewController
    {
        private static readonly PoolFactory<MapGUITooltip> Factory = new PoolFactory<MapGUITooltip>(()=>new MapGUITooltip());
        
        private readonly Dictionary<Point, MapGUITooltip> _map = new Dictionary<Point, MapGUITooltip>();
        
        /// <summary>
        /// Child lifetime holding the cell and alliance subscriptions; terminated in OnDispose.
        /// </summary>
        private LifetimeDefinition _lifetime;

        protected override void Initialize()
        {
            _lifetime = Lifetimes.Define(LifeTime);
            var cellController = Get<MapViewCellController>();
            cellController.SubscribeOnAdd(_lifetime.Lifetime, OnCellAddedHandler);
            cellController.SubscribeOnRemoved(_lifetime.Lifetime, OnCellRemovedHandler);
            cellController.SubscribeOnUpdated(_lifetime.Lifetime, OnCellUpdatedHandler);
            cellController.SubscribeOnRelease(_lifetime.Lifetime, OnCellReleasedHandler);

            // Subscribed on the controller LifeTime, not on _lifetime.
            Context.GameProvider.LocalizationProvider.SubscribeOnChanged(LifeTime, RefreshAll);
            Context.UserData.SubscribeUserAllianceChanged(_lifetime.Lifetime, RefreshAll);
        }

        private void RefreshAll()
        {
            foreach (var c in _map.Values)
            {
                c.UpdateContent();
            }
        }

        private void OnCellUpdatedHandler(MapCell mapCell)
        {
            if (_map.TryGetValue(mapCell.Point, out var cell))
            {
                // Dispose then SetContent rebinds the same pooled tooltip to the new cell data and
                // keeps it in the map.
                cell.Dispose();
                cell.SetContent(ViewContext, mapCell);
            }
        }

        private void OnCellReleasedHandler(Point cell)
        {
            if (_map.TryGetValue(cell, out var mapTooltip))
            {
                // Only the view is released; the tooltip stays in the map, so later updates and
                // removals still find it.
                mapTooltip.ReleaseView();
            }
        }

        private void OnCellRemovedHandler(Point cell)
        {
            Remove(cell);
        }

        private void OnCellAddedHandler(MapCell mapCell)
        {
            Add(mapCell);
        }

        private void Remove(Point cell)
        {
            if (_map.TryGetValue(cell, out var mapTooltip))
            {
                mapTooltip.Dispose();
                // Disposed before it returns to the pool.
                Factory.Push(mapTooltip);
                _map.Remove(cell);
            }
        }

        private void Add(MapCell mapCell)
        {
            var tooltip = Factory.Pop();
            tooltip.SetContent(ViewContext, mapCell);
            // Dictionary.Add throws if the point already has a tooltip.
            _map.Add(mapCell.Point, tooltip);
        }

        protected override void OnDispose()
        {
            foreach (var c in _map.Values)
            {
                c.Dispose();
            }

            _map.Clear();
            _lifetime.Terminate();
        }
    }
}
