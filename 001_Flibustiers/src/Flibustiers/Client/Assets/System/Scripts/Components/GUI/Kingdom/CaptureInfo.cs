/*
 * Fills the owner panel for one kingdom cell: owner name, city, influence, alliance, avatar and a
 * newbie warning. Init reads the cell, runs UpdateState and binds. It then listens for hero
 * changes and for cells added, updated or removed at this location. UpdateState keeps the grid
 * cell's data and asynchronously requests the cell info, taking the city owner or, if there is
 * none, the march owner, and rebinds when the answer arrives. Most text properties read as empty
 * unless ShowInfo holds and owner info has arrived.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.System.Core.Extensions;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Common = BelneVo.Flibustiers.Common;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class CaptureInfo : APropertyBindableBehaviour, IMapObjectContent
    {
        Common.Api.KingdomLocation _location;
        Common.Api.KingdomCellObjectRpc _cellObj;
        Common.Api.UserInfoCropped _userInfo;

        Lifetime _lifetime;

        [Bindable]
        public bool ShowInfo
        {
            // Owner info applies to village cities and to march cells that hold a march; it is
            // hidden for any other cell type, or when there is no cell.
            get
            {
                if (_cellObj == null) {
                    return false;
                }

                if (_cellObj.ObjectType == Common.Api.ContentTypes.MapCellType.VillageCity) {
                    return true;
                }
                
                if (_cellObj.ObjectType == Common.Api.ContentTypes.MapCellType.MarchCell) {
                    return _cellObj.MarchId != null;
                }

                return false;
            }
        }

        [Bindable]
        public string PlayerName
        {
            get { return !ShowInfo || _userInfo == null ? string.Empty : _userInfo.UserName; }
        }

        [Bindable]
        public string CityName
        {
            get { return !ShowInfo || _userInfo == null ? string.Empty : _userInfo.CityName; }
        }

        [Bindable]
        public string PowerText
        {
            get { return !ShowInfo || _userInfo == null ? string.Empty : _userInfo.Influence.ToCommaString(); }
        }

        [Bindable]
        public string Alliance
        {
            get {
				return !ShowInfo || _userInfo == null || _userInfo.AllianceInfo == null ? string.Empty : _userInfo.AllianceInfo.GetNameWithTag();
            }
        }

        [Bindable]
        public bool HasAlliance 
        {
            get { return ShowInfo && _userInfo != null && _userInfo.AllianceInfo != null; }
        }

        [Bindable]
        public string Statistic
        {
            get { return string.Empty; }
        }

        [Bindable]
        public string Captured
        {
            // Marches get the captured-by label; cities, and the hidden state, get the player-info
            // label followed by a colon.
            get { return ShowInfo && _cellObj.ObjectType != Common.Api.ContentTypes.MapCellType.VillageCity ? I2.Loc.ScriptLocalization.Get("Captured_by") : string.Format("{0}:", I2.Loc.ScriptLocalization.Get("PlayerInfo")); }
        }

        [Bindable]
        public AsyncSprite Icon
        {
            // The avatar is loaded through the icon preloader on every read once owner info is
            // known.
            get { return !ShowInfo || _userInfo == null ? null : IconPreloader.LoadAvatar(_userInfo, false); }
        }

        [Bindable]
        public Common.Api.UserInfoCropped UserInfo
        {
            // Exposed only when the owner has an fb social id; otherwise null.
            get { return HaveSocialId ? _userInfo : null; }
        }

        [Bindable]
        AllianceBanner UserAllianceBunner
        {
            get { return ShowInfo && _userInfo != null && _userInfo.AllianceInfo != null ? _userInfo.AllianceInfo.AllianceBanner : null; }
        }

        [Bindable]
        public bool HaveSocialId
        {
            get {
                // Looks for an fb entry in the owner's social id list and falls back to the
                // SocialId prefix.
                return ShowInfo && _userInfo != null && (_userInfo.GetSocialIdsIndex("fb", false) >= 0 || _userInfo.SocialId.StartsWith("fb"));
            }
        }

        [Bindable]
        public bool ShowAvatar
        {
            // Because && binds before ||, this reads as (HaveSocialId with a UserInfo) or any
            // loaded icon.
            get { return HaveSocialId && UserInfo != null || Icon != null; }
        }

        [Bindable]
        public bool ShowNewbieWarning 
        {
            get { 
                // Warns when the target is outside the player's alliance, is level 6 or lower, and
                // the player's highest Citadel is above level 6.
                return _cellObj != null
                    && !Game.State.AlliancesManager.IsMyAlliance(_cellObj.ContextAllianceInfoCropped)
                    && _cellObj.ObjectLevel <= 6
                    && Game.State.City.GetMaxLevelBuildingByType(BuildingType.Citadel).Level > 6;                    
            }
        }

        public void Init(Common.Api.KingdomLocation location, Lifetime lifetime)
        {
            _lifetime = lifetime;
            gameObject.SetActive(true);
            _location = location;

            var cellObj = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            _cellObj = cellObj == null ? null : cellObj.Data;
            
            UpdateState();

            MakeBindReadyAndRebindAll();

            // Listeners are attached after the first bind, and all of them lead into UpdateState.
            Game.State.Hero.ListenHeroChange(lifetime, OnHeroChanged);
            // Added cells come with a second argument that is ignored, so they take the same path
            // as updates.
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellAdded(lifetime, (mapCell, b) => OnCellObjChanged(mapCell));
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellUpdated(lifetime, OnCellObjChanged);
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellRemoved(lifetime, OnCellObjRemoved);
        }

        void OnHeroChanged(HeroInfo hero)
        {
            UpdateState();
        }

        void OnCellObjChanged(global::Map.Objects.MapCell mapCell)
        {
            // Grid events cover every cell; only this location triggers a refresh.
            if (mapCell.IsLocation(_location))
            {
                UpdateState();
            }
        }

        void OnCellObjRemoved(Point mapCell)
        {
            if (mapCell == _location)
            {
                UpdateState();
            }
        }

        void UpdateState()
        {
            // Both are cleared first, so a removed cell or a pending request leaves the panel
            // blank rather than stale.
            _cellObj = null;
            _userInfo = null;

            var gridCell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            if (gridCell != null)
            {
                _cellObj = gridCell.Data;

                // The request is bound to the Init lifetime. The callback clears the owner again
                // before picking the city owner, or else the march owner, so a null answer leaves
                // no owner.
                Game.State.MapManager.Context.CurrentKingdom.Info.Request(_lifetime, _location, info =>
                {
                    _userInfo = null;

                    if (info != null)
                    {
                        _userInfo = info.CityOwnerInfo ?? info.MarchOwnerInfo;
                    }

                    RebindAll();
                });

                return;
            }

            // No cell at the location, so no request will answer; rebind at once with everything
            // cleared.
            RebindAll();
        }

        public void ShowUserInfo()
        {
            _userInfo.ShowInfo();
        }
    }
}
