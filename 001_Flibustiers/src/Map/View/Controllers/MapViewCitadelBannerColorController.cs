/*
 * Colors the banner on NPC citadel cell views with the owning alliance's banner color. On every
 * cell add or update signal for a citadel with data, it waits for the cell's view to be ready and
 * then looks for a banner component on the view's transform. If the alliance has a banner, its
 * color code picks an entry from the game's UI banner colors and the banner is enabled. Otherwise
 * the banner is disabled.
 */
using Flibustiers.Client.Assets.System.Core;
using Map.Objects;
using Map.Providers;
using Map.View.Components;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Map.View.Controllers
{
    public class MapViewCitadelBannerColorController : MapViewController
    {
        private MapViewCellController _cellController;
        private MapUserDataProvider _userData;

        public MapViewCitadelBannerColorController()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _userData = Context.UserData;
            _cellController = Get<MapViewCellController>();
            _cellController.SubscribeOnAdd(LifeTime, CellHandler);
            _cellController.SubscribeOnUpdated(LifeTime, CellHandler);
        }

        private void CellHandler(MapCell mapCell)
        {
            if (mapCell.ObjectType == KingdomCellObjectType.NpcCitadel && mapCell.Data != null)
            {
                // The cell controller fires add and update only after a view is stored for the
                // point, so Get finds that view here.
                var cell = _cellController.Get(mapCell.Point);
                var lifetime = cell.Lifetime;
                // With no lifetime on the cell view, no ready callback is registered and the
                // banner is left as it is.
                if (lifetime != null)
                {
                    cell.SubscribeOnViewReady(lifetime, transform =>
                    {
                        var bannerComponent = transform.GetComponent<MapViewCityBannerComponent>();
                        if (bannerComponent != null)
                        {
                            SetColor(bannerComponent, mapCell);
                        }
                    });
                }
            }
        }

        private void SetColor(MapViewCityBannerComponent bannerComponent, MapCell mapCell)
        {
            var allianceInfo = mapCell.Data.ContextAllianceInfoCropped;
            if (allianceInfo != null)
            {
                if (allianceInfo.AllianceBanner != null)
                {
                    var color = GetColorById(allianceInfo.AllianceBanner.AllianceColorCode);
                    bannerComponent.Color = color;
                    bannerComponent.Enable = true;
                    return;
                }
            }    

            // Reached when there is no alliance info or no banner, which hides the banner.
            bannerComponent.Enable = false;
        }
        private Color GetColorById(int id)
        {
            Color[] c = Game.UI.bannerColors;
            if (c == null || c.Length == 0)
                return Color.white;
            
            // Color codes are 1-based and clamped to the palette. With 5 colors, id 3 gives c[2],
            // id 0 gives c[0] and id 9 gives c[4].
            id = Mathf.Clamp(id, 1, c.Length);
            return c[id-1];
        }
    }
}
