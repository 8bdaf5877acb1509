/*
 * Drives the HUD quests button: open and finished quest counters, a recommended-quest icon, a
 * one-line task text and a quest flag panel. The text line picks either the recommended quest or
 * the current campaign act's task, partly at random. It records the choice in _activeQuestType so
 * OpenActiveQuest opens the matching Quests tab. Daily-quest, quest, campaign and window
 * open/close events all lead to flag validation and a rebind. While the campaign tutorial is on,
 * the counters use only campaign numbers and both click handlers open the campaign window.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using BelneVo.Flibustiers.Common;
using Flibustiers.Client.System.Scripts;
using System.Linq;
using BelneVo.Flibustiers.Common.Utils;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    /// <summary>
    /// Controller for Quests button on Hud.
    /// </summary>
    public class HudButtonQuests : AHudControl
    {
        /// <summary>
        /// Quest type to open after click on the button in order of priority
        /// </summary>
        public enum QuestType
        {
            /// <summary>
            /// Campaign is 0 and SuggestedQuest is 1. OpenActiveQuest casts the value straight to a
            /// Quests tab index, so this order matters.
            /// </summary>
            Campaign,
            SuggestedQuest
        }
        /// <summary>
        /// Daily chest animation state  types.
        /// </summary>
        public enum DailyChestAnimationState
        {
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// Idle
            /// </summary>
            Idle,
            /// <summary>
            /// Opening
            /// </summary>
            Opening
        }

        /// <summary>
        /// Quests to do count.
        /// </summary>
        [Bindable]
        private string CountQuests
        {
            get { return CountQuestsNumber().ToString();}
        }

        [Bindable]
        private string CountFinishedQuests
        {
            get { return FinishedQuestsNumber().ToString(); }
        }

        [Bindable]
        private bool ShowCountQuests
        {
            get { return CountQuestsNumber() > 0; }
        }

        [Bindable]
        private bool ShowCountFinishedQuests
        {
            get { return FinishedQuestsNumber() > 0; }
        }

        [Bindable]
        private bool ShowQuestFlag
        {
            get
            {
                // False until Init has created the panel.
                return _flagPanel != null && _flagPanel.ShowQuestFlag;
            }
        }

        [Bindable]
        private AsyncSprite RecommendedQuestIcon
        {
            get
            {
                // Null when there is no recommended quest, which also makes ShowDefaultQuestIcon
                // true.
                return Game.State.Quests.RecommendedQuest != null ? IconPreloader.LoadIcon(Game.State.Quests.RecommendedQuest) : null;
            }
        }

        /// <summary>
        /// Set as a side effect of reading RecommendedQuestName; it holds Campaign (0), the default
        /// value, until then.
        /// </summary>
        private QuestType _activeQuestType;
        private TownTopQuestFlag _flagPanel;
        private System.Random _random = new System.Random();

        /// <summary>
        /// Recommended quest name.
        /// </summary>
        [Bindable]
        private string RecommendedQuestName
        {
            get
            {
                var recommendedQuestName = Game.State.Quests.RecommendedQuest != null ? Game.State.Quests.RecommendedQuest.GetLocalizedName().ToNoBreakSpaces() : string.Empty;
                // The suggested quest is assumed unless the campaign branch below takes over.
                _activeQuestType = QuestType.SuggestedQuest;

                // Next(0, 9) yields 0 to 8, and five of those nine values are even, so the
                // campaign is tried about 5 times in 9. It is always tried when there is no
                // recommended name or the tutorial is on.
                var rndCampaign = _random.Next(0, 9);
                if (rndCampaign % 2 == 0 || recommendedQuestName.IsNullOrEmpty() || Game.State.CampaignManager.IsTutorialEnabled())
                {
                    // A Rewarded act is skipped, and the recommended quest text stays.
                    if (Game.State.CampaignManager.CurrentAct != null && Game.State.CampaignManager.CurrentAct.Status != CampaignItemStatus.Rewarded)
                    {
                        var campaignTask = Game.State.CampaignManager.CurrentAct.GetShortTask();
                        // An empty short task falls back to the task of the act's first active
                        // quest.
                        if  (campaignTask.IsNullOrEmpty() && Game.State.CampaignManager.CurrentAct.ActiveQuests.Count > 0)
                            campaignTask = Game.State.CampaignManager.CurrentAct.ActiveQuests.First().GetTask();
                       
                        // During the tutorial the campaign task is used even when empty, so the
                        // line can be blank.
                        if (!campaignTask.IsNullOrEmpty() || Game.State.CampaignManager.IsTutorialEnabled())
                        {
                            recommendedQuestName = campaignTask;
                            _activeQuestType = QuestType.Campaign;
                        }
                    }
                }

                // Notifies the enum binding after _activeQuestType may have changed. Because the
                // choice is random, each rebind can switch the line and the target tab.
                RaisePropertyChanged("CurrentQuestActive");
                return recommendedQuestName;
            }
        }

        [Bindable(ReturnType = typeof(QuestType))]
        private Enum CurrentQuestActive
        {
            get { return _activeQuestType; }
        }

        [Bindable]
        private bool ShowDefaultQuestIcon
        {
            get
            {
                // Re-evaluates RecommendedQuestIcon, so this is true exactly when there is no
                // recommended quest.
                return RecommendedQuestIcon == null;
            }
        }

        [Bindable]
        private bool IsActCompleted
        {
            get
            {
                // Only a Completed act counts, not a Rewarded one, and both the state and the act
                // must exist.
                return Game.State.CampaignManager.State != null && Game.State.CampaignManager.CurrentAct != null && Game.State.CampaignManager.CurrentAct.Status == CampaignItemStatus.Completed;
            }
        }

        private int FinishedQuestsNumber()
        {
            // Example: 2 campaign quests, 3 regular quests and 1 daily quest completed gives 6.
            // During the tutorial the result is only 2.
            var allQuests = Game.State.CampaignManager.GetCompletedQuestsCount();

            if (!Game.State.CampaignManager.IsTutorialEnabled())
            {
                allQuests += Game.State.Quests.CompletedQuestsCount + Game.State.DailyQuests.TotalCountCompletedQuests;
            }

            return allQuests;
        }

        private int CountQuestsNumber()
        {
            // Only campaign tasks plus the daily quest total are counted; regular quests are not
            // added here.
            var allQuests = Game.State.CampaignManager.GetAllTasksCount();

            if (!Game.State.CampaignManager.IsTutorialEnabled())
            {
                allQuests += Game.State.DailyQuests.TotalCountQuests;
            }

            return allQuests;
        }

        /// <summary>
        /// Initializing.
        /// </summary>
        private void Init()
        {
            // The panel is created hidden and shows only after a validation.
            _flagPanel = new TownTopQuestFlag(_lifetime, this);

            _flagPanel.HideFlag();

            // A flag change raises only ShowQuestFlag instead of rebinding everything.
            _flagPanel.SubscribeOnChanged(_lifetime, () => RaisePropertyChanged("ShowQuestFlag"));
        }

        protected override void OnInitialize()
        {
            // Init must run first because the window subscriptions below bind
            // _flagPanel.ValidateQuestFlag, which needs the panel to exist.
            Init();
            Game.State.DailyQuests.ListenQuestsListRefreshed(_lifetime, OnSomethingChanged);
            Game.State.DailyQuests.ListenQuestStatusChange(_lifetime, (data) => OnSomethingChanged());
            Game.State.Quests.ListenCompletedCountChanged(_lifetime, (data) => OnSomethingChanged());
            Game.State.Quests.ListenRecommendedQuestChanged(_lifetime, (data) => OnSomethingChanged());
            UI.Manager.SubscribeOnOpen(_lifetime, _flagPanel.ValidateQuestFlag);
            UI.Manager.SubscribeOnClose(_lifetime, _flagPanel.ValidateQuestFlag);

            Game.State.CampaignManager.SubscribeOnStateChanged(_lifetime, (data) => OnSomethingChanged());
            Game.State.CampaignManager.SubscribeOnQuestCompleted(_lifetime, (data) => OnSomethingChanged());
            Game.State.CampaignManager.SubscribeOnActChanged(_lifetime, (data) => OnSomethingChanged());

            MakeBindReadyAndRebindAll();
        }

        private void OnSomethingChanged()
        {
            if (_flagPanel != null)
            {
                _flagPanel.ValidateQuestFlag();
            }
            RebindAll();
        }

        public void OpenQuests()
        {
            if (Game.State.CampaignManager.IsTutorialEnabled())
            {
                UI.GetTab<CampaignActTab>(WindowId.Campaign).Open();
            }
            else
            {
                // Uses the stored window data unboxed as int, or 0 when nothing is stored.
                var recommendedIndex = (int)(UI.Manager.GetDataFromWindowStorage(WindowId.Quests) ?? 0);
                // Example: stored index 0 with a completed campaign gives Math.Max(0, 1) = 1, so
                // tab 1 opens.
                var campaignIndex = Game.State.CampaignManager.IsCompleted ? 1 : 0;
                UI.GetTab(WindowId.Quests, Math.Max(recommendedIndex, campaignIndex)).Open(Game.State.CampaignManager.CurrentChapterIndex);
            }
        }
        public void OpenActiveQuest()
        {
            if (Game.State.CampaignManager.IsTutorialEnabled())
            {
                UI.GetTab(WindowId.Campaign).Open();
            }
            else
            {
                // The tab index comes from _activeQuestType, 0 for the campaign and 1 for the
                // suggested quest, as last set by RecommendedQuestName.
                UI.GetTab(WindowId.Quests, (int)_activeQuestType).Open(Game.State.CampaignManager.CurrentChapterIndex);
            }
        }
    }
}
