/*
 * Drives a game menu: bindable properties decide which buttons are visible, and public handlers
 * open other windows, tabs or popups through UI, mostly without passing data. The visibility flags
 * compute nothing themselves; each rebind reads them from the global Game state. In this class a
 * rebind happens on activation and when the server's cheat setting changes, which is the only
 * change picked up while the tab is open. Activation subscribes to that change and deactivation
 * unsubscribes, so the two calls must stay paired.
 */
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class MenuTab : AnItemsTab
    {
        /// <summary>
        /// Follows the server's cheat support; OnCheatsChanged rebinds so this updates while the
        /// menu is open.
        /// </summary>
        [Bindable]
        bool ShowDebugInfo => Game.ServerInfo.SupportsCheats;

        /// <summary>
        /// Account and help buttons are hidden in WebGL builds and shown on every other platform.
        /// </summary>
        [Bindable]
        bool ShowAccountButton => Application.platform != RuntimePlatform.WebGLPlayer;

        [Bindable]
        bool ShowHelpButton => Application.platform != RuntimePlatform.WebGLPlayer;

        [Bindable]
        bool ShowChatModerationButton => Game.State.ModerationManager.IsModerator;

        /// <summary>
        /// Second builder entry appears only while the game manager is in the City state, and
        /// OpenSecondBuilder opens the task queue.
        /// </summary>
        [Bindable]
        bool ShowSecondBuilderItem => Game.Manager.CurrentState == GameState.City;

        [Bindable]
        bool ShowCampaignButton => !Game.State.CampaignManager.IsCompleted;

        [Bindable]
        bool ShowClanWarsButton
        {
            get
            {
                // Without alliance info the button is hidden and the events calendar is never
                // queried.
                if (Game.State.AlliancesManager.UserAllianceInfo == null) return false;
                // A missing tournament event and a NoTournament state both hide the button; any
                // other state, upcoming or running, shows it.
                var currentCvCTournament = Game.State.EventsCalendarManager.GetClanWarsTournamentEvent();
                return currentCvCTournament != null && currentCvCTournament.CvCTournamentData.TournamentState != CvCCurrentTournamentState.NoTournament;
            }
        }

        public void Open()
        {
            OpenWindow();
        }

		/// <summary>
		/// Each activation adds a CheatsChanged handler, and DeactivateCore removes it, so repeated
		/// activations do not stack handlers.
		/// </summary>
		protected override void ActivateCore(object data)
		{
			Game.ServerInfo.CheatsChanged += OnCheatsChanged;

            // Scroll is reset before rebinding so the menu list starts from the top each time it
            // is opened.
            ResetScrollPosition();
            MakeBindReadyAndRebindAll();

			base.ActivateCore(data);
		}

		protected override void DeactivateCore()
		{
			Game.ServerInfo.CheatsChanged -= OnCheatsChanged;

			base.DeactivateCore();
		}

		/// <summary>
		/// The flag passed in is ignored; every binding re-reads its property, ShowDebugInfo
		/// included.
		/// </summary>
		void OnCheatsChanged(bool isEnable)
		{
			RebindAll();
		}

		public void ShowHelp()
        {
            UI.OpenPopup(PopupId.HelpPopup);
        }

        public void ShowNews()
        {
            UI.GetTab<NewsTab>(WindowId.News).Open();
        }

        public void ShowSettings()
        {
            UI.GetTab<SettingsUIController>(WindowId.Settings).Open();
        }

        public void ShowDebugSettings()
        {
            UI.GetTab<DebugSettingsTab>(WindowId.DebugSettings).Open();
        }

        public void ShowProfile()
        {
            UI.GetTab<Citadel_ProfileTab>(WindowId.Citadel, 1).Open();
        }

        public void ShowDailyBonus()
        {
			UI.GetTab<DailyBonusTab>(WindowId.DailyBonus).Open();
        }

        public void ShowRatings()
        {
            UI.GetTab<RankingKingdomUsersTab>(WindowId.Ranking).Open();
        }

        public void ShowMarches()
        {
            UI.GetTab<Staff_MarchesTab>(WindowId.Staff, 2).Open();
        }

        public void ShowAcademy()
        {
            UI.GetTab<GeneralInfoTab>(WindowId.Academy).Open(BuildingType.Academy);
        }

        public void ShowForge()
        {
            // A built forge opens its general info window; the else branch guides the player
            // instead.
            if (Game.State.City.BuildingContstructed(BuildingType.Forge))
                UI.GetTab<GeneralInfoTab>(WindowId.Forge).Open(BuildingType.Forge);
            else
            {
                // When no forge is built, the first quest triggered by finishing a level 1 forge
                // is opened to guide the player. If no such quest exists, the click does nothing.
                var tutorialQuest = Game.Data.GetAllQuests().FirstOrDefault(q => q.TriggerAction == QuestTrigger.BuildingConstructionFinished
                                                                                 && q.TriggerBuilding.BuildingType == BuildingType.Forge
                                                                                 && q.TriggerBuilding.Level == 1);
                if (tutorialQuest != null)
                    UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).Open(tutorialQuest, false);
            }
        }

        public void ShowHero()
        {
			// The hero house's cell id is passed so the hero screen opens bound to that building.
			var cellId = Game.State.City.GetCellId(BuildingType.HeroHouse);
			UI.GetTab(WindowId.HeroHouseWide, 1).Open(cellId);
        }
		
        public void ShowLandmarks()
        {
            UI.GetTab<Kingdom_MarkersTab>(WindowId.Markers).Open();
        }

        public void ShowNavigator()
        {
            UI.GetTab<Watchtower_NavigatorTab>(WindowId.Watchtower, 1).Open();
        }
		
        public void ShowQuests()
        {
            UI.GetTab(WindowId.Quests).Open();
        }

        public void ShowAboutGame()
        {
        }

        public void ShowAccount()
        {
            UI.GetTab(WindowId.AccountMenu).Open();
        }

        public void ShowWorkShop()
        {
            // Same fallback as ShowForge, matched on the workshop: a level 1 workshop completion
            // quest is opened if one exists, otherwise nothing happens.
            if (Game.State.City.BuildingContstructed(BuildingType.Workshop))
            {
                UI.GetTab<GeneralInfoTab>(WindowId.Workshop).Open(BuildingType.Workshop);
            }
            else
            {
                var tutorialQuest = Game.Data.GetAllQuests().FirstOrDefault(q => q.TriggerAction == QuestTrigger.BuildingConstructionFinished
                                                                                 && q.TriggerBuilding.BuildingType == BuildingType.Workshop
                                                                                 && q.TriggerBuilding.Level == 1);
                if (tutorialQuest != null)
                    UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).Open(tutorialQuest, false);
            }
        }

        public void ShowAllianceHalls()
        {
            UI.GetTab<AllianceHallListTab>(WindowId.AllianceHallList).Open();
        }

        public void ShowClanWars()
        {
            var cwState = Game.State.EventsCalendarManager.GetClanWarsTournamentEvent();
            
            // Only a running event opens the competition tab; a missing event or any other state,
            // such as one not started yet, shows the upcoming popup.
            if (cwState != null && cwState.CvCTournamentData.TournamentState == CvCCurrentTournamentState.EventInProcess)
                UI.GetTab<ClanWars_CompetitionTab>(WindowId.ClanWarsInfo).Open();
            else
                UI.OpenPopup(PopupId.ClanWarsUpcomingPopup);
        }

        public void ShowCampaign()
        {
			// With the campaign tutorial enabled the campaign act tab opens, otherwise the quests
			// window opens at the current chapter.
			if (Game.State.CampaignManager.IsTutorialEnabled())
				UI.GetTab<CampaignActTab>(WindowId.Campaign).Open();
			else
				UI.GetTab(WindowId.Quests, (int?)UI.Manager.GetDataFromWindowStorage(WindowId.Quests) ?? 0).Open(Game.State.CampaignManager.CurrentChapterIndex);
			
        }

        public void ShowMiniMap()
        {
            UI.GetTab(WindowId.MiniMap, 0).Open();
        }

        public void OpenChatModeration()
        {
            UI.GetTab(WindowId.ChatModeration).Open();
        }

        public void OpenInfiniteBank()
        {
            // The bank offers window is opened with the infinite-scroll setting as its open data.
            UI.GetTab(WindowId.BankOffers).Open(BankOffersTab.TabSettings.UseInfinteScroll);
        }

        public void OpenInforation()
        {
            UI.GetTab(WindowId.Information).Open();
        }

        public void OpenReferralTab()
        {
            UI.GetTab(WindowId.Referral).Open();
        }

        public void OpenCitadel()
        {
            UI.GetTab<GeneralInfoTab>(WindowId.Citadel).Open(BuildingType.Citadel);
        }

        public void OpenGarrison()
        {
            UI.GetTab<GeneralInfoTab>(WindowId.Garrison).Open(BuildingType.Garrison);
        }

        public void OpenBarracks()
        {
            UI.GetTab<GeneralInfoTab>(WindowId.BarracksWide).Open(BuildingType.Barracks);
        }

        public void OpenMenagerie()
        {
            UI.GetTab<GeneralInfoTab>(WindowId.Menagerie).Open(BuildingType.Menagerie);
        }

        public void OpenHospital()
        {
            UI.GetTab<GeneralInfoTab>(WindowId.Hospital).Open(BuildingType.Hospital);
        }

        public void OpenMarket()
        {
            UI.GetTab<GeneralInfoTab>(WindowId.Market).Open(BuildingType.Market);
        }

        public void OpenUserName()
        {
            UI.GetTab(WindowId.ChangeNameAndUserPic).Open();
        }

        public void OpenSecondBuilder()
        {
            UI.GetTab(WindowId.TaskQueue).Open();
        }
    }
}
