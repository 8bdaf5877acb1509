/*
 * Drives account, settings, economy, quest, tutorial and cheat screens from the HUD of a GameRun,
 * the way a player would. Each test taps or types into objects addressed by paths in the UI tree.
 * It then checks the request the client sent for a named server call, the calls the server logged,
 * or text in the screen dump. Most tests use the default data. A few pass a named data set, such
 * as data-boosters, data-tutorial or data-cheats, and some push server notifications midway to
 * move the game on.
 */
using System.Linq;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial;
using BelneVo.Flibustiers.Common.Api;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>Account, settings, economy and progression screens, run from the HUD as a player does.</summary>
    [Collection("Engine")]
    public class AccountEconomyTests
    {
        const string Top = "HudController/Hud/TopCityHud/";
        const string Popups = "UIRoot/Manager/popupsContainer/";
        const string Pages = "UIRoot/Manager/pagesContainer/";

        [Fact]
        public void MaintenanceIsAnnouncedItsChestOpenedAndACompensationClaimed()
        {
            using var run = new GameRun();
            // The maintenance chest button leads to an OpenMaintenancePrizeChest call, which
            // carries no payload.
            run.Tap(Top + "HudButtonMaintenanceChest");
            Assert.NotNull(run.Call<Void>("OpenMaintenancePrizeChest"));
            run.Tap(Popups + "MaintenanceChestPopUp(Clone).ClosePopup");

            // The maintenance popup is opened by a pushed notice, not by a tap, and the test waits
            // up to 1000 frames for it to appear.
            run.Server.Notify("AddMaintenanceNotification", new MaintenanceNotification { MaintenanceStartTimeTicks = 650000000000000000 });
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains("ServerMaintenancePopup(Clone)"), 1000));
            run.Host.Frames(60);
            run.Tap(Popups + "ServerMaintenancePopup(Clone).OnBackClick");

            // The compensation is personal and its loot bag holds one item, 300 Wood, so one item
            // row must show before Claim is tapped; the claim must echo both id c1 and the
            // personal flag.
            run.Server.Notify("CompensationAppeared", new AddCompensationNotification
            {
                CompensationId = "c1", IsPersonal = true, CompensationEndsAtUtcTicks = 650000000000000000,
                CompensationLootBag = new LootBag { Items = { new InventoryItem { Itemid = "Wood", Count = 300 } } }
            });
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains("CompensationPopup(Clone)/itemsContent/itemPrefab(Clone)"), 1000));
            run.Tap(Popups + "CompensationPopup(Clone).Claim");
            var claim = run.Call<ClaimCompensationRequest>("ClaimCompensation");
            Assert.Equal("c1", claim.CompensationId);
            Assert.True(claim.IsPersonal);
        }

        [Fact]
        public void SurveyAnswersAreSubmittedAndThePopupClosesAfterTheLast()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonSurvey");
            // The test waits for the GetNextSurvey call and then twenty frames before typing into
            // the survey popup.
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Any(c => c.MethodName == "GetNextSurvey"), 1000));
            run.Host.Frames(20);
            const string survey = Popups + "SurveyPopUp(Clone)";
            Assert.True(run.Host.TypeText(survey + "/defaultInput.OnInput", "More ships"));
            run.Tap(survey + ".SendAnswer");
            // Single() also checks that the first submission holds exactly one answer: the typed
            // comment, for question 1.
            var answer = run.Call<SubmitedAnswers>("CreateSubmitedAnswers").Answers.Single();
            Assert.Equal("More ships", answer.Comment);
            Assert.Equal(1u, answer.QuestionId);

            // The second answer option of the next question is picked, and the submission it leads
            // to is the second CreateSubmitedAnswers call, read back as answer id 3.
            run.Shows(survey + "/AnswersCollection/SurveyAnswer(Clone)#2", 1000);
            run.Tap(survey + "/AnswersCollection/SurveyAnswer(Clone)#2.Click");
            run.Tap(survey + ".CompleteSurvey");
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Count(c => c.MethodName == "CreateSubmitedAnswers") == 2, 500));
            answer = ((SubmitedAnswers)run.Server.Calls.Last(c => c.MethodName == "CreateSubmitedAnswers").Request).Answers.Single();
            Assert.Equal(3u, answer.AnswerId);
            // Once the last question is completed, the popup must leave the tree; on failure the
            // message carries the screen dump.
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(survey) == null, 500), "the survey stayed open:\n" + run.Host.Show());
        }

        [Fact]
        public void FriendsReferralCodeIsSentAndTheRefusalShown()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonReferral");
            const string tab = Pages + "Referral(Clone)/ReferralTab(Clone)";
            // The TypeText result is asserted, so a path that takes no text fails here instead of
            // at a later, harder-to-read step.
            Assert.True(run.Host.TypeText(tab + ".InputCode", "FRIEND7"));
            run.Tap(tab + ".InputCodeClick");
            Assert.Equal("FRIEND7", run.Call<ReferralCode>("UseReferralCode").Code);
            // Once the code is sent, an OK dialog must appear, which is how the refusal reaches
            // the player.
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains("OkDialogPopUp(Clone)"), 1000));
        }

        [Fact]
        public void ItemsAndBoostersAreAppliedByTheirIds()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomItems");
            const string list = Pages + "ItemsStore(Clone)/HeroStoreInventoryTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone)";
            run.Tap(list + ".Apply");
            // The first item row applies CardFood_10K and the second applies CardWood_10K; the
            // test waits for the second ApplyItem to be logged before reading its id.
            Assert.Equal("CardFood_10K", run.Call<InventoryItemId>("ApplyItem").Id);
            run.Tap(list + "#2.Apply");
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Count(c => c.MethodName == "ApplyItem") == 2, 1000));
            Assert.Equal("CardWood_10K", run.Call<InventoryItemId>("ApplyItem").Id);

            // The items window is closed before the boosters shop opens; the booster's apply is
            // the third ApplyItem of the run, hence the wait for a count of 3.
            run.Tap("UIRoot/Manager/windowsShell/title/closeButton");
            run.Tap(Top + "HudButtonBoostersShop");
            const string category = Pages + "BoostersShopCategories(Clone)/BoostShopCategoriesTab(Clone)/infiniteScroll/m_Content/categoryPrefab(Clone)";
            run.Tap(category + ".OpenCategory");
            run.Tap(category + "/itemsContainer/boostItemPrefab(Clone).Apply");
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Count(c => c.MethodName == "ApplyItem") == 3, 1000));
            Assert.Equal("Booster1", run.Call<InventoryItemId>("ApplyItem").Id);
        }

        [Fact]
        public void BoostersAppliedTogetherAreNotAppliedWhenTheStrongerActiveOneIsKept()
        {
            using var run = new GameRun("data-boosters");
            // With the data-boosters set, Booster3 is pushed as the active booster before the
            // inventory opens and the list is filtered by "2".
            run.Server.Notify("BoosterStateChanged", new ActiveBoosterCardData { BoosterId = "Booster3", TimerId = new TimerId { Id = "b3" } });
            run.Host.Frames(20);
            run.Tap("HudController/Hud/BottomHud/HudBottomItems");
            const string tab = Pages + "ItemsStore(Clone)/HeroStoreInventoryTab(Clone)";
            Assert.True(run.Host.TypeText(tab + ".Filter", "2"));
            run.Host.Frames(10);
            run.Tap(tab + "/infiniteScroll/m_Content/itemPrefab(Clone).ApplyMultipleItems");
            run.Shows(Popups + "ApplyMultipleItemPopup(Clone)", 100);
            run.Tap(Popups + "ApplyMultipleItemPopup(Clone).Apply");
            run.Host.Frames(100);
            // Answering No on the booster confirmation keeps the active one, so after 100 more
            // frames no ApplyItemMultiple call may have reached the server.
            run.Tap(Popups + "ApplyBoosterConfirmPopup(Clone).NoClick");
            run.Host.Frames(100);
            Assert.DoesNotContain(run.Server.Calls, c => c.MethodName == "ApplyItemMultiple");
        }

        [Fact]
        public void BankOfferIsCapturedAndTheStoreLeavesItUnpaid()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonBank");
            run.Tap(Pages + "BankOffers(Clone)/BankOffersTab(Clone)/offerContent/itemPrefab(Clone).Click");
            // The offer id's first part tells which offer was tapped: 11 here for the first bank
            // offer, 31 for the bundle and 41 for the triggered offer below.
            var capture = run.Call<CaptureProductRequest>("CaptureProduct");
            Assert.Equal(11, capture.UniqueOfferId.FirstPart);
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains("OkDialogPopUp(Clone)"), 1000));
            // The purchase stops after capture: an OK dialog shows and ValidateCapturedProduct is
            // never called.
            Assert.DoesNotContain(run.Server.Calls, c => c.MethodName == "ValidateCapturedProduct");
        }

        [Fact]
        public void SpecialOfferBundleIsCapturedAndLeftUnpaid()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonBank");
            // toggle#2 selects the bank window's second tab, the crystals tab, used here and in
            // the daily crystals test.
            run.Tap("UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle#2");
            run.Tap(Pages + "BankOffers(Clone)/BankCrystalsTab(Clone).OnGoToSpecialOfferClick");
            run.Tap(Pages + "BundleDetail(Clone)/BundleDetailTab(Clone)/Offers/BundleOffer(Clone).Click");
            var capture = run.Call<CaptureProductRequest>("CaptureProduct");
            Assert.Equal(31, capture.UniqueOfferId.FirstPart);
            Assert.EndsWith(".product3", capture.ProductId);
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains("OkDialogPopUp(Clone)"), 1000));
        }

        [Fact]
        public void TriggeredOfferFromTheHudIsCapturedAndLeftUnpaid()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonTriggeredOffers");
            run.Tap(Pages + "TriggeredOffers(Clone)/BankTriggeredOffersTab(Clone)/scrollSnap/offerPrefab(Clone).PurchaseItem");
            var capture = run.Call<CaptureProductRequest>("CaptureProduct");
            Assert.Equal(41, capture.UniqueOfferId.FirstPart);
            Assert.EndsWith(".product2", capture.ProductId);
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains("OkDialogPopUp(Clone)"), 1000));
        }

        [Fact]
        public void GoldOnTheHudOpensTheBank()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudResourcesControl/Gold");
            // Gold on the resource bar opens the bank's offers tab, while Wood below opens a
            // purchase list instead.
            run.Shows(Pages + "BankOffers(Clone)/BankOffersTab(Clone)", 100);
        }

        [Fact]
        public void WoodOnTheHudListsItsPackAndBuysIt()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudResourcesControl/Wood");
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)/itemsContainer/itemPrefab(Clone).Buy");
            Assert.Equal("Wood_1K", run.Call<InventoryItemId>("BuyItem").Id);
        }

        [Fact]
        public void FreeDailyCrystalsAreClaimedAndTheirChestFliesAway()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonBank");
            run.Tap("UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle#2");
            // The daily offer chest scene shows while the crystals tab is open, and it must be
            // gone within 1000 frames of the claim.
            run.Shows("DailyOfferChestScene(Clone)", 100);
            run.Tap(Pages + "BankOffers(Clone)/BankCrystalsTab(Clone).PurchaseDailyOffer");
            Assert.Equal(21, run.Call<BankOffer>("ClaimFreeDailyBankOffer").OfferId);
            Assert.True(run.Host.FramesUntil(() => run.Host.Find("DailyOfferChestScene(Clone)") == null, 1000), "the claimed chest stays");
        }

        [Fact]
        public void VipPointsAreBoughtFromTheVipScreen()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonVip");
            run.Tap(Pages + "VipStatusInfo(Clone)/VipStatusTab(Clone).GetPoints");
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)/itemsContainer/itemPrefab(Clone).Buy");
            Assert.Equal("CardVipPoints_100", run.Call<InventoryItemId>("BuyItem").Id);
        }

        /// <summary>
        /// Path of the first tab toggle in the window shell; "#2" and "#3" reach the later tabs,
        /// and tests tap the first one before the one they want.
        /// </summary>
        const string Tabs = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";

        [Fact]
        public void CampaignQuestDoneIsClaimedAndTheActDoneToo()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonQuests");
            // Claiming the done campaign quest sends quest 101 of act 1.
            run.Tap(Pages + "Quests(Clone)/CampaignActTab(Clone)/itemsContainer/actPrefab(Clone)/questsPanel/questPrefab(Clone).ClaimButtonClick");
            var quest = run.Call<CampaignQuestId>("ClaimCampaignQuest");
            Assert.Equal(101, quest.Id);
            Assert.Equal("1", quest.ActId.Id);

            // Act 1 is pushed as DONE before its claim button is tapped; after the claim window is
            // closed, ClaimCampaignAct must carry act 1 and the window must be gone within 300
            // frames.
            run.Server.Notify("CampaignUpdated", new CampaignUpdatedNotification { OptionalCampaignAct = new CampaignActState
                { ChapterId = "1", ActId = new CampaignActId("1"), Status = CampaignItemStatus.DONE, Descriptor = new CampaignActDescriptor() } });
            run.Host.Frames(20);
            const string claim = "UIRoot/Manager/topWindowsShell/CampaignActClaimWindow(Clone)";
            run.Tap(Pages + "Quests(Clone)/CampaignActTab(Clone)/itemsContainer/actPrefab(Clone).ClaimButtonClick");
            run.Tap(claim + ".Close");
            Assert.Equal("1", run.Call<CampaignActId>("ClaimCampaignAct").Id);
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(claim) == null, 300), "the claim window stays");
        }

        [Fact]
        public void CampaignTabCountsTheActsTasksAndTheDoneOnes()
        {
            // The act itself and its quest still started are the tasks; the quest done is the one done.
            using var run = new GameRun();
            run.Tap(Top + "HudButtonQuests");
            // The screen dump writes an object's fields on one line, so the caption and both
            // counters are matched as one string: two tasks, one done.
            Assert.Contains("tabPrefab(Clone)  .Caption \"C_Campaign_Name\" .NotificationCount \"2\" .CompletedNotificationCount \"1\"", run.Host.Show());
        }

        [Fact]
        public void CompletedSuggestedQuestIsClaimedAndTheRecommendedOnePointedAt()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonQuests");
            run.Tap(Tabs);
            run.Tap(Tabs + "#2");
            run.Tap(Pages + "Quests(Clone)/QuestsTab(Clone)/itemsContainer/categoryPrefab(Clone)/items/itemPrefab(Clone).Claim");
            // Claiming the completed suggested quest sends SuggestedQuest_2; starting the
            // recommended one must then show the tutorial arrow within 500 frames.
            Assert.Equal("SuggestedQuest_2", run.Call<QuestId>("ClaimSuggestedQuest").Id);
            run.Tap(Pages + "Quests(Clone)/QuestsTab(Clone)/itemsContainer/recomendedItem(Clone).StartQuest");
            Assert.True(run.Host.FramesUntil(() => TutorialArrow.GetInstance().IsVisible, 500));
        }

        [Fact]
        public void DailyQuestIsStartedAFinishedOneCollectedAndTheAllianceBoosterBought()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonQuests");
            run.Tap(Tabs);
            run.Tap(Tabs + "#3");
            const string list = Pages + "Quests(Clone)/QuestsUnionTab(Clone)/itemsContainer/DailyQuests_PersonalTab/itemsContainer/itemPrefab(Clone)";
            // The finished quest is listed first, above the one still to start.
            run.Tap(list + "#2.StartClick");
            // The second row is the quest still to start, dq1; the first row is the finished dq2,
            // which is then collected.
            Assert.Equal("dq1", run.Call<DailyQuestId>("StartDailyQuest").Id);
            run.Tap(list + ".ClaimClick");
            Assert.Equal("dq2", run.Call<DailyQuestId>("CollectDailyQuest").Id);

            // With no alliance quests the alliance tab offers its booster card, bought by the card's id.
            run.Tap(Pages + "Quests(Clone)/QuestsUnionTab(Clone).ShowTab(1)");
            run.Tap(Pages + "Quests(Clone)/QuestsUnionTab(Clone)/itemsContainer/DailyQuests_AllianceTab/itemCardContainer/itemCardPrefab(Clone).Buy");
            Assert.Equal("BasicBoosterAlliance", run.Call<InventoryItemId>("BuyItem").Id);
        }

        /// <summary>
        /// The menu page reached from the bottom HUD menu button; the daily bonus, settings, debug
        /// and account screens below are opened from it.
        /// </summary>
        const string Menu = Pages + "MenuUIController(Clone)/MenuTab(Clone)";

        [Fact]
        public void DailyChestIsOpenedAndClaimedAndACustomPrizeClaimed()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowDailyBonus");
            const string tab = Pages + "DailyBonusWindow(Clone)/DailyBonusTab(Clone)";
            // Buying opens the gacha chest; the loot arrives later through a separate
            // GachaChestAvailableToClaim push, after which the test waits for the reward rows.
            run.Tap(tab + ".OnBuyButtonClick");
            Assert.NotNull(run.Call<Void>("OpenGachaChest"));

            run.Server.Notify("GachaChestAvailableToClaim", new GachaChestAvailableLootState
            {
                AcquiredRarity = 2, AcquiredAtDay = 1,
                AcquiredLoot = new LootBag { Items = { new InventoryItem { Itemid = "Wood", Count = 300 }, new InventoryItem { Itemid = "Gold", Count = 50 } } }
            });
            run.Shows(tab + "/rewardContainers1/rewardItemPrefab(Clone)", 1000);
            // The pushed Gold entry must be listed under its name key, Gold_Name.
            Assert.Contains(".Name \"Gold_Name\"", run.Host.Show());
            run.Tap(tab + ".OnClaimButtonClick");
            Assert.NotNull(run.Call<Void>("ClaimGachaChest"));

            // The custom prize chest is pushed with uid 7/9; closing its popup is followed by a
            // claim for the same uid, checked by its second part, 9.
            run.Server.Notify("CustomPrizeChestStateChanged", new CustomPrizeChestStateChangedNotification
            {
                NewState = new CustomPrizeChest { Uid = new ProtoGuid { FirstPart = 7, SecondPart = 9 }, Contents = new LootBag() }
            });
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains("CustomPrizePopup(Clone)"), 1000));
            run.Host.Frames(30);
            run.Tap(Popups + "CustomPrizePopup(Clone).ClosePopup");
            Assert.Equal(9, run.Call<ProtoGuid>("ClaimCustomPrizeChest").SecondPart);
        }

        [Fact]
        public void ChatLanguageIsChosenPushPreferencesSentAndTheBackKeyQuits()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowSettings");
            const string settings = Pages + "Settings(Clone)/SettingsTab(Clone)";
            // The dropdown takes the language's enum number as text, and the setting is then read
            // back as the name Spanish.
            Assert.True(run.Host.TypeText(settings + "/translationLanguageDropDown/dropdown", ((int)LanguageKind.Spanish).ToString()));
            Assert.Equal("Spanish", Flibustiers.Client.Assets.System.Core.Game.Settings.ChatTranslationLanguage);

            run.Tap(settings + ".ShowPushMessagesTab");
            Assert.NotNull(run.Call<Void>("GetNotificationPreferences"));
            run.Host.Frames(10);
            // Turning NightMode on and then closing the page sends SetNotificationPreferences with
            // SendAtNight false.
            Assert.True(run.Host.TypeText(Pages + "PushSettings(Clone)/PushSettingsTab(Clone).NightMode", "true"));
            run.Tap("UIRoot/Manager/windowsShell/title/closeButton");
            Assert.False(run.Call<NotificationPreferences>("SetNotificationPreferences").SendAtNight);

            // Quit: the back key in the city asks, and the answer quits.
            UnityEngine.StandIn.PressKey(UnityEngine.KeyCode.Escape);
            // Escape in the city opens ExitGamePopup, and its ExitGame tap must set
            // StandIn.QuitRequested.
            run.Shows(Popups + "ExitGamePopup(Clone)", 100);
            run.Tap(Popups + "ExitGamePopup(Clone).ExitGame");
            Assert.True(UnityEngine.StandIn.QuitRequested);
        }

        [Fact]
        public void TutorialUserBuildsTheActsFarmAndFinishingTheActSendsItsProgress()
        {
            // The data-tutorial set starts with the tutorial running; the TutorialBigPopup button
            // is tapped to move past each tutorial popup along the way.
            using var run = new GameRun("data-tutorial");
            Assert.True(Flibustiers.Client.Assets.System.Core.Game.TutorialManager.TutorialInProgress);
            run.Tap("TutorialBigPopup(Clone)/buttonsContainer/buttonTemplate(Clone)");
            run.Tap(Top + "HudButtonQuests");
            run.Host.Frames(20);
            // The act's action leads back to the city, where the act's place builds the farm.
            run.Tap("TutorialBigPopup(Clone)/buttonsContainer/buttonTemplate(Clone)");
            run.Tap(Pages + "Campaign(Clone)/CampaignActTab(Clone)/itemsContainer/actPrefab(Clone).ActionButtonClick");
            // A hundred and fifty frames pass after the act's action, before the next popup and
            // the tap on Place22.
            run.Host.Frames(150);
            run.Tap("TutorialBigPopup(Clone)/buttonsContainer/buttonTemplate(Clone)");
            run.Tap("CityRoot/Places/Place22");
            run.Shows(Pages + "ConstructionWindow(Clone)/ConstructionTab(Clone)/upgradePanel", 300);
            run.Tap(Pages + "ConstructionWindow(Clone)/ConstructionTab(Clone)/upgradePanel.ResourceButtonClick");
            Assert.Equal(22, run.Call<BuildRequest>("Build").Cell.Id);
            // The push of act 2 as started, with its tutorial on and a level 2 farm as its
            // building, comes before the expected SetTutorialProgress with progress 1.
            run.Server.Notify("CampaignUpdated", new CampaignUpdatedNotification
            {
                OptionalCampaignAct = new CampaignActState
                {
                    ChapterId = "1", ActId = new CampaignActId("2"), Status = CampaignItemStatus.STARTED,
                    Descriptor = new CampaignActDescriptor { TutorialEnabled = true, Building = BuildingWithLevel.Create(BuildingType.Farm, 2) }
                }
            });
            Assert.Equal(1, run.Call<TutorialProgress>("SetTutorialProgress").Progress);
        }

        [Fact]
        public void ReferralMiniTutorialWalkedThroughIsMarkedDone()
        {
            using var run = new GameRun();
            run.Tap(Top + "HudButtonReferral");
            run.Tap("TutorialBigPopup(Clone)/buttonsContainer/buttonTemplate(Clone)");
            run.Tap("TutorialBigPopup(Clone)/buttonsContainer/buttonTemplate(Clone)");
            // The last step waits for the tap on the lock image, however late it comes.
            run.Host.Frames(30);
            // Thirty frames without the lock tap must send no SetTutorialProgressEx; after the
            // tap, it carries the Referral kind as key and 1 as data.
            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "SetTutorialProgressEx");
            run.Tap("UIRoot/Manager/adaptivePanel/CampaignTutorialLockImage(Clone)");
            var done = run.Call<TutorialProgressPair>("SetTutorialProgressEx");
            Assert.Equal((long)MiniTutorialKind.Referral, done.Key);
            Assert.Equal(1, done.Data);
        }

        [Fact]
        public void ReferralMiniTutorialStaysTheActiveOneWhenTheSpecialOfferOneIsAskedFor()
        {
            using var run = new GameRun();
            var tutorials = Flibustiers.Client.Assets.System.Core.Game.TutorialManager;
            var finished = new System.Collections.Generic.List<MiniTutorialKind>();
            // Every finished mini-tutorial step is collected, so that the test can later show only
            // Referral finished.
            tutorials.MiniTutorialManager.ListernOnStepFinished(Flibustiers.Client.Assets.System.Core.Game.Lifetime, finished.Add);
            run.Tap(Top + "HudButtonReferral");
            // A game state change or the bank's bundle tab asks for the special offer lesson while the referral one runs.
            tutorials.MiniTutorialManager.TryStartMiniTutorial(MiniTutorialKind.SpecialOffer);
            // Asking for the special offer lesson while Referral runs leaves Referral active;
            // closing the window then finishes Referral alone.
            Assert.Equal(MiniTutorialKind.Referral, tutorials.ActiveMiniTutorial);
            run.Tap("UIRoot/Manager/windowsShell/title/closeButton");
            Assert.Equal(new[] { MiniTutorialKind.Referral }, finished);
        }

        [Fact]
        public void ConsoleCommandOfTheDebugScreenReachesTheServer()
        {
            using var run = new GameRun("data-cheats");
            // The data-cheats set has the server report cheat support before the debug screen is
            // opened.
            Assert.True(Flibustiers.Client.Assets.System.Core.Game.ServerInfo.SupportsCheats);
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowDebugSettings");
            const string debug = Pages + "DebugSettings(Clone)/DebugSettingsTab(Clone)";
            Assert.True(run.Host.TypeText(debug + "/consoleInputField", "give_gold_500"));
            run.Tap(debug + ".DoConsoleAction");
            // The console text goes to the server unchanged as the command's text.
            Assert.Equal("give_gold_500", run.Call<TextCommand>("Cheat_ExecuteCommand").Text);
        }

        [Fact]
        public void FacebookLinkStopsAtTheFailedSignInAndGooglePlayIsUnlinked()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowAccount");
            const string rows = Pages + "AccountMenu(Clone)/SocialAccountsTab(Clone)/SocialCollection/SocialServiceItem(Clone)";
            // The test waits for the third social row; the first row's Link and the third row's
            // Unlink are the ones tapped.
            run.Shows(rows + "#3", 1000);
            run.Tap(rows + ".Link");
            run.Host.Frames(20);
            Assert.False(Flibustiers.Client.System.Scripts.Facebook.FBService.Instance.IsLoggedIn);
            // Because the Facebook sign-in did not log in, no link method other than
            // GetLinkedSocialAccounts may have been called.
            Assert.DoesNotContain(run.Server.Calls, c => c.MethodName.Contains("Link") && c.MethodName != "GetLinkedSocialAccounts");

            run.Tap(rows + "#3.Unlink");
            run.Host.Frames(30);
            run.Tap(Popups + "OkDialogPopUp(Clone)/okBtn");
            // Unlinking the third row and confirming sends kind 6, and the SocialGPS row must then
            // leave the list.
            Assert.Equal(6, run.Call<RemoveSocialAccountRequest>("RemoveSocialAccount").SocialLinkKind);
            Assert.True(run.Host.FramesUntil(() => !run.Host.Show().Contains(".Name \"SocialGPS\""), 500));
        }

        [Fact]
        public void ServerMaintenanceRestartsTheGameWhichLogsInAgain()
        {
            using var run = new GameRun();
            // A maintenance push makes the client start over, which shows as a second Login and a
            // second ClientInitialized within 3000 frames.
            run.Server.Notify("NotifyServerMaintenance", new ServerMaintenanceInfo());
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Count(c => c.MethodName == "Login") == 2
                && run.Server.Calls.Count(c => c.MethodName == "ClientInitialized") == 2, 3000));
        }
    }
}
