/*
 * Draws debug rectangles only when ShowDebugAreaLines is set. Red marks the grid's updated area.
 * Green marks the world viewport and blue marks the map viewport, both refreshed on each view
 * move. Each rectangle is created on its first event and disposed with the controller.
 */
using Map.Managers;
using Map.Objects;
using Map.Test;
using Map.Utils;
using Map.View.Controllers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

namespace Map.View
{
    public class MapViewTestController : MapViewController
    {
        private TestViweport _testGridArea;
        private TestViweport _testWorldViweport;
        private TestViweport _testMapViweport;
        
        /// <summary>
        /// Map size read once at start and passed to Expand for the blue rectangle.
        /// </summary>
        private MapSize _mapSize;

        /// <summary>
        /// Child lifetime holding the move subscription; terminated in OnDispose.
        /// </summary>
        private LifetimeDefinition _lifetime;

        protected override void Initialize()
        {
            _lifetime = Lifetimes.Define(LifeTime);
            
            _mapSize = Context.GameProvider.MapSize;
            // Read once, so changing the flag later has no effect on this controller.
            if (Context.GameProvider.ShowDebugAreaLines)
            {
                View.SubscribeOnMove(_lifetime.Lifetime, TargetOnMove);
                MapGridManager gridManager = ViewContext.ViewKingdomManager.Grid;
                // Subscribed on the controller LifeTime rather than _lifetime.
                gridManager.SubscribeOnAreaUpdated(LifeTime, AreaUpdated);
            }
        }

        private void AreaUpdated(MapArea mapArea)
        {
            if (_testGridArea == null)
            {
                _testGridArea = new TestViweport(Converter, Color.red);
            }

            _testGridArea.Set(new MapViewport()
            {
                X = mapArea.X,
                Y = mapArea.Y,
                Width = mapArea.Width,
                Height = mapArea.Height
            });
        }

        private void TargetOnMove(Vector3 targetPosition)
        {
            UpdateTestViewport();
        }
        
        private void UpdateTestViewport()
        {
            if (_testWorldViweport == null)
            {
                _testWorldViweport = new TestViweport(Converter, Color.green);
            }
            _testWorldViweport.Set(View.WorldViewport);
            
            if (_testMapViweport == null)
            {
                _testMapViweport = new TestViweport(Converter, Color.blue);
            }
            // The world viewport is converted to map coordinates, then passed through Expand with
            // 1 and the map size.
            _testMapViweport.Set(Converter.WorldToMap(View.WorldViewport).Expand(1, _mapSize));
        }

        protected override void OnDispose()
        {
            // Stops move callbacks before the rectangles they update are disposed.
            _lifetime.Terminate();
            
            if (_testGridArea != null)
            {
                _testGridArea.Dispose();
            }

            if (_testWorldViweport != null)
            {
                _testWorldViweport.Dispose();
            }
            if (_testMapViweport != null)
            {
                _testMapViweport.Dispose();
            }
        }
    }
}
