/*
 * Attaches a pooled health-bar tooltip to each monster cell that has a map view cell, keyed by
 * point in _map, and keeps it in step with cell add, update, remove and release events. The
 * subscriptions run on a child lifetime of LifeTime, which OnDispose terminates after disposing
 * the tooltips.
 */
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewMonsterHealthbarTooltipController : MapViewController
    {
        private static readonly PoolFactory<MapMonsterHealthbarGUITooltip> Factory = new PoolFactory<MapMonsterHealthbarGUITooltip>(() => new MapMonsterHealthbarGUITooltip(), null, null);
        
        private LifetimeDefinition _lifetime;
        
        private MapViewCellController _cellController;
        
        private readonly System.Collections.Generic.Dictionary<Point, MapMonsterHealthbarGUITooltip> _map = new System.Collections.Generic.Dictionary<Point, MapMonsterHealthbarGUITooltip>();
        

        protected override void Initialize()
        {
            _lifetime = Lifetimes.Define(LifeTime);
            _cellController = Get<MapViewCellController>();
            _cellController.SubscribeOnAdd(_lifetime.Lifetime, OnCellAddedHandler);
            _cellController.SubscribeOnRemoved(_lifetime.Lifetime, OnCellRemovedHandler);
            _cellController.SubscribeOnUpdated(_lifetime.Lifetime, OnCellUpdatedHandler);
            _cellController.SubscribeOnRelease(_lifetime.Lifetime, OnCellReleasedHandler);
        }
        
        private void OnCellUpdatedHandler(Map.Objects.MapCell mapCell)
        {
            // Only tracked points are handled. If the view cell still exists and the object is
            // still a monster, the tooltip is disposed and filled again with the new data;
            // otherwise it is removed and returned to the pool.
            if (_map.TryGetValue(mapCell.Point, out MapMonsterHealthbarGUITooltip healthbar))
            {
                var cell = _cellController.Get(mapCell.Point);
                if (cell != null && mapCell.ObjectType == KingdomCellObjectType.Monster)
                {
                    healthbar.Dispose();
                    healthbar.SetContent(cell, ViewContext, mapCell);
                    return;
                }
                
                Remove(mapCell.Point);
            }
        }
        
        /// <summary>
        /// Release only drops the tooltip's view; the entry stays in _map, so a later update or
        /// remove still finds it.
        /// </summary>
        private void OnCellReleasedHandler(Point cell)
        {
            if (_map.TryGetValue(cell, out MapMonsterHealthbarGUITooltip healthbar))
            {
                healthbar.ReleaseView();
            }
        }
        
        private void OnCellRemovedHandler(Point cell)
        {
            Remove(cell);
        }
        
        private void OnCellAddedHandler(Map.Objects.MapCell mapCell)
        {
            // Cells of any other object type get no tooltip.
            if (mapCell.ObjectType == KingdomCellObjectType.Monster)
            {
                Add(mapCell);
            }
        }
        
        private void Remove(Point cell)
        {
            if (_map.TryGetValue(cell, out MapMonsterHealthbarGUITooltip healthbar))
            {
                healthbar.Dispose();
                Factory.Push(healthbar);
                _map.Remove(cell);
            }
        }
        
        private void Add(Map.Objects.MapCell mapCell)
        {
            // SetContent needs the view cell, so without one no entry is made; Dictionary.Add
            // throws if the point is already tracked.
            MapViewCell cell = _cellController.Get(mapCell.Point);
            if (cell != null)
            {
                MapMonsterHealthbarGUITooltip healthbar = Factory.Pop();
                healthbar.SetContent(cell, ViewContext, mapCell);
                _map.Add(mapCell.Point, healthbar);
            }
        }

        /// <summary>
        /// Disposes every tooltip and empties the map, then terminates the child lifetime that the
        /// cell subscriptions were made on.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (MapMonsterHealthbarGUITooltip tooltip in _map.Values)
            {
                tooltip.Dispose();
            }
            _map.Clear();
            
            _lifetime.Terminate();
        }
    }
}
