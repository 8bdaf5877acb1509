/*
 * Backs the capture, spy and onslaught buttons for one kingdom cell. Init reads the cell's data
 * and subscribes to grid cell changes; whenever this location changes, it reads the cell again and
 * rebinds all properties. Each action first refuses a cell showing a city shield, then opens the
 * army chooser or one of the onslaught popups.
 */
using Map.Managers;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Common = BelneVo.Flibustiers.Common;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    using Binding;

    public class CaptureAction : APropertyBindableBehaviour, IMapObjectContent
    {
        /// <summary>
        /// Data of the grid cell at _location, or null when the grid holds no cell there.
        /// </summary>
        KingdomCellObjectRpc _cellObj;
        KingdomLocation      _location;

        [Binding.Bindable]
        public bool ShowSelf
        {
            get
            {
                // Shown only for a known cell that is not the player's city, not the player's own
                // march, not a monster, and not a village city of the player's alliance.
                return _cellObj != null && !Game.State.MapManager.Context.User.IsPlayerCityCell(_location) &&
                       (_cellObj.ObjectType != Common.Api.ContentTypes.MapCellType.MarchCell || !Game.State.MapManager.Context.UserMarches.IsPlayerMarch(_cellObj.MarchId)) &&
                       _cellObj.ObjectType != Common.Api.ContentTypes.MapCellType.MonsterCell &&
                      (_cellObj.ObjectType != Common.Api.ContentTypes.MapCellType.VillageCity || !Game.State.AlliancesManager.IsMyAlliance(_cellObj.CityAllianceId));
            }
        } 

        [Binding.Bindable]
        public bool ShowAttack
        {
            get
            {
                // Attack also requires a march on the cell, or a village city.
                return ShowSelf && (_cellObj.MarchId != null || _cellObj.ObjectType == Common.Api.ContentTypes.MapCellType.VillageCity);
            }
        }

        [Binding.Bindable]
        public bool CanAttack
        {
            get { return true; }
        }

        [Binding.Bindable]
        public bool ShowSpy
        {
            get
            {
                // Spying is offered for any non-march cell outside the player's alliance, whether
                // or not ShowSelf holds.
                return _cellObj != null && _cellObj.ObjectType != Common.Api.ContentTypes.MapCellType.MarchCell && !IsSameAlliance;
            }
        }        

        [Bindable]
        public bool IsSameAlliance 
        {
            get {
                return _cellObj != null && Game.State.AlliancesManager.IsMyAlliance(_cellObj.ContextAllianceInfoCropped);
            }
        }
        
        public void Init(KingdomLocation location, Lifetime lifetime)
        {
            gameObject.SetActive(true);
            _location = location;

            // State is read before binding is made ready, so the first bind sees the cell data.
            UpdateState();

            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellChanged(lifetime, OnCellObjectChanged);

            MakeBindReadyAndRebindAll();
        }

        void OnCellObjectChanged(Point objs)
        {
            // Change events arrive for the whole grid; only this location causes a reread.
            if (objs == _location)
            {
                UpdateState();
            }
        }

        void UpdateState()
        {
            _cellObj = null;

            var mapCell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            if (mapCell != null)
            {
                 _cellObj = mapCell.Data;            
            }
            RebindAll();
        }
        
        public void Capture()
        {
            if (CheckForShield()) {
                return;
            }

            Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy, 0).OpenAttack(_location);
        }

        public void Spy()
        {
            if (CheckForShield()) {
                return;
            }

            Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy, 0).OpenSpy(_location);
        }
        
        public void Onslaught()
        {
            if (CheckForShield()) {
                return;
            }

            bool allianceExists = Game.State.AlliancesManager.UserAllianceInfo != null;
            bool hasShrine = Game.State.City.BuildingContstructed(BuildingType.ShrineOfWar);
            // The target qualifies if it carries alliance info or is level 15 or higher; an
            // unallied level 12 cell fails this check.
            bool isEnemyOwnedOrADecentEnemyObject = _cellObj.ContextAllianceInfoCropped != null || _cellObj.ObjectLevel >= 15;
            bool hasRights = Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.EnableEncounteringEnemyArmy);

            if (allianceExists && hasShrine && isEnemyOwnedOrADecentEnemyObject && hasRights) {
                Game.UI.OpenPopup(PopupId.OnslaughtBeginPopup, new OnslaughtBeginContent.Data() {
                    Location = _location,
                    HallId = null
                });

                return;
            } 

            // The popup receives every condition's result, not only the ones that failed.
            Game.UI.OpenPopup(PopupId.CantOnslaughtPopup, new CantOnslaughtContent.CantOnslaughtData {
                EnemyInAlliance = isEnemyOwnedOrADecentEnemyObject,
                HaveShrineOfWar = hasShrine,
                YouInAlliance = allianceExists,
                HasRights = hasRights
            });
        }

        bool CheckForShield()
        {
            // Returns true and shows the shield popup when the cell displays a city shield; the
            // callers then stop.
            if(_cellObj != null && _cellObj.ShouldShowCityShield)
            {
                Game.UI.Popups.PopupsTemplate.ShowCantAttackShield();
                return true;
            }
            return false;
        }
    }
}
