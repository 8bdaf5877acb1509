/*
 * Shows the attacker and defender of a siege on a satellite city at one kingdom map location. Init
 * reads the grid cell and computes the state. It then subscribes, for the given lifetime, to hero
 * changes and to cell add, update and remove events; any event touching this location recomputes
 * the state and rebinds. UpdateState requests both users' info asynchronously, and FillInfoPanels
 * pushes whatever has arrived into the attacker, defender or NPC panels. A shared version counter
 * lets only replies to the latest request touch the panels.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Map;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class DuelInfo : APropertyBindableBehaviour, IMapObjectContent
    {
        [SerializeField] PersonalReportUserInfo _attackerInfoPanel;
        [SerializeField] PersonalReportUserInfo _defenderInfoPanel;
        [SerializeField] BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs.PersonalReportComponents.PersonalReportNpcInfo _npcInfoPanel;

        /// <summary>
        /// True when the cell has satellite data but no owner, meaning a neutral city held by no
        /// player.
        /// </summary>
        [Bindable] bool IsNeutral => _cellObj?.SatelliteData != null && _cellObj.SatelliteData.Owner == null;
        [Bindable] public bool ShowInfo
        {
            get
            {
                if (_cellObj == null)
                    return false;

                switch ((KingdomCellObjectType) _cellObj.ObjectType)
                {
                    case KingdomCellObjectType.SatelliteCity:
                        // Shown only for a satellite city with siege data whose owner is absent or
                        // differs from the siege starter; e.g. owner id 5 with a siege started by
                        // user 5 gives false.
                        return _cellObj.SatelliteData != null && _cellObj.SatelliteData.SiegeData != null &&
                               (_cellObj.SatelliteData.Owner is null ||
                                _cellObj.SatelliteData.Owner is not null &&
                                _cellObj.SatelliteData.Owner.Id != _cellObj.SatelliteData.SiegeData.StartedBy.UserId.Id);
                    default:
                        return false;
                }
            }
        }

        BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime _lifetime;
        KingdomLocation _location;
        KingdomCellObjectRpc _cellObj;
        UserInfoCropped _attackerInfo;
        UserInfoCropped _defenderInfo;

        UserId _attackerUserId;
        UserId _defenderUserId;
        /// <summary>
        /// Incremented by every UpdateState; reply callbacks capture the value at request time and
        /// drop their result if it has moved on since.
        /// </summary>
        int _updateVersion;

        public void Init(KingdomLocation location, BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime)
        {
            _lifetime = lifetime;
            gameObject.SetActive(true);

            _location = location;
            _cellObj = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location)?.Data;
            UpdateState();

            // Called after the first UpdateState so bound properties such as ShowInfo see the
            // current cell from the start.
            MakeBindReadyAndRebindAll();

            Game.State.Hero.ListenHeroChange(lifetime, OnHeroChanged);
            // The second argument of the added-cell callback is ignored; added, updated and
            // removed cells all lead to UpdateState followed by RebindAll.
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellAdded(lifetime, (mapCell, b) => { OnCellObjChanged(mapCell); });
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellUpdated(lifetime, OnCellObjChanged);
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellRemoved(lifetime, OnCellObjRemoved);
        }

        void OnHeroChanged(HeroInfo hero)
        {
            UpdateState();
            RebindAll();
        }

        void OnCellObjChanged(MapCell mapCell)
        {
            if (mapCell.IsLocation(_location))
            {
                UpdateState();
                RebindAll();
            }
        }

        void OnCellObjRemoved(Point mapCell)
        {
            if (mapCell == _location)
            {
                UpdateState();
                RebindAll();
            }
        }

        void UpdateState()
        {
            // Cleared first so that a missing cell or a failed ShowInfo check leaves no earlier
            // data for the bindings or for FillInfoPanels.
            _cellObj = null;
            _attackerInfo = null;
            _defenderInfo = null;
            // E.g. if two cell updates arrive quickly, replies to the first call see version 1
            // against a counter of 2 and are discarded.
            var version = ++_updateVersion;

            MapCell mapCell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            if (mapCell != null)
            {
                _cellObj = mapCell.Data;
                // ShowInfo reads _cellObj, so it must be assigned on the line above before this
                // check.
                if (ShowInfo)
                {
                    switch ((KingdomCellObjectType)_cellObj.ObjectType)
                    {
                        case KingdomCellObjectType.SatelliteCity:
                            _attackerUserId = _cellObj.SatelliteData.SiegeData.StartedBy.UserId;
                            _defenderUserId = _cellObj.SatelliteData.Owner;
                            break;
                    }

                    // For a neutral city the owner is null, so only the attacker is requested and
                    // the NPC panel stands in for the defender.
                    if (_defenderUserId != null)
                    {
                        Rpc.GetUserInfo(_defenderUserId)
                           .Then(info =>
                           {
                               if (version != _updateVersion)
                                   return;
                               _defenderInfo = null;
                               if (info != null)
                               {
                                   _defenderInfo = info;
                                   FillInfoPanels();
                               }
                           });
                    }
                    if (_attackerUserId != null)
                    {
                        Rpc.GetUserInfo(_attackerUserId)
                           .Then(info =>
                           {
                               if (version != _updateVersion)
                                   return;
                               _attackerInfo = null;
                               if (info != null)
                               {
                                   _attackerInfo = info;
                                   FillInfoPanels();
                               }
                           });
                    }
                }
            }
        }        

        /// <summary>
        /// Does nothing until attacker info is present. A defender reply that arrives first is
        /// stored and shown once the attacker reply calls this. Without defender info, the NPC
        /// panel shows the city at its object level.
        /// </summary>
        void FillInfoPanels()
        {
            if (_attackerInfo != null)
            {
                // The defender panel gets the opposite flag, so at most one side is marked as the
                // player's own.
                var isMySiege = IsMeOrSameClan(_attackerInfo);
                _attackerInfoPanel.Init(_attackerInfo, isMySiege, BattleState.Attacker.GetLocalization());
                if (_defenderInfo != null)
                    _defenderInfoPanel.Init(_defenderInfo, !isMySiege, BattleState.Defender.GetLocalization());
                else
                    _npcInfoPanel.Init(null, KingdomCellObjectType.SatelliteCity, _cellObj.ObjectLevel, _location, true, BattleState.Defender.GetLocalization(), true);

                RebindAll();
            }
        }

        /// <summary>
        /// Decides which siege side belongs to the player: either the player's own user id or any
        /// member of the player's alliance.
        /// </summary>
        public bool IsMeOrSameClan(UserInfoCropped userInfo) => Game.State.IsPlayer(userInfo.UserId) || IsMeOrSameAlliance(userInfo);
        public bool IsMeOrSameAlliance(UserInfoCropped info) => info != null && Game.State.AlliancesManager.IsMyAlliance(info.AllianceInfo);
    }
}
