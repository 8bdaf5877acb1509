/*
 * Shows the upgrade window for one hero talent: its icon, description, level out of max, boost at
 * the current and next level, the skill points left, and any talent prerequisites that are not
 * met. ActivateCore finds the talent descriptor from either a plain talent id or a
 * TalentRequirement. UpdateAndRebind then reads the current level, lists the failed talent
 * requirements and rebinds every bindable property. While open, the tab listens for talent changes
 * and refreshes itself when the shown talent changes. Upgrade only sends the request, and the
 * refresh comes through that listener.
 */
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class Hero_SkillUpgradeTab : AnItemsTab
    {
        [Bindable]
        private AsyncSprite Icon
        {
            get { return IconPreloader.LoadIcon(_skillDescriptor); }
        }

        [Bindable]
        private string Description
        {
            get { return _skillDescriptor.GetLocalizedDescription(); }
        }

        [Bindable]
        private string Level
        {
            get { return string.Format(ScriptLocalization.LevelOfMax, _skillLevel, _skillDescriptor.MaxLevel); }
        }

        [Bindable]
        private string RequirementsTitle
        {
            // Empty at max level, because there is no next level to describe. Otherwise it names
            // the next level, so a talent at level 3 shows the conditions for level 4.
            get { return IsMaxLevel ? string.Empty : string.Format(ScriptLocalization.UpgradeCondition_Hint2, (_skillLevel + 1)); }
        }

        [Bindable]
        private string UpgradeTitle
        {
            get { return IsMaxLevel ? ScriptLocalization.SkillUpgradedToMax : string.Format(ScriptLocalization.SkillUpgradeText, (_skillLevel + 1)); }
        }

        [Bindable]
        private string SkillPoints
        {
            // Points come from one of two inventory pools chosen by the talent's visual group:
            // Hero talents use HeroSkillPoints, and every other group uses
            // HeroSkillPointsInvaders.
            get { return (_skillDescriptor.VisualGroup == HeroTalentVisualGroup.Hero) ? Flibustiers.Client.Assets.System.Core.Game.State.Inventory.HeroSkillPoints.Count.ToString() : Flibustiers.Client.Assets.System.Core.Game.State.Inventory.HeroSkillPointsInvaders.Count.ToString(); }
        }

        [Bindable]
        private string CurrentLevelBonus
        {
            get
            {
                // Boosts grow linearly and only the first boost of the descriptor is used: its
                // per-level value is multiplied by the level, so 5 per level at level 3 gives 15.
                SimpleBoostValue boost = new SimpleBoostValue
                {
                    Kind = _skillDescriptor.Boosts[0].Kind,
                    Value = (_skillDescriptor.Boosts[0].Value * (uint)_skillLevel)
                };
                return boost.GetStringValue();
            }
        }

        [Bindable]
        private string NextLevelBonus
        {
            get
            {
                // At max level there is no next step, so the label is blank.
                if (IsMaxLevel)
                {
                    return string.Empty;
                }

                SimpleBoostValue boost = new SimpleBoostValue
                {
                    Kind = _skillDescriptor.Boosts[0].Kind,
                    Value = (_skillDescriptor.Boosts[0].Value * (uint)(_skillLevel + 1))
                };
                return boost.GetStringValue();
            }
        }

        [Bindable]
        private string Bonus
        {
            get
            {
                // Shows the current total plus one more step, for example "15 + 5". At max level
                // it shows only the total.
                SimpleBoostValue boost = new SimpleBoostValue
                {
                    Kind = _skillDescriptor.Boosts[0].Kind,
                    Value = (_skillDescriptor.Boosts[0].Value * (uint)_skillLevel)
                };
                SimpleBoostValue stepBoost = new SimpleBoostValue
                {
                    Kind = _skillDescriptor.Boosts[0].Kind,
                    Value = (_skillDescriptor.Boosts[0].Value)
                };
                return IsMaxLevel ? boost.GetStringValue() : $"{boost.GetStringValue()} + {stepBoost.GetStringValue()}";
            }
        }

        [Bindable]
        private float CurrentLevelBonusValue
        {
            get
            {
                // Fill fraction for the current-level bar: the current total divided by the total
                // at max level. With 5 per level at level 3 of 10, that is 15 / 50 = 0.3.
                return new SimpleBoostValue
                {
                    Kind = _skillDescriptor.Boosts[0].Kind,
                    Value = (_skillDescriptor.Boosts[0].Value * (uint)_skillLevel)
                }.Value / (_skillDescriptor.Boosts[0].Value * 1f * _skillDescriptor.MaxLevel);
            }
        }

        [Bindable]
        private float NextLevelBonusValue
        {
            get
            {
                // The next-level bar is full (1) at max level. Otherwise it is level + 1 over max,
                // so level 3 of 10 gives 0.4.
                return IsMaxLevel ? 1 : new SimpleBoostValue
                {
                    Kind = _skillDescriptor.Boosts[0].Kind,
                    Value = (_skillDescriptor.Boosts[0].Value * (uint)(_skillLevel + 1))
                }.Value / (_skillDescriptor.Boosts[0].Value * 1f * _skillDescriptor.MaxLevel);
            }
        }

        [Bindable]
        private bool IsEnoughSkillPoint
        {
            // Chooses the pool the same way as SkillPoints and is true while at least one point is
            // left.
            get { return _skillDescriptor.VisualGroup == HeroTalentVisualGroup.Hero ? Flibustiers.Client.Assets.System.Core.Game.State.Inventory.HeroSkillPoints.Count != 0 : Flibustiers.Client.Assets.System.Core.Game.State.Inventory.HeroSkillPointsInvaders.Count != 0; }
        }

        [Bindable]
        private bool IsMaxLevel
        {
            // Blanks the next-level texts and fills the next-level bar.
            get { return _skillLevel == _skillDescriptor.MaxLevel; }
        }

        [Bindable]
        private float SliderLevel
        {
            get
            {
                return _skillLevel;
            }
        }

        [Bindable]
        private float SliderMaxLevel
        {
            get
            {
                return _skillDescriptor.MaxLevel;
            }
        }

        [Bindable]
        private bool AreRequirementsSatisfied
        {
            get { return _areRequirementsSatisfied; }
        }

        [SerializeField]
        private GenericBindableWidget _requirementItemPrefab;

        [HideInInspector]
        public HeroTalentDescriptor SkillDescriptor
        {
            get { return _skillDescriptor; }
        }

        private HeroTalentDescriptor _skillDescriptor;
        /// <summary>
        /// Level requested by the caller when the tab was opened from a requirement, or -1 when
        /// opened by talent id, so that a current level of zero or more never triggers the
        /// auto-close in UpdateAndRebind.
        /// </summary>
        private int _skillRequirementLevel;
        private int _skillLevel;
        /// <summary>
        /// Result of the last ShowRequirements run.
        /// </summary>
        private bool _areRequirementsSatisfied;

        public void Open(string heroSkillId)
        {
            OpenWindow(heroSkillId);
        }

        /// <summary>
        /// Passes the requirement through as activation data so the window can close itself once
        /// that level is reached.
        /// </summary>
        public void Open(TalentRequirement talentRequirement)
        {
            OpenWindow(talentRequirement);
        }

        protected override void ActivateCore(object data)
        {
            // data is either a TalentRequirement or an object whose ToString gives the talent id,
            // such as the string from Open(string).
            TalentRequirement castedData = data as TalentRequirement;

            if (castedData != null)
            {
                _skillDescriptor = Flibustiers.Client.Assets.System.Core.Game.Data.GetDescriptorForTalent(castedData.TalentId);
                _skillRequirementLevel = castedData.Level;
            }
            else
            {
                _skillDescriptor = Flibustiers.Client.Assets.System.Core.Game.Data.GetDescriptorForTalent(data.ToString());
                _skillRequirementLevel = -1;
            }

            // Unknown talent: stop before binding, setting the title or subscribing.
            if (_skillDescriptor == null)
            {
                return;
            }

            UpdateAndRebind();

            ParentWindow.SetLocalizedTitle(_skillDescriptor.GetLocalizedName());

            // Registered with the tab's Lifetime; every talent change is filtered in
            // UpdateInfoOnTalentChanged.
            Flibustiers.Client.Assets.System.Core.Game.State.HeroSkills.ListenResearchesChange(Lifetime, UpdateInfoOnTalentChanged);
        }

        private void UpdateAndRebind()
        {
            // The level is read again from hero skill state on every refresh, not kept from
            // activation.
            _skillLevel = Flibustiers.Client.Assets.System.Core.Game.State.HeroSkills.GetCurrentTalentLevel(_skillDescriptor.TalentId);

            // Example: a prerequisite link opened "talent X, level 2". Once X reaches level 2 the
            // condition is met, so the window closes and nothing is rebound.
            if (_skillLevel == _skillRequirementLevel)
            {
                ParentWindow.CloseSelf();
                return;
            }

            ShowRequirements();
            RebindAll();
        }

        private void UpdateInfoOnTalentChanged(HeroTalentWithLevel changedTalent)
        {
            if (changedTalent.TalentId == _skillDescriptor.TalentId)
            {
                UpdateAndRebind();
                RaisePropertyChanged(nameof(Level));
            }
        }

        private void ShowRequirements()
        {
            // Validates against the current time, then keeps only TalentRequirement failures;
            // other requirement kinds are ignored here.
            ValidationResult checkResult = Flibustiers.Client.Assets.System.Core.Game.RequirementsManager.ValidateTalentRequirements(_skillDescriptor.TalentId, Flibustiers.Client.Assets.System.Core.Game.TimeSource.Now);
            IRequirement[] failedRequirementsForTalent = checkResult.FailedRequirements.Where(req => req is TalentRequirement).ToArray();
            if (failedRequirementsForTalent.Length > 0)
            {
                _areRequirementsSatisfied = false;
                // Fills the list with one widget per failed talent requirement, each filled by
                // SetRequirementsWidget.
                RefillItems<GenericBindableWidget, IRequirement>(_requirementItemPrefab, failedRequirementsForTalent, SetRequirementsWidget);
            }
            else
            {
                _areRequirementsSatisfied = true;
            }
        }

        private void SetRequirementsWidget(GenericBindableWidget prefab, IRequirement requirement)
        {
            TalentRequirement talentRequirement = requirement as TalentRequirement;
            if (talentRequirement != null)
            {
                HeroTalentDescriptor talentDescriptor = Flibustiers.Client.Assets.System.Core.Game.Data.GetDescriptorForTalent(talentRequirement.TalentId);
                prefab.SetValue("Icon", IconPreloader.LoadIcon(talentDescriptor));
                prefab.SetValue("Level", string.Format(ScriptLocalization.LevelWithNum, talentRequirement.Level));
                prefab.SetValue("Name", talentDescriptor.GetLocalizedName());
                // Clicking a prerequisite opens this same upgrade tab for that talent, passing the
                // requirement so that window closes itself once the required level is reached.
                prefab.Click += () => Flibustiers.Client.Assets.System.Core.Game.UI.GetTab<Hero_SkillUpgradeTab>(WindowId.HeroSkillsUpgrade).Open(talentRequirement);
            }
        }

        public void Upgrade()
        {
            // Sends the master-talent request for the shown talent; the level shown changes only
            // when the talent-change listener fires.
            Flibustiers.Client.Assets.System.Core.Game.Rpc.MasterTalent(new TalentId {Id = _skillDescriptor.TalentId});
        }
    }
}
