/*
 * Keeps pooled wind cells only for the visible part of the wind grid. When the grid arrives, it
 * subscribes once to settings changes and applies the effects flag. Turning effects on creates a
 * nested lifetime that listens for camera move, zoom and context load. Turning them off ends that
 * lifetime, which clears the cells and collects resources. Update compares the tracked cells with
 * the converter regions for the current viewport: cells that left the view are disposed and
 * pooled, and new points get cells from the pool.
 */
using System.Collections.Generic;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewWindController : MapViewController
    {
        /// <summary>
        /// Static pool shared across instances; Clear and Update push cells here and Instantiate
        /// pops them.
        /// </summary>
        private static readonly PoolFactory<MapViewWindCell> Factory = new PoolFactory<MapViewWindCell>(() => new MapViewWindCell());

        /// <summary>
        /// Gives the grid points that cover a viewport and the visibility test for each tracked
        /// point.
        /// </summary>
        private static readonly Converters.MapWindConverter _converter = new Converters.MapWindConverter();

        /// <summary>
        /// Frame number of the last rebuild, so several move or zoom events in one frame cause a
        /// single Update.
        /// </summary>
        private int _lastFrame;
        /// <summary>
        /// Lives only while effects are enabled; ending it runs the reset registered in
        /// InitializeController.
        /// </summary>
        private BelneVo.Flibustiers.Client.Api.Lifetimes.LifetimeDefinition _lifetimeDefinition;

        private bool _initialized;
        /// <summary>
        /// Set after the first subscription, so later grid deliveries do not add the handler twice.
        /// </summary>
        private bool _settingsSubscribed;

        /// <summary>
        /// Grid read by the converter in Update; if it is null, nothing is subscribed or drawn.
        /// </summary>
        private Map.Objects.BitArea _area;
        private readonly Dictionary<Point, MapViewWindCell> _map = new Dictionary<Point, MapViewWindCell>();

        protected override void Initialize()
        {
            //получаем ячейки с ветром
            ViewContext.ViewManager.WindGridProvider.GetGridAsync(LifeTime, area =>
            {
                //почистить
                Clear();

                _area = area;

                if (_area != null)
                {
                    //повесить обработчик
                    if (!_settingsSubscribed)
                    {
                        Context.GameProvider.SettingsProvider.SubscribeOnChange(LifeTime, SettingsChangeHandler);
                        _settingsSubscribed = true;
                    }
                    // Applies the current setting straight away, not only on its next change.
                    SettingsChangeHandler();
                }
            });
        }

        private void SettingsChangeHandler()
        {
            // With effects on, the first call sets up subscriptions and later calls rebuild only
            // after the context has loaded. With effects off, the nested lifetime is ended.
            if (Context.GameProvider.SettingsProvider.Effects)
            {
                if (!_initialized)
                    InitializeController();
                else if (ViewContext.Loaded)
                    Update();
            }
            else if (_lifetimeDefinition != null)
            {
                _lifetimeDefinition.Terminate();
            }
        }

        private void InitializeController()
        {
            _initialized = true;
            _lifetimeDefinition = BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetimes.Define(LifeTime);
            // Resetting _initialized and _lifetimeDefinition lets a later enable run
            // InitializeController again from scratch.
            _lifetimeDefinition.Lifetime.AddAction(() =>
            {
                Clear();
                ViewContext.Resources.Collect();
                _lifetimeDefinition = null;
                _initialized = false;
            });
            // Tied to the nested lifetime, so these handlers stop when effects are disabled.
            View.SubscribeOnMove(_lifetimeDefinition.Lifetime, v => UpdateHandler());
            View.SubscribeOnZoom(_lifetimeDefinition.Lifetime, v => UpdateHandler());

            // The first rebuild waits for context load if the context is not ready yet.
            if (!ViewContext.Loaded)
            {
                SubscirbeOnContextLoaded(_lifetimeDefinition.Lifetime, UpdateHandler);
            }
            else
            {
                UpdateHandler();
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

        protected override void OnDispose()
        {
            if (_lifetimeDefinition != null)
            {
                _lifetimeDefinition.Terminate();
            }

            // Also clears when there is no nested lifetime, returning any remaining cells to the
            // pool.
            Clear();
        }

        private void Clear()
        {
            // Cells are disposed, then pooled, then the map is emptied, since the pool now owns
            // them.
            foreach (var value in _map.Values)
            {
                value.Dispose();
                Factory.Push(value);
            }
            _map.Clear();
        }

        private void Update()
        {
            // Example: tracked cells P and Q, regions Q and R. P is dropped, R is added, and Q
            // stays.
            var viewport = View.WorldViewport.Region;

            // Pooled list of keys to drop after the loop; the map cannot be modified during
            // enumeration.
            var remove = ListPool<Point>.Pop();

            foreach (var pair in _map)
            {
                //remove not viewport
                if (!_converter.InViewport(viewport, pair.Key))
                {
                    pair.Value.Dispose();
                    Factory.Push(pair.Value);
                    remove.Add(pair.Key);
                }
            }

            // Filled from _area for this viewport; returned to the pool at the end together with
            // the removal list.
            var regions = _converter.GetRegions(_area, viewport, ListPool<Point>.Pop());

            foreach (var point in regions)
            {
                if (!_map.ContainsKey(point))
                {
                    //add
                    var cell = Instantiate(point);

                    _map.Add(point, cell);
                }
            }

            //remove
            foreach (var point in remove)
            {
                // Removal runs after enumeration of the map has finished.
                _map.Remove(point);
            }

            // Both lists belong to the pool again after this and must not be used.
            ListPool.Push(regions);
            ListPool.Push(remove);
        }

        private MapViewWindCell Instantiate(Point point)
        {
            // A popped cell may be a reused one, so SetContent binds it to the new point.
            var cell = Factory.Pop();
            cell.SetContent(ViewContext, _converter, point);

            return cell;
        }
    }
}
