/*
 * Turns game-state, UI, tutorial, research, city, campaign, social, hero and map events into
 * tutorial analytics events. The constructor subscribes every handler on the given lifetime, so
 * logging runs from construction until that lifetime ends. Each handler maps its event to a name
 * and passes it to LogEvent, which adds the current campaign act id in front and sends it to
 * AnalyticsContext. Every event therefore needs a current chapter and act to exist when it fires.
 * The only value kept between events is the number of the last started act.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class TutorialAnalyticsManager
    {
        /// <summary>
        /// Compared with MarchInfo.MarchState in OnMarchChanged to log ship departures and returns.
        /// </summary>
        private const int MarchStateAway = 1;
        private const int MarchStateReturning = 6;

        /// <summary>
        /// Every subscription made in InitListeners is bound to this lifetime.
        /// </summary>
        private Lifetime _lifetime;

        public TutorialAnalyticsManager(Lifetime lifetime)
        {
            _lifetime = lifetime;
            InitListeners();
        }

        private void InitListeners()
        {
            Manager.ListenStateChanged(_lifetime, OnStateChanged);
            UI.Manager.SubscribeOnUIAction(_lifetime, OnUIAction);
            UI.Manager.SubscribeOnTutorialAction(_lifetime, OnTutorialAction);
            State.ResearchLab.ListenResearchesChange(_lifetime, OnResearchChanged);
            State.City.ListenCityCellChange(_lifetime, OnCityChanged);
            State.CampaignManager.SubscribeOnActChanged(_lifetime, OnCampaignActChanged);
            State.SocialManager.ListenSocialIdChanged(_lifetime, OnSocialIdChanged);
            State.Hero.ListenHeroLevelChange(_lifetime, OnLevelUp);

            // Tutorial completion is logged as "tutorial_end" with the usual act prefix.
            TutorialManager.ListernOnTutorialFinished(_lifetime, ()=>{LogEvent("tutorial_end");});
            State.MapManager.Context.UserMarches.SubscribeOnChanged(_lifetime, OnMarchChanged);
        }

        private void OnStateChanged()
        {
            // Only the City and Kingdom states are logged; changes to any other state are ignored.
            switch (Manager.CurrentState)
            {
                case GameState.City:
                    LogEvent("island_open");
                    break;
                case GameState.Kingdom:
                    LogEvent("sea_map_open");
                    break;
            }
        }

        private void OnLevelUp()
        {
            // Uses the hero level read after the change. For example, reaching level 5 logs
            // "level_5".
            LogEvent($"level_{State.Hero.HeroInfo.Level}");
        }

        /// <summary>
        /// Starts at 1, so the first act starting is not reported as available. An act that starts
        /// again is not reported twice.
        /// </summary>
        private int _currentStartedAct = 1;

        /// <summary>
        /// The checks are separate ifs, not else-if, so an object matching several types logs one
        /// event for each.
        /// </summary>
        private void OnUIAction(UIActionKind actionKind, object obj)
        {
            if (actionKind == UIActionKind.TopWindowOpened && obj is VipLevelUpWindow)
            {
                LogEvent("window_vip_open");
            }

            if(actionKind == UIActionKind.ContentOpened)
            {
                if (obj is CampaignActTab)
                {
                    LogEvent("window_quests_open");
                }
                if(obj is ConstructionTab)
                {
                    LogEvent("window_buildings_list_open");
                }
                if (obj is ResearchCategoriesTab)
                {
                    LogEvent("window_research_open");
                }
                if(obj is TroopsTab)
                {
                    LogEvent("window_tavern_open");
                }
                if(obj is CombatUnitInfo)
                {
                    LogEvent($"window_{(obj as CombatUnitInfo).UnitType.Name}_open");
                }
                if(obj is ResearchTreeTab)
                {
                    LogEvent($"window_{(obj as ResearchTreeTab).GetTutorialValue()}_open");
                }
                if(obj is ChangeNameAndUserPicTab)
                {
                    LogEvent("set_avatar_and_name_open");
                }
                if(obj is GeneralInfoTab)
                {
                    var generalInfoTab = obj as GeneralInfoTab;
                    // Build content logs "window_<type>_build_open", upgrade content logs
                    // "window_<type>_open" and research content uses the research id. Any other
                    // content type logs nothing.
                    switch (generalInfoTab.ContentType)
                    {
                        case ContentType.Build:
                            LogEvent($"window_{generalInfoTab.BuildingType}_build_open");
                            break;
                        case ContentType.Upgrade:
                            LogEvent($"window_{generalInfoTab.BuildingType}_open");
                            break;
                        case ContentType.Research:
                            LogEvent($"window_{generalInfoTab.ResearchId.Id}_open");
                            break;
                    }
                }
            }

            if(actionKind == UIActionKind.PopupOpened)
            {
                if(obj is MapObjectPopupContent)
                {
                    LogEvent("window_village_open");
                }
            }
            
        }

        /// <summary>
        /// Only TutorialAnchor objects are logged. Each button kind uses its enum name in
        /// "button_&lt;kind&gt;_click", and the level-up claim reports the hero's current level.
        /// </summary>
        private void OnTutorialAction(object obj)
        {
            if(obj is TutorialAnchor)
            {
                var anchor=obj as TutorialAnchor;
                switch (anchor.anchorKind)
                {
                    case TutorialAnchorKind.ButtonBuild:
                    case TutorialAnchorKind.ButtonBuildForGold:
                    case TutorialAnchorKind.ButtonBoost:
                    case TutorialAnchorKind.ButtonTrain:
                    case TutorialAnchorKind.ButtonAttack:
                    case TutorialAnchorKind.ButtonCapture:
                    case TutorialAnchorKind.ButtonCampaignActFinish:
                    case TutorialAnchorKind.ButtonCampaignClaim:
                        LogEvent($"button_{anchor.anchorKind}_click");
                        break;
                    case TutorialAnchorKind.ButtonClaimLevelUp:
                        LogEvent($"level_{State.Hero.HeroInfo.Level}_reward");
                        break;
                    case TutorialAnchorKind.ButtonClaimVipLevelUp:
                       LogEvent($"get_vip_status_pressed");
                        break;
                }
            }
        }

        /// <summary>
        /// A start is logged while the research is InProgress with a timer, and a finish once it is
        /// Completed. For example, completing a level 2 research logs
        /// "&lt;id&gt;_2_improvement_finish". Each change reported in the same state logs again.
        /// </summary>
        private void OnResearchChanged(ResearchInfo info)
        {
            if (info.TimerId != null && info.State == ResearchState.InProgress)
            {
                LogEvent($"{info.Research.ResearchId}_{info.Research.Level}_improvement_start");
            }
            if (info.State == ResearchState.Completed)
            {
                LogEvent($"{info.Research.ResearchId}_{info.Research.Level}_improvement_finish");
            }
        }

        /// <summary>
        /// Any change that leaves a cell Ready with no timer logs a finish, not only the end of an
        /// upgrade. The level in the name is the cell's level at the time of the change.
        /// </summary>
        private void OnCityChanged(CityCellId cellId, CityCell cell)
        {
            if(cell.TimerId!=null && cell.State == BuildingCellState.OnUpgrade)
            {
                LogEvent($"{cell.Building.BuildingType}_{cell.Building.Level}_improvement_start");
            }

            if(cell.TimerId==null && cell.State== BuildingCellState.Ready)
            {
                LogEvent($"{cell.Building.BuildingType}_{cell.Building.Level}_improvement_finish");
            }
        }

        /// <summary>
        /// Only Started acts with numeric ids count. For example, with 1 remembered, act "2"
        /// starting logs "2_avaliable" and remembers 2; a later change to act 2 logs nothing.
        /// </summary>
        private void OnCampaignActChanged(CampaignActState state)
        {
            if (state.Status == CampaignItemStatus.Started)
            {
                int nextAct = 0;
                if(int.TryParse(state.ActId.Id, out nextAct))
                {
                    if (nextAct != _currentStartedAct)
                    {
                        LogEvent($"{nextAct}_avaliable");
                    }
                    _currentStartedAct = nextAct;
                }
            }
        }

        private void OnSocialIdChanged(SocialIdList socialIds)
        {
            // Logs on every social id change while Facebook is linked, so each later change logs
            // it again.
            if (State.SocialManager.IsFacebookLinked)
                LogEvent($"facebook_success");
        }

        private void OnMarchChanged(MarchInfo marchInfo)
        {
            if (marchInfo.MarchState == MarchStateAway)
                LogEvent($"ship_away");
            if (marchInfo.MarchState == MarchStateReturning)
                LogEvent($"ship_return");
        }

        /// <summary>
        /// Prefixes the current act id. For example, act "3" and "ship_away" give "3_ship_away".
        /// </summary>
        void LogEvent(string eventName)
        {
            eventName = State.CampaignManager.State.CurrentChapter.CurrentAct.ActId.Id + "_" + eventName;
            AnalyticsContext.LogTutorialEvent(eventName);
        }
    }
}
