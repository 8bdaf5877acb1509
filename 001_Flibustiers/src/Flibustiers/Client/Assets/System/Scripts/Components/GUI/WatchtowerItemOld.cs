/*
 * Exposes one watchtower entry to the binding system as read-only properties computed from a
 * WatchTowerObject: image, level, distance, owner, monster data and generator kind. It also
 * provides actions that open popups or army tabs for the entry's location. Init stores the object
 * and rebinds, so the properties can only be read after Init. Before the monster popup opens, a
 * missing grid cell is written into the current kingdom grid.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class WatchtowerItemOld : APropertyBindableBehaviour
    {
        private WatchTowerObject _watchTowerObj;

        [Bindable]
        public AsyncSprite Image => GetMapObjectImage();

        [Bindable]
        public string Level => _watchTowerObj.ObjectLevel.ToString();

        [BindableDesc("Distance: {0} km")]
        [Bindable]
        private string Distance(string localeID)
        {
            // The localized text is the format string; the distance from the user's location is
            // cast to int, so 12.9 becomes 12.
            return string.Format(
                I2.Loc.ScriptLocalization.Get(localeID),
                (int)Game.State.MapManager.Context.User.Location.DistanceTo(Location)
            );
        }

        [Bindable]
        public string LocationText => _watchTowerObj.Location.ToTagString();

        [Bindable]
        public KingdomLocation Location => _watchTowerObj.Location;

        /// <summary>
        /// False only for monsters; the owner properties below read UserInfo, which is null when
        /// the cell has no owner.
        /// </summary>
        [Bindable]
        public bool CanHaveOwner => _watchTowerObj.ObjectType != (int)KingdomCellObjectType.Monster;

        [Bindable]
        public bool HasOwner => _watchTowerObj.UserInfo != null;

        private UserInfoCropped Owner => _watchTowerObj.UserInfo;

        [Bindable]
        public AsyncSprite UserAvatar => HasOwner ? IconPreloader.LoadAvatar(Owner.UserAvatarInfo, false) : null;

        [Bindable]
        public string UserName => HasOwner ? Owner.UserName : string.Empty;

        /// <summary>
        /// A null AllianceInfo passes a null id to IsMyAlliance.
        /// </summary>
        [Bindable]
        public bool SameAlliance => HasOwner && Game.State.AlliancesManager.IsMyAlliance(Owner.AllianceInfo?.AllianceId);

        [Bindable]
        public string MonsterName =>
            I2.Loc.ScriptLocalization.Get(Game.Data.GetMonsterKindStr(_watchTowerObj.MonsterKindId));

        /// <summary>
        /// Current health divided by the full health of this monster kind at this level; it feeds
        /// both the bar and the percent text.
        /// </summary>
        [Bindable]
        public float MonsterHealthProgress => _watchTowerObj.MonsterHealth
                                              / Game.Data.GetMonsterDescriptor(
                                                  _watchTowerObj.MonsterKindId,
                                                  _watchTowerObj.ObjectLevel
                                              ).Health;

        [Bindable]
        public string MonsterHealth => MonsterHealthProgress.ToPersentString();

        /// <summary>
        /// Empty for any non-monster object; monsters get the remaining-time text for their kind.
        /// </summary>
        [Bindable]
        public string RemainTime => _watchTowerObj.ObjectType != (int)KingdomCellObjectType.Monster
            ? string.Empty
            : Game.State.EventsCalendarManager.GetRemindMonsterTimeStr(_watchTowerObj.MonsterKindId);

        /// <summary>
        /// Returned as Enum, with ReturnType naming the real enum type for the binding.
        /// </summary>
        [Bindable(ReturnType = typeof(KingdomCellGeneratorType))]
        public Enum GeneratorType => (KingdomCellGeneratorType)_watchTowerObj.GeneratorKind;

        [Bindable]
        public string ReourceAmount => _watchTowerObj.ResourcesAmount.ToResourceString(false);

        /// <summary>
        /// Attack is offered only for owned cells outside the player's alliance.
        /// </summary>
        [Bindable]
        public bool CanAttack => HasOwner && !SameAlliance;

        public void Init(WatchTowerObject watchTowerObj)
        {
            _watchTowerObj = watchTowerObj;
            // Runs after the object is stored, since every bindable property reads it.
            MakeBindReadyAndRebindAll();
        }

        public void ShowUserInfo()
        {
            // Requires HasOwner, because Owner is null otherwise.
            Owner.ShowInfo();
        }

        public void ShowMonsterInfo()
        {
            CheckAndSetupCellObject();
            Game.UI.OpenPopup(PopupId.MonsterPopUp, _watchTowerObj.Location);
        }

        public void Attack()
        {
            var armyTab = Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy, 0);
            armyTab.OpenAttack(_watchTowerObj.Location);
        }

        public void Spy()
        {
            var armyTab = Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy, 0);
            armyTab.OpenSpy(_watchTowerObj.Location);
        }

        /// <summary>
        /// The argument is ignored; the location is taken from the stored object.
        /// </summary>
        public void OnLocationClick(object obj)
        {
            _watchTowerObj.Location.Open();
        }

        private void CheckAndSetupCellObject()
        {
            // A record is built from the watchtower data only when the grid has no object at this
            // location; an existing grid entry is left as is.
            var unit = Game.State.MapManager.Context.CurrentKingdom.Grid.Get((Point)_watchTowerObj.Location);
            if (unit == null)
            {
                // The record copies the watchtower's fields; MarchId is null, and CityName is null
                // when there is no owner.
                var info = new KingdomCellObjectRpc
                {
                    CityAllianceId = _watchTowerObj.CityAllianceId,
                    ContextAllianceInfoCropped = _watchTowerObj.ContextAllianceInfo,
                    CityName = _watchTowerObj.UserInfo?.UserName,
                    GeneratorKind = _watchTowerObj.GeneratorKind,
                    MarchAllianceId = _watchTowerObj.MarchAllianceId,
                    MarchId = null,
                    MonsterHealth = _watchTowerObj.MonsterHealth,
                    MonsterKindId = _watchTowerObj.MonsterKindId,
                    ObjectLevel = _watchTowerObj.ObjectLevel,
                    ObjectType = _watchTowerObj.ObjectType
                };
                Game.State.MapManager.Context.CurrentKingdom.Grid.Update((Point)_watchTowerObj.Location, info, false);
            }
        }

        private AsyncSprite GetMapObjectImage()
        {
            switch ((KingdomCellObjectType)_watchTowerObj.ObjectType) {
                case KingdomCellObjectType.Monster:
                    return IconPreloader.LoadMonsterIcon(Game.Data.GetMonsterKindStr(_watchTowerObj.MonsterKindId));
                case KingdomCellObjectType.ResourceGenerator:
                    return IconPreloader.LoadResourceGeneratorPreview((KingdomCellGeneratorType)_watchTowerObj.GeneratorKind, _watchTowerObj.ObjectLevel);
                case KingdomCellObjectType.AllianceTemple:
                    // Examples: level 21 gives ceil(5.0) = 5, level 10 gives ceil(2.38) = 3, and
                    // level 1 gives ceil(0.24) = 1.
                    return IconPreloader.LoadIcon(BuildingType.Temple, Mathf.CeilToInt(_watchTowerObj.ObjectLevel / 21f * 5f));
            }
            // Other object types have no image.
            return null;
        }
    }
}
