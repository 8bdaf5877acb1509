/*
 * Shows sky chunks over the visible map region while the Effects setting is on. Turning the
 * setting on builds a child lifetime with move and zoom subscriptions. Turning it off terminates
 * that lifetime, whose action disposes all chunks, collects resources and resets the state. Each
 * update disposes chunks the converter reports outside the viewport and creates the missing
 * regions the converter returns, at most once per frame.
 */
using System.Collections.Generic;
using Map.Converters;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewSkyController : MapViewController
    {
        private static readonly PoolFactory<MapViewSkyCell> Factory = new PoolFactory<MapViewSkyCell>(() => new MapViewSkyCell());
        private static readonly MapSkyConverter _converter = new MapSkyConverter();
        /// <summary>
        /// Key is the region point produced by MapSkyConverter.GetRegions.
        /// </summary>
        private readonly Dictionary<Point, MapViewSkyCell> _map = new Dictionary<Point, MapViewSkyCell>();

        /// <summary>
        /// Frame number of the last update, used to skip repeated updates in the same frame.
        /// </summary>
        private int _lastFrame;
        private LifetimeDefinition _lifetimeDefinition;
        /// <summary>
        /// True from InitializeSky until its lifetime ends, so repeated enable notifications don't
        /// subscribe twice.
        /// </summary>
        private bool _initialized;

        protected override void Initialize()
        {
            Context.GameProvider.SettingsProvider.SubscribeOnChange(LifeTime, SettingsChangeHandler);

            // Applies the current setting at start without waiting for a change.
            SettingsChangeHandler();
        }

        private void SettingsChangeHandler()
        {
            if (Context.GameProvider.SettingsProvider.Effects)
            {
                if (!_initialized)
                {
                    InitializeSky();
                }
            }
            else if (_lifetimeDefinition != null)
            {
                // Runs the action registered in InitializeSky, which clears chunks and resets
                // _initialized.
                _lifetimeDefinition.Terminate();
            }
        }

        private void InitializeSky()
        {
            _initialized = true;
            _lifetimeDefinition = Lifetimes.Define(LifeTime);
            _lifetimeDefinition.Lifetime.AddAction(() =>
            {
                Clear();
                ViewContext.Resources.Collect();
                // Reset here, so turning Effects back on builds a fresh lifetime and
                // subscriptions.
                _lifetimeDefinition = null;
                _initialized = false;
            });

            View.SubscribeOnMove(_lifetimeDefinition.Lifetime, v => UpdateHandler());
            View.SubscribeOnZoom(_lifetimeDefinition.Lifetime, v => UpdateHandler());

            // Before the view context is loaded, the first update waits for the load event.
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
            // A move and a zoom in the same frame lead to a single update.
            if (Time.frameCount == _lastFrame)
            {
                return;
            }

            _lastFrame = Time.frameCount;

            Update();
        }

        protected override void OnDispose()
        {
            if (_lifetimeDefinition != null)
            {
                _lifetimeDefinition.Terminate();
            }

            // Also clears any chunks when no lifetime definition is active; after Terminate the
            // map is already empty.
            Clear();
        }

        private void Clear()
        {
            foreach (var v in _map.Values)
            {
                v.Dispose();
                Factory.Push(v);
            }

            _map.Clear();
        }

        private void Update()
        {
            var region = View.WorldViewport.Region;
            var lt = ListPool<Point>.Pop();

            // Out-of-view chunks are disposed now, but their keys are removed after the loop,
            // because a Dictionary can't change while it is enumerated.
            foreach (var cell in _map)
            {
                if (!_converter.InViewport(region, cell.Key))
                {
                    cell.Value.Dispose();
                    Factory.Push(cell.Value);
                    lt.Add(cell.Key);
                }
            }

            var list = _converter.GetRegions(region, ListPool<Point>.Pop());
            foreach (var o in list)
            {
                if (_map.ContainsKey(o))
                {
                    continue;
                }

                _map.Add(o, Instantiate(o));
            }


            foreach (var p in lt)
            {
                _map.Remove(p);
            }

            // Both pooled point lists go back to ListPool.
            ListPool.Push(list);
            ListPool.Push(lt);
        }

        private MapViewSkyCell Instantiate(Point point)
        {
            var skyChunk = Factory.Pop();
            skyChunk.SetContent(ViewContext, _converter, point);
            return skyChunk;
        }
    }
}
