/*
 * Shows snow chunks over the visible region. The chunks are limited by a grid from
 * SnowGridProvider and are shown while Effects is on or the map editor is active. Each grid
 * delivery ends the current snow lifetime, clears the chunks and stores the new grid. A non-null
 * grid then applies the settings. The snow lifetime owns the move and zoom subscriptions, and its
 * end action clears chunks and collects resources. Updates, at most one per frame, drop chunks the
 * converter places outside the viewport and add the missing regions of the grid.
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
    public class MapViewSnowController : MapViewController
    {
        private static readonly PoolFactory<MapViewSnowCell> Factory = new PoolFactory<MapViewSnowCell>(() => new MapViewSnowCell());
        private static readonly MapSnowConverter _converter = new MapSnowConverter();
        private readonly Dictionary<Point, MapViewSnowCell> _map = new Dictionary<Point, MapViewSnowCell>();

        /// <summary>
        /// Non-null only while snow is active; its end action sets it back to null.
        /// </summary>
        private LifetimeDefinition _definition;
        private bool _settingsSubscribed;
        private int _lastFrame;
        /// <summary>
        /// Grid passed to GetRegions with the viewport region; null until the first delivery.
        /// </summary>
        private BitArea _area;

        protected override void Initialize()
        {
            base.Initialize();
            ViewContext.ViewManager.SnowGridProvider.GetGridAsync(LifeTime, data =>
            {
                // Chunks built from a previous grid are dropped before the new grid is stored.
                if (_definition != null)
                {
                    _definition.Terminate();
                }
                Clear();
                _area = data;
                // A null grid leaves snow off until a non-null one arrives.
                if (_area != null)
                {
                    // Keeps a single settings subscription if the grid callback runs again.
                    if (!_settingsSubscribed)
                    {
                        _settingsSubscribed = true;
                        GameContextProvider.SettingsProvider.SubscribeOnChange(LifeTime, SettingsChangeHandler);
                    }
                    SettingsChangeHandler();
                }
            });
        }

        private void SettingsChangeHandler()
        {
            // The map editor shows snow whatever the Effects setting is.
            if (GameContextProvider.SettingsProvider.Effects || GameContextProvider.MapEditor)
            {
                InitializeSnow();
            }
            else if (_definition != null)
            {
                _definition.Terminate();
            }
        }

        private void InitializeSnow()
        {
            // If snow is already active, a settings change does nothing here.
            if (_definition == null)
            {
                _definition = Lifetimes.Define(LifeTime);
                _definition.Lifetime.AddAction(() =>
                {
                    Clear();
                    ViewContext.Resources.Collect();
                    _definition = null;
                });

                View.SubscribeOnMove(_definition.Lifetime, v => UpdateHandler());
                View.SubscribeOnZoom(_definition.Lifetime, v => UpdateHandler());

                if (!ViewContext.Loaded)
                {
                    SubscirbeOnContextLoaded(_definition.Lifetime, UpdateHandler);
                }
                else
                {
                    UpdateHandler();
                }
            }
        }

        /// <summary>
        /// A move and a zoom in one frame cause only one update.
        /// </summary>
        private void UpdateHandler()
        {
            if (Time.frameCount == _lastFrame)
            {
                return;
            }

            _lastFrame = Time.frameCount;

            Update();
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

            // Keys of disposed chunks are collected first and removed after enumeration.
            foreach (var cell in _map)
            {
                if (!_converter.InViewport(region, cell.Key))
                {
                    cell.Value.Dispose();
                    Factory.Push(cell.Value);
                    lt.Add(cell.Key);
                }
            }

            // Unlike the sky, the regions also depend on the stored grid.
            var list = _converter.GetRegions(_area, region, ListPool<Point>.Pop());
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

        private MapViewSnowCell Instantiate(Point point)
        {
            var snowChunk = Factory.Pop();
            snowChunk.SetContent(ViewContext, _converter, point);
            return snowChunk;
        }
    }
}
