/*
 * Shows pooled tornado cells only for the part of the tornado grid that falls inside the current
 * viewport. Once the grid arrives, it reacts to the effects setting: when effects are on, a nested
 * lifetime subscribes to camera move and zoom (and to context load), and when effects are off,
 * that lifetime is terminated, which drops all cells and collects resources. Each update compares
 * the tracked cells with the regions the converter yields for the viewport. Cells that left the
 * view are disposed and returned to the pool, and new points get fresh cells.
 */
using System.Collections.Generic;
using Map.View.Cells;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewTornadoController : MapViewController
    {
        /// <summary>
        /// Pool shared by every instance; cells go back here after Dispose and are reused by
        /// Instantiate.
        /// </summary>
        private static readonly PoolFactory<MapViewTornadoCell> Factory = new PoolFactory<MapViewTornadoCell>(() => new MapViewTornadoCell());

        /// <summary>
        /// Decides which grid points cover the viewport and whether a point is still visible; each
        /// cell also receives it through SetContent.
        /// </summary>
        private static readonly Converters.MapTornadoConverter _converter = new Converters.MapTornadoConverter();

        /// <summary>
        /// Frame of the last rebuild started by UpdateHandler, so a move and a zoom in the same
        /// frame cause only one Update.
        /// </summary>
        private int _lastFrame;
        /// <summary>
        /// Exists only while effects are enabled; its termination action resets the controller to
        /// the uninitialized state.
        /// </summary>
        private BelneVo.Flibustiers.Client.Api.Lifetimes.LifetimeDefinition _lifetimeDefinition;

        private bool _initialized;
        /// <summary>
        /// Keeps the settings handler from being added again if the grid callback runs more than
        /// once.
        /// </summary>
        private bool _settingsSubscribed;

        /// <summary>
        /// Grid the converter reads in Update; a null grid means no settings subscription and no
        /// cells.
        /// </summary>
        private Map.Objects.BitArea _area;
        private readonly Dictionary<Point, MapViewTornadoCell> _map = new Dictionary<Point, MapViewTornadoCell>();

        protected override void Initialize()
        {
            // Cells are cleared before the area is replaced, so none stay built from an earlier
            // grid.
            ViewContext.ViewManager.TornadoGridProvider.GetGridAsync(LifeTime, area =>
            {
                Clear();
                _area = area;

                if (_area != null)
                {
                    if (!_settingsSubscribed)
                    {
                        Context.GameProvider.SettingsProvider.SubscribeOnChange(LifeTime, SettingsChangeHandler);
                        _settingsSubscribed = true;
                    }
                    // Called directly so the current effects setting applies at once, without
                    // waiting for a change event.
                    SettingsChangeHandler();
                }
            });
        }

        private void SettingsChangeHandler()
        {
            // Effects on: the first call builds the subscriptions, and later calls only rebuild if
            // the context is loaded. Effects off: terminating the nested lifetime runs the cleanup
            // in InitializeController.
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
            // Cleanup resets _lifetimeDefinition and _initialized so the next time effects are
            // enabled, InitializeController runs again with fresh subscriptions.
            _lifetimeDefinition.Lifetime.AddAction(() =>
            {
                Clear();
                ViewContext.Resources.Collect();
                _lifetimeDefinition = null;
                _initialized = false;
            });
            // Bound to the nested lifetime, so move and zoom stop triggering updates once effects
            // are turned off.
            View.SubscribeOnMove(_lifetimeDefinition.Lifetime, v => UpdateHandler());
            View.SubscribeOnZoom(_lifetimeDefinition.Lifetime, v => UpdateHandler());

            // Before the context is loaded, the first rebuild is deferred to the load event.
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

            // Runs whether or not a nested lifetime exists, so any cells still in the map go back
            // to the pool.
            Clear();
        }

        private void Clear()
        {
            // Each cell is disposed before going back to the pool; the map is then emptied because
            // the pool now owns those cells.
            foreach (var value in _map.Values)
            {
                value.Dispose();
                Factory.Push(value);
            }
            _map.Clear();
        }

        private void Update()
        {
            // Example: tracked cells at A and B, converter regions B and C. A is disposed and
            // dropped, C is created, and B is left as is.
            var viewport = View.WorldViewport.Region;

            // Keys are collected in a pooled list because the dictionary cannot be changed while
            // it is being enumerated.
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

            // Filled by the converter from _area for this viewport; both pooled lists are returned
            // at the end.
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
                // Removal happens only after the add loop, once enumeration of the map is over.
                _map.Remove(point);
            }

            // Both lists go back to the pool and must not be touched after this.
            ListPool.Push(regions);
            ListPool.Push(remove);
        }

        private MapViewTornadoCell Instantiate(Point point)
        {
            // A pooled cell may be reused, so SetContent rebinds it to the new point.
            var cell = Factory.Pop();
            cell.SetContent(ViewContext, _converter, point);

            return cell;
        }
    }
}
