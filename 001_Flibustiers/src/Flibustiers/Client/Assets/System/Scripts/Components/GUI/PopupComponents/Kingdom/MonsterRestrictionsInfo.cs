/*
 * Panel explaining why the hero cannot attack the monster at a location. Init stores the location,
 * subscribes to march, research and hero changes, and runs the march prerequisite validator; each
 * relevant change reruns it and rebinds. The bound properties pick one of three displays from the
 * failed prerequisite list: a single monster-level failure with a research to learn, a single
 * other failure with its own caption and description, or a full list handed to the base class
 * through GetRestrictions. Init assigns _location first because validation reads the cell there.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem.MarchRequirements;
using System.Collections.Generic;
using System.Linq;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
    public class MonsterRestrictionsInfo : RestrictionsInfo, IMapObjectContent
    {
        ResearchDescriptor _failedPrerequestResearch;
        KingdomLocation _location;
        MarchPrerequisitesSatisfied _marchPrerequisites;
        /// <summary>
        /// The last march count seen, used to skip march events that do not change the count passed
        /// to the validator.
        /// </summary>
        int _selfMarches;

        [Bindable]
        public bool HaveKnowledge
        {
            get
            {
                // True only when exactly one prerequisite failed and it is MonsterLevelTooHigh.
                // Two failures, even if one of them is MonsterLevelTooHigh, show the full list
                // instead.
                return HaveRestrictions && _marchPrerequisites.FailedPrerequisitesID.Count == 1
                    && _marchPrerequisites.FailedPrerequisitesID.Contains(FailedMarchPrerequisitesId.MonsterLevelTooHigh);
            }
        }

        [Bindable]
        public bool ShowAllRestrictions
        {
            get { return HaveRestrictions && _marchPrerequisites.FailedPrerequisitesID.Count > 1; }
        }

        [Bindable]
        public bool HaveRestrictions
        {
            // With no validation result yet, nothing counts as restricted.
            get { return _marchPrerequisites != null && !_marchPrerequisites.Result; }
        }

        [Bindable]
        public string RestrictionCaption
        {
            get
            {
                if (!HaveRestrictions)
                    return string.Empty;
                else
                {
                    // The list view uses one shared caption. A single failure uses the key made
                    // from the failed id's name followed by "_caption".
                    if (ShowAllRestrictions)
                        return ScriptLocalization.monster_attack_restrictions;
                    else
                        return ScriptLocalization.Get(_marchPrerequisites.FailedPrerequisitesID.First() + "_caption");
                }
            }
        }

        [Bindable]
        public string RestrictionDescription
        {
            get
            {
                var cellObject = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);

                // Returns empty for a missing cell, for no restrictions, or for the list view;
                // only the single-failure views get a description.
                if (cellObject == null || !HaveRestrictions || ShowAllRestrictions)
                    return string.Empty;
                else
                {
                    // In the monster-level case, the "_description" text takes as its argument the
                    // name of the research that unlocks the monster's level.
                    if (HaveKnowledge)
                        return string.Format(ScriptLocalization.Get(_marchPrerequisites.FailedPrerequisitesID.First() + "_description"), _failedPrerequestResearch.GetLocalizedName());
                        
                    else
                        return ScriptLocalization.Get(_marchPrerequisites.FailedPrerequisitesID.First() + "_description");
                }
            }
        }

        public void Init(KingdomLocation location, Lifetime lifetime)
        {
            gameObject.SetActive(true);
            _location = location;
            Subscribe(lifetime);
            UpdateOnDataChanged();
            // The count is recorded after the first validation, so only later changes to it rerun
            // the validator.
            _selfMarches = Game.State.MapManager.Context.UserMarches.Count;
            MakeBindReadyAndRebindAll();
        }

        protected override void Subscribe(Lifetime lifetime)
        {
            Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(lifetime, OnMarchChanged);
            Game.State.ResearchLab.ListenResearchesChange(lifetime, OnResearchChanged);
            Game.State.Hero.ListenHeroChange(lifetime, OnHeroChanged);
        }

        void OnMarchChanged(MarchInfo marchInfo)
        {
            // Because counts are compared, a march event that leaves the number of marches
            // unchanged does not revalidate.
            if (_selfMarches != Game.State.MapManager.Context.UserMarches.Count)
            {
                _selfMarches = Game.State.MapManager.Context.UserMarches.Count;
                UpdateOnDataChanged();
            }
        }

        void OnResearchChanged(ResearchInfo research)
        {
            // Only a research leaving InProgress, once its level is learned, triggers
            // revalidation; a research just started changes no prerequisite.
            if (research.State == ResearchState.Completed)
                UpdateOnDataChanged();
        }

        void OnHeroChanged(HeroInfo hero)
        {
            UpdateOnDataChanged();
        }

        void UpdateOnDataChanged()
        {
            // The validator takes the monster cell data, the hero, the boosts and the current
            // march count. Each call replaces the previous result.
            _marchPrerequisites = MarchPrerequisitesValidator.ValidateHeroOnMonsterAttackPrerequisites(Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location).Data, Game.State.Hero.Provider, Game.State.BoostsBag, Game.State.MapManager.Context.UserMarches.Count);
            if (HaveKnowledge)
            {
                var monster = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
                // Maps the monster's level to the research that unlocks it. Both the description
                // and UpgradeKnowledge use this research.
                _failedPrerequestResearch = Data.GetDescriptorForResearch(Data.GetResearchIdForMonsterUnlock(monster.Data.ObjectLevel));
            }
            else if (ShowAllRestrictions)
                UpdateRestrictions();
            RebindAll();
        }

        protected override Dictionary<string, bool> GetRestrictions()
        {
            // Each failed id becomes a key marked false. Dictionary.Add throws if the same id
            // appears twice.
            var dict = new Dictionary<string, bool>();
            foreach (var restriction in _marchPrerequisites.FailedPrerequisitesID)
                dict.Add(restriction.ToString(), false);
            return dict;
        }

        public void UpgradeKnowledge()
        {
            // Uses the research that UpdateOnDataChanged stored in the monster-level case.
            UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(_failedPrerequestResearch.ResearchId);
        }
    }
}
