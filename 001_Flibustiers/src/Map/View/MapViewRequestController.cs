/*
 * Keeps the server subscription for kingdom data covering the camera view. Camera move requests
 * and kingdom invalidations both lead to RequestWorldviewport, which asks for a new area only when
 * the padded viewport goes beyond the grid's subscribed area. A new request subscribes visual
 * notifications, the kingdom area and the march area for one box of MapSubscribeArea size around
 * the viewport center.
 */
using System;
using Map.Managers;
using Map.Objects;
using Map.Utils;
using Map.View.Controllers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Map.View
{
    public class MapViewRequestController : MapViewController
    {
        private LifetimeDefinition _requestLifetime;
        
        /// <summary>
        /// Last viewport that was handled; set back to Empty so the next request is evaluated
        /// again.
        /// </summary>
        private WorldViewport _lastViewport;
        
        protected override void Initialize()
        {
            _requestLifetime = Lifetimes.Define(LifeTime, "mapViewRequest");
            _lastViewport = WorldViewport.Empty;
            Get<MapViewLookController>().SubscribeOnCameraMoveRequest(_requestLifetime.Lifetime, RequestWorldviewport);
            Context.SubscribeInvalidateKingdom(_requestLifetime.Lifetime, ForceRequestArea);
        }

        /// <summary>
        /// Clears the last viewport and undoes the grid area and visual notification subscriptions
        /// before disposing the request lifetime.
        /// </summary>
        protected override void OnDispose()
        {
            _lastViewport = WorldViewport.Empty;
            KingdomManager.Grid.UnsubscribeArea();
            KingdomManager.Request.UbsubscibeVisualNotifications();
            _requestLifetime.Dispose();
            _requestLifetime = null;
        }

        private void ForceRequestArea()
        {
            // Drops the grid's subscribed area and the last viewport before requesting again for
            // the current view.
            ViewContext.ViewKingdomManager.Grid.UnsubscribeArea();
            _lastViewport = WorldViewport.Empty;
            RequestArea();
        }
        
        public void RequestArea()
        {
            RequestWorldviewport(View.WorldViewport);
        }

        private void RequestWorldviewport(WorldViewport worldViewport)
        {
            if (Context.Tutorial.BlockTutorialRequest)
            {
                return;
            }
            
            // The same viewport as last time sends nothing; the forced path clears the last
            // viewport first, so it does not stop here.
            if (_lastViewport.Equals(worldViewport))
            {
                return;
            }

            _lastViewport = worldViewport;
            MapViewport mapViewport = Converter.WorldToMap(worldViewport);

            if (!mapViewport.IsEmpty)
            {
                MapSize mapSize = Context.GameProvider.MapSize;
                // Pads the viewport by two cells on each side, clamped to the map: X=5, Y=1, W=10,
                // H=8 on a 100x100 map gives x=3, y=0, width=14, height=12.
                int x = Math.Max(0, Math.Min(mapViewport.X - 2, mapViewport.X));
                int y = Math.Max(0, Math.Min(mapViewport.Y - 2, mapViewport.Y));
                int width = Math.Min(mapSize.Width, Math.Max(mapViewport.Width + 4, mapViewport.Width));
                int height = Math.Min(mapSize.Height, Math.Max(mapViewport.Height + 4, mapViewport.Height));

                bool request = !ViewContext.ViewKingdomManager.Grid.InSubscribeArea(new MapViewport{ X=x, Y = y, Width = width, Height = height });
                if (request)
                {
                    // The new area is centered on the viewport center and cut at the map edge:
                    // with a 40x40 subscribe area on a 100x100 map, center (95, 50) gives X=75,
                    // Width=25, Y=30, Height=40, while center (10, 50) gives X=0 and keeps
                    // Width=40.
                    MapSize subscribeArea = Context.GameProvider.MapSubscribeArea;
                    MapSize mapSizee = Context.GameProvider.MapSize;
                    Point cameraPoint = mapViewport.Center;
                    KingdomArea mapArea = new KingdomArea();
                    mapArea.X = Math.Max(0, cameraPoint.x - subscribeArea.Width / 2);
                    mapArea.Width = Math.Min(subscribeArea.Width, mapSizee.Width - mapArea.X);
                    mapArea.Y = Math.Max(0, cameraPoint.y - subscribeArea.Height / 2);
                    mapArea.Height = Math.Min(subscribeArea.Height, mapSizee.Height - mapArea.Y);
                    // Visual notifications are subscribed for the area first, then kingdom and
                    // march data are requested for the same area.
                    KingdomManager.Request.SubscibeVisualNotifications(mapArea);
                    KingdomManager.Request.RequestToSubscribeKingdomArea(mapArea);
                    KingdomManager.Request.RequestToSubscribeKingdomMarchArea(mapArea);
                }
            }
        }
    }
}
