/*
 * Shows pooled ray cells for the points of a BitArea grid that fall inside the camera viewport,
 * only while the effects setting is on or the map editor is active. Each grid delivered by
 * RayGridProvider clears the existing cells and runs the settings check again. Turning the setting
 * on creates a child lifetime that drives Update from camera move and zoom. Turning it off
 * terminates that lifetime, whose action clears the cells, collects resources and sets _definition
 * back to null, so the next enable starts over.
 */
using System.Collections.Generic;
using Map.Converters;
using Map.Objects;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewRaysController : MapViewController
    {
        private static readonly PoolFactory<MapViewRayCell> Factory = new PoolFactory<MapViewRayCell>(() => new MapViewRayCell(), null, null);
        private static readonly MapRayConverter _converter = new MapRayConverter();
        
        /// <summary>
        /// Non-null only while rays are enabled; its end action sets it back to null.
        /// </summary>
        private LifetimeDefinition _definition;
        
        /// <summary>
        /// Frame number of the last Update, so a move and a zoom in the same frame rebuild only
        /// once.
        /// </summary>
        private int _lastFrame;
        
        private readonly Dictionary<Point, MapViewRayCell> _map = new Dictionary<Point, MapViewRayCell>();
        
        private BitArea _area;

        /// <summary>
        /// Keeps the settings subscription to one, even when the grid is delivered more than once.
        /// </summary>
        private bool _settingsSubscribed;

        protected override void Initialize()
        {
            base.Initialize();
            ViewContext.ViewManager.RayGridProvider.GetGridAsync(LifeTime, data =>
            {
                // Cells built from the previous grid are dropped before the new one is stored.
                Clear();
                _area = data;
                if (_area != null)
                {
                    if (!_settingsSubscribed)
                    {
                        GameContextProvider.SettingsProvider.SubscribeOnChange(LifeTime, SettingsChangeHandler);
                        _settingsSubscribed = true;
                    }
                    SettingsChangeHandler();
                }
            });
        }
        
        private void SettingsChangeHandler()
        {
            bool instantiate = GameContextProvider.SettingsProvider.Effects || GameContextProvider.MapEditor;
                        
            if (instantiate)
            {
                InitializeSnow();
                return;
            }
                        
            if (_definition != null)
            {
                _definition.Terminate();
            }
        }
        
        private void InitializeSnow()
        {
            // First enable: subscribes to camera changes on the new lifetime and holds back the
            // first Update until the view context has loaded.
            if (_definition == null)
            {
                _definition = Lifetimes.Define(LifeTime);
                _definition.Lifetime.AddAction(() =>
                {
                    Clear();
                    ViewContext.Resources.Collect();
                    _definition = null;
                });
                        
                View.SubscribeOnMove(_definition.Lifetime, delegate(Vector3 v) { UpdateHandler(); });
                View.SubscribeOnZoom(_definition.Lifetime, delegate(Vector3 v) { UpdateHandler(); });
                        
                if (!ViewContext.Loaded)
                {
                    SubscirbeOnContextLoaded(_definition.Lifetime, UpdateHandler);
                    return;
                }
                        
                UpdateHandler();
            }
            else if (ViewContext.Loaded)
            {
                Update();
            }
        }
        
        private void UpdateHandler()
        {
            if (Time.frameCount != _lastFrame)
            {
                _lastFrame = Time.frameCount;
                Update();
            }
        }
        
        private void Clear()
        {
            foreach (MapViewRayCell item in _map.Values)
            {
                item.Dispose();
                Factory.Push(item);
            }
            _map.Clear();
        }
        
        /// <summary>
        /// Example: after panning one column to the right, cells of the column that left the view
        /// are disposed, the points of the new column get cells, and the rest stay as they are.
        /// </summary>
        private void Update()
        {
            RegionF currentRegion = View.WorldViewport.Region;
            var outOfRegion = ListPool<Point>.Pop();

            // Cells outside the viewport are disposed and pooled here, but their keys are removed
            // only after the loops, because a Dictionary cannot be changed while it is being
            // enumerated.
            foreach (KeyValuePair<Point, MapViewRayCell> item in _map)
            {
                if (!_converter.InViewport(currentRegion, item.Key))
                {
                    item.Value.Dispose();
                    Factory.Push(item.Value);
                    outOfRegion.Add(item.Key);
                }
            }

            // GetRegions fills a pooled list with the area's points inside the viewport; only
            // points that have no cell yet get a new one.
            var inRegionCells = _converter.GetRegions(_area, currentRegion, ListPool<Point>.Pop());
            
            foreach (Point region in inRegionCells)
            {
                if (!_map.ContainsKey(region))
                {
                    _map.Add(region, Instantiate(region));
                }
            }

            foreach (Point point in outOfRegion)
            {
                _map.Remove(point);
            }

            ListPool.Push(inRegionCells);
            ListPool.Push(outOfRegion);
        }
        
        private MapViewRayCell Instantiate(Point point)
        {
            MapViewRayCell cell = Factory.Pop();
            cell.SetContent(ViewContext, _converter, point);
            return cell;
        }
    }
}
