/*
 * Decides when the town's top panel shows a flag pointing at the recommended quest, and notifies
 * subscribers through a signal whenever that decision changes. ValidateQuestFlag is the single
 * entry point. It hides the flag when there is no quest, when a UI controller is active, or when
 * the quest's action is already under way. Otherwise it starts a cycle on the panel that waits
 * three seconds, shows the flag for fifteen, then hides it. Each cycle owns a child lifetime that
 * carries the coroutine and a change listener chosen by the quest's trigger, and those listeners
 * call ValidateQuestFlag again. Ending that lifetime is how a cycle is cancelled before a new one
 * starts.
 */
using System;
using System.Collections;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class TownTopQuestFlag
    {
        /// <summary>
        /// Fired on every visibility change except the one made by HideFlag; it is bound to the
        /// outer lifetime passed to the constructor.
        /// </summary>
        private readonly Signal _onChanged;
        private readonly Lifetime _lifetime;
        private readonly MonoBehaviour _townTopUIPanel;

        /// <summary>
        /// Starts as true, so a first validation with an acceptable quest leaves the flag shown
        /// without starting a cycle; only an invalid state switches it to false and enables the
        /// timed cycle.
        /// </summary>
        private bool _showQuestFlag = true;

        /// <summary>
        /// Child of _lifetime for the current show cycle; null when no cycle is running.
        /// </summary>
        private LifetimeDefinition _questFlagLifetime;

        public TownTopQuestFlag(Lifetime lifetime, MonoBehaviour townTopUIPanel)
        {
            _lifetime = lifetime;
            _townTopUIPanel = townTopUIPanel;
            _onChanged = new Signal(lifetime);
        }

        public bool ShowQuestFlag => _showQuestFlag;
        
        public void SubscribeOnChanged(Lifetime lifetime, Action listener)
        {
            _onChanged.Subscribe(lifetime, listener);
        }

        public void ValidateQuestFlag()
        {
            var quest = Game.State.Quests.RecommendedQuest;
            var isShowQuestWindow = UI.Manager.HasActiveController;
            
            // While the flag is shown, only hiding is possible; a still-valid quest leaves it as
            // it is.
            if (_showQuestFlag)
            {
                if (quest == null || isShowQuestWindow || !IsValidQuest(quest))
                {
                    TerminateQuestFlagLifetime();
                    _showQuestFlag = false;
                    _onChanged.Fire();
                }
            }
            else
            {
                // IsValidQuest returns false for a null quest, so quest is non-null inside the
                // branch below.
                var isValidQuest = IsValidQuest(quest);
                if (isValidQuest && !isShowQuestWindow)
                {
                    // Cancels any earlier cycle first, so a repeated call, such as one from a
                    // listener during the three-second delay, restarts the delay instead of
                    // running two coroutines.
                    TerminateQuestFlagLifetime();
                    _questFlagLifetime = Lifetimes.Define(_lifetime, null);
                    // StartCoroutine cannot run on an inactive panel; in that case the lifetime is
                    // created with no coroutine or listener, and the flag stays hidden until a
                    // later call.
                    if (_townTopUIPanel.isActiveAndEnabled)
                    {
                        var coroutine = _townTopUIPanel.StartCoroutine(DelayShowQuestFlag());
                        // Re-validates when the state the quest watches changes, so the flag can
                        // hide once the matching build, research or training starts; other
                        // triggers get no listener.
                        switch (quest.TriggerAction)
                        {
                            case QuestTrigger.BuildUpgrade:
                                Game.State.City.ListenCityCellChange(_questFlagLifetime.Lifetime, (arg1, arg2) => ValidateQuestFlag());
                                break;
                            case QuestTrigger.ResearchUpgrade:
                                Game.State.ResearchLab.ListenResearchesChange(_questFlagLifetime.Lifetime, _ => ValidateQuestFlag());
                                break;
                            case QuestTrigger.TroopsTrain:
                                Game.State.UserArmy.ListenArmyChange(_questFlagLifetime.Lifetime, _ => ValidateQuestFlag());
                                break;
                        }
                        // Ties the coroutine to the cycle lifetime, so TerminateQuestFlagLifetime
                        // also stops the timer.
                        _questFlagLifetime.Lifetime.AddAction(() => _townTopUIPanel.StopCoroutine(coroutine));
                    }
                }
                else
                {
                    TerminateQuestFlagLifetime();
                }
            }
        }

        /// <summary>
        /// Hides without firing _onChanged, so subscribers are not told about this change.
        /// </summary>
        public void HideFlag()
        {
            TerminateQuestFlagLifetime();
            _showQuestFlag = false;
        }

        private void TerminateQuestFlagLifetime()
        {
            if (_questFlagLifetime != null)
            {
                _questFlagLifetime.Terminate();
                _questFlagLifetime = null;
            }
        }

        /// <summary>
        /// Shows the flag after 3 seconds and hides it 15 seconds later, firing the signal at both
        /// steps; afterwards _showQuestFlag is false, so the next ValidateQuestFlag call can start
        /// a new cycle.
        /// </summary>
        private IEnumerator DelayShowQuestFlag()
        {
            yield return new WaitForSeconds(3f);
            _showQuestFlag = true;
            _onChanged.Fire();
            yield return new WaitForSeconds(15f);
            _showQuestFlag = false;
            _onChanged.Fire();
        }

        /// <summary>
        /// Returns true when the quest's trigger action is not already in progress; returns false
        /// for a null quest, an unhandled trigger, a build quest without a building, or a training
        /// quest without a unit id.
        /// </summary>
        private bool IsValidQuest(QuestDescriptor quest)
        {
            var result = false;

            if (quest != null)
            {
                switch (quest.TriggerAction)
                {
                    case QuestTrigger.BuildUpgrade:
                        var building = quest.TriggerBuilding;
                        if (building != null)
                        {
                            var cellsWithBuilding = Game.State.City.GetAllBuildings();
                            // Looks for a Repointed cell of the same building type one level below
                            // the quest target; for a target of level 3, a Repointed cell at level
                            // 2 makes the quest invalid.
                            var cell = cellsWithBuilding.Find(b => b.State == BuildingCellState.Repointed &&
                                                                   b.Building.BuildingType == building.BuildingType &&
                                                                   b.Building.Level + 1 == building.Level);
                            result = cell == null;
                        }
                        break;
                    case QuestTrigger.ResearchUpgrade:
                        var activeResearch = Game.State.ResearchLab.ActiveResearch;
                        var researchInfo = quest.TriggerTech;
                        // Any missing piece, or research not in the Upgrades state, counts as
                        // valid; only an upgrade of the same research to exactly the quest's level
                        // makes it invalid.
                        if (activeResearch != null && researchInfo != null && activeResearch.Research != null &&
                            activeResearch.State == ResearchState.Upgrades)
                        {
                            result = !(researchInfo.ResearchId == activeResearch.Research.ResearchId &&
                                     researchInfo.Level == activeResearch.Research.Level + 1);
                        }
                        else
                            result = true;
                        break;
                    case QuestTrigger.TroopsTrain:
                        if (!string.IsNullOrEmpty(quest.TriggerUnitId))
                        {
                            var triggerUnitKind = new ItemId(quest.TriggerUnitId).Kind.ToCombatUnitKind();
                            var train = Game.State.UserArmy.Training;
                            // A null or empty queue, or one with a null entry or unit type, falls
                            // through to result = true.
                            if (train != null && train.Count != 0)
                            {
                                if(train.All(l => l != null && l.CombatUnitType != null))
                                {
                                    var triggerCount = quest.TriggerCount;
                                    var hasMatchingTraining = false;
                                    foreach(var troop in train)
                                    {
                                        // Invalid when any queued batch of the same unit kind has
                                        // at least TriggerCount units; with TriggerCount 50, a
                                        // batch of 40 leaves the quest valid.
                                        if(troop.CombatUnitType.Kind == triggerUnitKind && troop.Amount >= triggerCount)
                                        {
                                            hasMatchingTraining = true;
                                            break;
                                        }
                                    }
                                    result = !hasMatchingTraining;
                                    // Leaves the switch so the result = true below does not
                                    // overwrite the computed value.
                                    break;
                                }
                            }
                            result = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            return result;
        }
    }
}
