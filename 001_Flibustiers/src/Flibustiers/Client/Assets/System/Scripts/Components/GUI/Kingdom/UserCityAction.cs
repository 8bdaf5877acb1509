/*
 * Action panel for a city cell on the kingdom map. Init stores the location and lifetime, binds,
 * and subscribes to grid cell changes for that lifetime. A change at the stored location rebinds
 * every property. The bindable flags decide which actions are offered. The send methods fetch the
 * cell's info first and then open the market help tab or the army tab for the city's owner.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using BelneVo.Flibustiers.Common.Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class UserCityAction : APropertyBindableBehaviour, IMapObjectContent
    {
        private KingdomLocation _location;
        private Lifetime _lifetime;

        [Bindable]
        public bool CanShowCity => Game.State.MapManager.Context.User.IsPlayerCityCell(_location);

        /// <summary>
        /// True only for another player's city whose alliance id is set and is the player's own
        /// alliance.
        /// </summary>
        [Bindable]
        public bool SameAlliance
        {
            get
            {
                var cell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
                return !CanShowCity && cell != null && cell.Data.CityAllianceId != null &&
                       Game.State.AlliancesManager.IsMyAlliance(cell.Data.CityAllianceId);
            }
        }

        [Bindable]
        public bool CanSendResources => Game.State.City.BuildingContstructed(BuildingType.Market);

        /// <summary>
        /// True when at least one city troop entry has a nonzero amount.
        /// </summary>
        [Bindable]
        public bool CanSendReinforcement => Game.State.UserArmy.UserArmy.CityTroops.Any(troop => troop.Amount != 0);

        public void Init(KingdomLocation location, Lifetime lifetime)
        {
            _lifetime = lifetime;
            gameObject.SetActive(true);
            _location = location;
            MakeBindReadyAndRebindAll();
            // The subscription starts after the first bind and ends with the given lifetime.
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellChanged(lifetime, OnCellObjectChanged);
        }

        private void OnCellObjectChanged(Point cell)
        {
            if (cell == _location)
            {
                UpdateState();
            }
        }

        private void UpdateState()
        {
            RebindAll();
        }

        public void ShowCity()
        {
            Game.UI.Manager.CloseAll();
            Game.Manager.SwitchState(GameState.City);
        }

        public void SendHelp()
        {
            Game.State.MapManager.Context.CurrentKingdom.Info.Request(
                _lifetime,
                _location,
                (KingdomCellInfo info) =>
                {
                    // The owner info from the server is stamped with the clicked location before
                    // the tab opens with it.
                    info.CityOwnerInfo.UserLocation = _location;
                    Game.UI.GetTab<Market_ResourcesHelpTab>(WindowId.MarketResourcesHelp).OpenForUser(info.CityOwnerInfo);
                });
        }

        public void SendReinforcement()
        {
            Game.State.MapManager.Context.CurrentKingdom.Info.Request(
                _lifetime,
                _location,
                (KingdomCellInfo info) =>
                {
                    info.CityOwnerInfo.UserLocation = _location;
                    Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenReinforcement(_location, info.CityOwnerInfo.UserId);
                });
        }
    }
}
