/*
 * Drives the city's screens through GameRun. Taps walk scene paths from a place or a HUD button
 * into a window, and each test then either reads the request the client sent through run.Call or
 * shows that a refusal sent nothing by searching run.Server.Calls. Other tests push server
 * notifications with run.Server.Notify and wait frames until the static Game.State or the scene
 * text from run.Host.Show reflects them. TapPlace needs every screen closed first, so the tests
 * back out of each window before they tap another place. The Engine collection stops these tests
 * from running in parallel with each other, since they share the static Game object and Unity's
 * log event.
 */
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// City jobs run as a player does: a tap on a place or a building, the screen it opens, the
    /// action on it; the call that reached the server, or the refusal the rules gave and no call.
    /// </summary>
    [Collection("Engine")]
    public class CityTests
    {
        /// <summary>
        /// Prefixes for the scene paths the tests tap and look up; for example, Places + 7 gives
        /// CityRoot/Places/Place7.
        /// </summary>
        const string Pages = "UIRoot/Manager/pagesContainer/";
        const string Popups = "UIRoot/Manager/popupsContainer/";
        const string Places = "CityRoot/Places/Place";

        /// <summary>
        /// Waits up to 1000 frames for every controller to close and fails the test if one stays
        /// open. It then taps the numbered place and runs 30 frames, so the window it opens exists
        /// before the caller's next tap.
        /// </summary>
        static void TapPlace(GameRun run, int place)
        {
            // A place answers its tap a fifth of a second later, and none while a screen is open.
            Assert.True(run.Host.FramesUntil(() => !Game.UI.Manager.HasActiveController, 1000));
            run.Tap(Places + place);
            run.Host.Frames(30);
        }

        /// <summary>
        /// True if any call the server has recorded so far in this run has the given method name.
        /// It counts every call from the start of the test, so a refusal check holds only if no
        /// earlier step made the same call.
        /// </summary>
        static bool Sent(GameRun run, string method) => run.Server.Calls.Any(call => call.MethodName == method);

        [Fact]
        public void BuildCancelledDemolitionStartedAndCancelledAndUpgradesShortOfIronOrWithTheBuilderBusyRefused()
        {
            // Each test builds its own run and disposes it when the method returns.
            using var run = new GameRun();
            // The hospital's next level wants 5000 iron, the user holds 1000: the shop opens instead.
            TapPlace(run, 7);
            run.Tap(Pages + "Hospital(Clone)/GeneralInfoTab(Clone)/upgradePanel.ResourceButtonClick");
            Assert.NotNull(run.Host.Find(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)"));
            // The upgrade was refused on cost, and the shop tab found above is the proof that the
            // refusal came from the rules.
            Assert.False(Sent(run, "Upgrade"));
            // Back closes the shop first and then the hospital, so no controller is left open and
            // the next TapPlace wait can end.
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone).OnBackClick");
            run.Tap(Pages + "Hospital(Clone).OnBackClick");

            TapPlace(run, 30);
            run.Tap(Pages + "ConstructionWindow(Clone)/ConstructionTab(Clone)/upgradePanel.ResourceButtonClick");
            // Place 30 opens the construction window rather than a building's info. Its resource
            // button sends Build, and the request names cell 30 and a sawmill.
            var build = run.Call<BuildRequest>("Build");
            Assert.Equal(30, build.Cell.Id);
            Assert.Equal(BuildingType.Sawmill, build.BuildingType);

            // The server starts the build: its timer and the place's new cell. The builder is busy.
            run.SawmillBuildStartsAtPlace30(System.TimeSpan.FromHours(1));

            // An upgrade while the builder works opens the task queue and sends nothing.
            TapPlace(run, 21);
            run.Tap(Pages + "GeneralInformation(Clone)/GeneralInfoTab(Clone)/upgradePanel.ResourceButtonClick");
            // While the builder is busy, the upgrade button leads to the builder queue tab, and no
            // Upgrade call appears in the whole run.
            Assert.NotNull(run.Host.Find(Pages + "TaskQueue(Clone)/BuilderQueueTab(Clone)"));
            Assert.False(Sent(run, "Upgrade"));
            run.Tap(Pages + "TaskQueue(Clone).OnBackClick");
            run.Tap(Pages + "GeneralInformation(Clone).OnBackClick");

            TapPlace(run, 30);
            run.Tap(Pages + "GeneralInformation(Clone)/GeneralInfoTab(Clone)/upgradeTimer.Cancel");
            // The build is cancelled only once Accept is tapped on the yes/no popup; after that,
            // CancelBuilding goes out with cell 30.
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");
            Assert.Equal(30, run.Call<CityCellId>("CancelBuilding").Id);
            run.Tap(Pages + "GeneralInformation(Clone).OnBackClick");
            // The server takes the cancelled site away: it leaves the city.
            Assert.Contains(Places + "30/", run.Host.Show());
            // The removal carries the sawmill at level 0, still under construction. The wait below
            // allows up to 500 frames for Place30's children to leave the dump.
            run.Server.Notify("BuildingChanged", new BuildingChangedNotification { CellId = new CityCellId(30), Action = BuildAction.RemovedFromEnity,
                Building = new CityCell { Building = new BuildingWithLevel { BuildingType = BuildingType.Sawmill, Level = 0 }, State = BuildingCellState.UnderConstruction } });
            Assert.True(run.Host.FramesUntil(() => !run.Host.Show().Contains(Places + "30/"), 500));

            TapPlace(run, 21);
            run.Tap(Pages + "GeneralInformation(Clone)/GeneralInfoTab(Clone).DestroyBuilding");
            // No demolition card held: the instant demolition offers the card to buy.
            run.Tap(Popups + "DestroyBuildingPopup(Clone).DestryImmediate");
            // Shows waits up to 100 frames for the card widget. The buy sends BuyItem for the
            // demolition card, and the destroy popup returns so that the timed demolition can be
            // chosen.
            run.Shows(Popups + "BuyCardPopUp(Clone)/itemContainer/itemCardWidget(Clone)", 100);
            run.Tap(Popups + "BuyCardPopUp(Clone)/itemContainer/itemCardWidget(Clone).Buy");
            Assert.Equal("CardDeleteBuilding", run.Call<InventoryItemId>("BuyItem").Id);
            run.Shows(Popups + "DestroyBuildingPopup(Clone)", 100);
            run.Tap(Popups + "DestroyBuildingPopup(Clone).DestroyInTime");
            // DestroyInTime sends DeconstructBuilding with cell 21, the building whose window was
            // opened.
            Assert.Equal(21, run.Call<CityCellId>("DeconstructBuilding").Id);

            // The server starts the demolition: its timer is named so, and cancelling it cancels the demolition.
            var demolition = new TimerId { Id = "demolish-21" };
            // Start and finish are written in ticks, an hour apart. The building update then sets
            // cell 21 to Deconstructing and points it at this timer id, so the open window's timer
            // widget can pick the timer up.
            run.Server.Notify("TimerAdded", new TimerInfo { Id = demolition, TimerKind = TimerKind.BuildTimer,
                StartTime = System.DateTime.UtcNow.Ticks, FinishTime = System.DateTime.UtcNow.AddHours(1).Ticks });
            run.Server.Notify("BuildingChanged", new BuildingChangedNotification { CellId = new CityCellId(21), Action = BuildAction.UpdateLevel,
                Building = new CityCell { Building = new BuildingWithLevel { BuildingType = BuildingType.Sawmill, Level = 1 },
                    State = BuildingCellState.Deconstructing, TimerId = demolition } });
            run.Host.Frames(20);
            // The timer was pushed as a BuildTimer, yet the widget shows the deconstruction name.
            // Its Cancel sends CancelBuildingDeconstruction with no confirmation popup, unlike the
            // build cancel above.
            Assert.Contains(".KindName \"BuildingDeconstruction\"", run.Host.Show());
            run.Tap(Pages + "GeneralInformation(Clone)/GeneralInfoTab(Clone)/upgradeTimer.Cancel");
            Assert.Equal(21, run.Call<CityCellId>("CancelBuildingDeconstruction").Id);
        }

        [Fact]
        public void BuildingWindowsTitledByTheBuildingsTermOnEveryTabAndOpenedFromTheMenu()
        {
            using var run = new GameRun();
            // The dump writes a text's value after its path and two spaces, so each check pins the
            // window title to the building's term; for example, the forge gives Title +
            // "\"Forge_Name\"".
            const string Title = "UIRoot/Manager/windowsShell/title/title  ";
            TapPlace(run, 5);
            Assert.Contains(Title + "\"HeroHouse_Name\"", run.Host.Show());
            run.Tap(Pages + "HeroHouse(Clone).OnBackClick");
            TapPlace(run, 13);
            Assert.Contains(Title + "\"WatchTower_Name\"", run.Host.Show());
            run.Tap(Pages + "Watchtower(Clone).OnBackClick");
            TapPlace(run, 1);
            Assert.Contains(Title + "\"Barracks_Name\"", run.Host.Show());
            run.Tap(Pages + "Barracks(Clone).OnBackClick");

            // The menu's shortcuts open the building's window; closing it goes back to the menu.
            const string Menu = Pages + "MenuUIController(Clone)/MenuTab(Clone)";
            // The bottom HUD button opens the menu page, and each of its Open or Show handlers
            // opens one building window on top of it.
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".OpenHospital");
            Assert.Contains(Title + "\"Hospital_Name\"", run.Host.Show());
            run.Tap(Pages + "Hospital(Clone).OnBackClick");
            run.Tap(Menu + ".OpenMenagerie");
            Assert.Contains(Title + "\"Menagerie_Name\"", run.Host.Show());
            run.Tap(Pages + "Menagerie(Clone).OnBackClick");
            run.Tap(Menu + ".ShowForge");
            Assert.Contains(Title + "\"Forge_Name\"", run.Host.Show());
            // Another tab of the window keeps the building's title.
            ShowTab(run, 4);
            // Finding the stock tab proves the fourth tab is showing before the title is checked
            // again.
            Assert.NotNull(run.Host.Find(Pages + "Forge(Clone)/Forge_StockTab(Clone)"));
            Assert.Contains(Title + "\"Forge_Name\"", run.Host.Show());
            run.Tap(Pages + "Forge(Clone).OnBackClick");
            run.Tap(Menu + ".OpenBarracks");
            // The barracks, opened from the menu after the forge closed, shows its own term and
            // not the last window's.
            Assert.Contains(Title + "\"Barracks_Name\"", run.Host.Show());
        }

        /// <summary>
        /// The toggle of the open window's first tab. Tabs + "#n" names the toggle of tab n.
        /// </summary>
        const string Tabs = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";
        /// <summary>
        /// The unit info tab that troop cards open, for training or dismissal, from both the
        /// barracks and the menagerie.
        /// </summary>
        const string UnitInfo = Pages + "CombatUnitInfo(Clone)/CombatUnitInfoTab(Clone)";

        /// <summary>Switches the open window's tab strip from its first tab to another.</summary>
        static void ShowTab(GameRun run, int number)
        {
            run.Tap(Tabs);
            run.Tap(Tabs + "#" + number);
        }

        [Fact]
        public void TaskQueueShownASecondBuilderBoughtTheBeastsTimerSpedUpAndCancelledAndABusyQueueRefused()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/TopCityHud/HudButtonTaskQueue");
            run.Tap(Pages + "TaskQueue(Clone)/BuilderQueueTab(Clone)/widgets1.OnBuyClick_SecondWorker");
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)/itemsContainer/itemPrefab(Clone).Buy");
            // The second builder is bought through the shop and sent as BuyAndApplyItem with
            // Booster2, not as a plain BuyItem like the demolition card above.
            Assert.Equal("Booster2", run.Call<InventoryItemId>("BuyAndApplyItem").Id);
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone).OnBackClick");
            run.Tap(Pages + "TaskQueue(Clone).OnBackClick");

            TapPlace(run, 11);
            ShowTab(run, 3);
            // Prefix for the running beasts-training timer widget on the menagerie's third tab;
            // its Boost and Cancel handlers are tapped below.
            var training = Pages + "Menagerie(Clone)/MenagerieTrainingTab(Clone)/timer";
            // The timer's name is the term of the protocol's kind.
            Assert.Contains("/timer  [Boost] [BoostForFree] [AskForHelp] [Cancel] [OpenActivity] [UpdateKindLocalization] [Refresh] .KindName \"TimerKind_BeastsTrainTimer_Name\"", run.Host.Show());
            // Boost opens the shop's item list. Apply on its first item then sends BoostTimer for
            // the running beasts timer, with the boost card as the inventory id.
            run.Tap(training + ".Boost");
            var errors = new System.Collections.Generic.List<string>();
            // The handler is added just before Apply, so only errors logged from the boost onward
            // are collected.
            UnityEngine.Application.logMessageReceived += (text, stack, type) => { if (type == UnityEngine.LogType.Error) errors.Add(text); };
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)/itemsContainer/itemPrefab(Clone).Apply");
            var boost = run.Call<BoostRequest>("BoostTimer");
            Assert.Equal("beasts-1", boost.TimerId.Id);
            Assert.Equal("CardTimeBoost_300", boost.InventoryId);
            // The shop tracks the speed-up of a beasts timer once the server has answered.
            run.Host.Frames(30);
            Assert.Empty(errors);
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone).OnBackClick");
            // Cancel on the same timer asks for confirmation, and Accept sends the cancellation.
            run.Tap(training + ".Cancel");
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");
            // CancelBeastsTrain carries no data, so the check is only that a call with a Void
            // request arrived.
            Assert.NotNull(run.Call<Void>("CancelBeastsTrain"));

            // The beasts' queue still runs: another beast is refused with the queue shown.
            ShowTab(run, 2);
            // The troops tab lists the beast tier, and the first troop card opens the shared unit
            // info tab in training mode.
            run.Tap(Pages + "Menagerie(Clone)/MenagerieTroopsTab(Clone)/Troops/BeastTier(Clone)/TroppTypeItemCollection/TroopCard(Clone).OpenTrainTab");
            run.Tap(UnitInfo + ".TrainForResources");
            // The process info popup is the refusal, and Sent shows that no TrainBeasts call was
            // made at any point in the run.
            Assert.NotNull(run.Host.Find(Popups + "UnitsProcessInfoPopUp(Clone)"));
            Assert.False(Sent(run, "TrainBeasts"));
        }

        [Fact]
        public void TroopsDismissedTrainedFromTheBarracksAndTooManyForTheFoodRefused()
        {
            using var run = new GameRun();
            TapPlace(run, 1);
            ShowTab(run, 2);
            var cards = Pages + "Barracks(Clone)/BarracksTroopsTab(Clone)/Troops/TroopTier(Clone)/TroppTypeItemCollection/TroopCard(Clone)";
            // A card names its unit's kind by the kind's term.
            Assert.Contains(".Name \"Archers1_name\" .Tier \"UnitsTier\" .Description \"Archers1_desc\" .Type \"Archers_name\"", run.Host.Show());
            // Card #2 is the tier's second card, whose kind the later train request names as
            // Infantry1.
            run.Tap(cards + "#2.OpenWithDismiss");
            // TypeText reports whether the field was found and filled. The typed 5 goes out as the
            // unsigned amount of DismissUnits.
            Assert.True(run.Host.TypeText(UnitInfo + "/dismissSlider.ValueText", "5"));
            run.Tap(UnitInfo + ".Dismiss");
            Assert.Equal(5UL, run.Call<TrainRequest>("DismissUnits").Amount);
            run.Tap(UnitInfo + ".OnBackClick");

            run.Tap(cards + "#2.OpenTrainTab");
            Assert.True(run.Host.TypeText(UnitInfo + "/trainSlider.ValueText", "150"));
            run.Tap(UnitInfo + ".TrainForResources");
            // 150 infantry want 7500 food, the user holds 5000: the shop opens, nothing is sent.
            Assert.NotNull(run.Host.Find(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)"));
            Assert.False(Sent(run, "TrainUnits"));

            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone).OnBackClick");
            // The same button on the same card now fits the food held: at the 50 food each implied
            // above, 30 × 50 = 1500 of 5000, so TrainUnits is sent.
            Assert.True(run.Host.TypeText(UnitInfo + "/trainSlider.ValueText", "30"));
            run.Tap(UnitInfo + ".TrainForResources");
            var train = run.Call<TrainRequest>("TrainUnits");
            Assert.Equal("Infantry1", train.UnitType.Name);
            Assert.Equal(30UL, train.Amount);
        }
        [Fact]
        public void TroopsWindowsBeastsTabListsTheMenageriesBeasts()
        {
            using var run = new GameRun();
            // The HUD troops button opens the Troops window. Its second tab wraps the menagerie's
            // troops tab, and the wait allows up to 100 frames for a beast card.
            run.Tap("HudController/Hud/BottomHud/HudBottomTroops");
            ShowTab(run, 2);
            run.Shows(Pages + "Troops(Clone)/MenagerieUnionTab(Clone)/itemsContainer/MenagerieTroopsTab(Clone)/Troops/BeastTier(Clone)/TroppTypeItemCollection/TroopCard(Clone)", 100);
            Assert.Contains(".Name \"Beasts1_name\"", run.Host.Show());
        }

        [Fact]
        public void WoundedHealingSpedUpDeadResurrectedAsTypedAndAllOfThemRefusedForGold()
        {
            using var run = new GameRun();
            TapPlace(run, 7);
            ShowTab(run, 2);
            // Boost on the first healing queue leads to the shop, and Apply sends BoostTimer for
            // that queue's timer, heal-1.
            run.Tap(Pages + "Hospital(Clone)/HospitalHealingTab(Clone)/itemsContainer/prefab(Clone).Boost");
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)/itemsContainer/itemPrefab(Clone).Apply");
            Assert.Equal("heal-1", run.Call<BoostRequest>("BoostTimer").TimerId.Id);
            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone).OnBackClick");

            ShowTab(run, 3);
            var tab = Pages + "Hospital(Clone)/HospitalResurrectionTab(Clone)";
            // 1000 dead infantry cost more gold than the user's 100.
            run.Tap(tab + ".SelectAll");
            run.Tap(tab + ".Resurrect");
            // The not-enough-gold popup is the refusal, and no ResurrectDeadUnits call has been
            // made.
            Assert.NotNull(run.Host.Find(Popups + "NotEnoughGoldPopup(Clone)"));
            Assert.False(Sent(run, "ResurrectDeadUnits"));

            run.Tap(Popups + "NotEnoughGoldPopup(Clone).OnBackClick");
            // Typing 10 into the first row's selected count replaces the select-all. At the 0.6
            // gold each noted in the next test, 10 cost 6 gold of the 100 held.
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone).SelectedCount", "10"));
            run.Tap(tab + ".Resurrect");
            // The request holds one troop entry only, ten Infantry1, so Single would fail on any
            // other count.
            var troops = run.Call<MultipleTroopsRequest>("ResurrectDeadUnits").Troops;
            Assert.Equal("Infantry1", troops.Single().CombatUnitType.Name);
            Assert.Equal(10UL, troops.Single().Amount);
        }
        [Fact]
        public void ResurrectionSelectAllShowsTheSelectedCountAndItsGoldCost()
        {
            using var run = new GameRun();
            TapPlace(run, 7);
            ShowTab(run, 3);
            var tab = Pages + "Hospital(Clone)/HospitalResurrectionTab(Clone)";
            run.Tap(tab + ".SelectAll");
            // 1000 dead infantry at 0.6 gold each.
            var all = Flibustiers.Client.System.Core.Extensions.DataFormatEx.ToCommaString(1000UL);
            // The label reads selected/total, both 1000 after select-all, and the gold label shows
            // 1000 × 0.6 = 600.
            Assert.Contains(tab + "  [SelectAll] [DeselectAll] [Resurrect] [PopupWillShown] [OnBackClick] .SelectedAndTotalLabel \"" + all + "/" + all + "\" .GoldCostLabel \"600\"", run.Host.Show());
        }
        [Fact]
        public void HealingQueueFinishedAndAnotherAddedInOnePushKeepsTheNewOne()
        {
            using var run = new GameRun();
            // Every army delta is empty, so the healing queue deltas are the only change the push
            // carries.
            var delta = new UserArmyStateDelta
            {
                CityDelta = new ArmyDelta(), OutOfCityDelta = new ArmyDelta(), TrainQueueDelta = new ArmyDelta(),
                BeastsTrainQueueDelta = new ArmyDelta(), WoundedDelta = new ArmyDelta(), DeadDelta = new ArmyDelta()
            };
            // In one list, heal-1 finishes first and heal-2 is added after it; the test checks
            // that handling both in one push leaves the new queue in place.
            delta.HealingQueuesDeltas.Add(new HealingQueueDelta { AssociatedTimerId = new TimerId { Id = "heal-1" }, ChangeKind = HealingQueueChangeKind.Finished });
            delta.HealingQueuesDeltas.Add(new HealingQueueDelta { AssociatedTimerId = new TimerId { Id = "heal-2" }, ChangeKind = HealingQueueChangeKind.HealingQueueAdded, InProgress = new ArmyState() });
            run.Server.Notify("CityArmyChanged", new CityArmyChangedNotification { Action = UserArmyStateChangeType.HealStarted, Delta = delta });

            // Waits up to 1000 frames for heal-1 to leave the state. Exactly one queue must then
            // remain, and it must be heal-2.
            Assert.True(run.Host.FramesUntil(() => Game.State.UserArmy.UserArmy.HealingQueues.All(q => q.TimerId.Id != "heal-1"), 1000));
            Assert.Equal("heal-2", Game.State.UserArmy.UserArmy.HealingQueues.Single().TimerId.Id);
        }
        [Fact]
        public void ResearchStartedFromTheAcademyAndOneShortOfIronRefused()
        {
            using var run = new GameRun();
            TapPlace(run, 2);
            ShowTab(run, 2);
            // One category a research group, six in all: the Military one is the third.
            var categories = Pages + "Academy(Clone)/ResearchCategoriesTab(Clone)/itemsContainer/itemPrefab(Clone)#";
            // Item #6 exists and #7 does not, so the list holds exactly six categories.
            Assert.NotNull(run.Host.Find(categories + 6));
            Assert.Null(run.Host.Find(categories + 7));
            const int military = 3;
            // Reading the item's component confirms that the third item is the Military group
            // before it is tapped.
            Assert.Equal(ResearchVisualGroup.Military, run.Host.Find(categories + military)
                .GetComponent<Flibustiers.Client.Assets.System.Scripts.Components.GUI.ResearchCategoriesTabItem>().ResearchGroup);
            run.Tap(categories + military + ".OpenResearchGroup");
            var cards = Pages + "ResearchCards(Clone)/ResearchTreeTab(Clone)/itemsContainer/cardPrefab(Clone)";
            var info = Pages + "GeneralInformation(Clone)/GeneralInfoTab(Clone)";
            // Card #2 is the gunnery research. The path without "#n", tapped later, is the first
            // card, which starts Research_Archery.
            run.Tap(cards + "#2.ShowInformation");
            run.Tap(info + "/upgradePanel.ResourceButtonClick");
            // Gunnery wants 8000 iron, the user holds 1000.
            Assert.NotNull(run.Host.Find(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)"));
            // The refusal opened the shop, and no StartResearch call has been made yet.
            Assert.False(Sent(run, "StartResearch"));

            run.Tap(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone).OnBackClick");
            run.Tap(info + ".OnBackClick");
            run.Tap(cards + ".ShowInformation");
            run.Tap(info + "/upgradePanel.ResourceButtonClick");
            Assert.Equal("Research_Archery", run.Call<ResearchId>("StartResearch").Id);
        }

        [Fact]
        public void ResearchSpedUpAndPushedAgainStillTakesOneResearcher()
        {
            using var run = new GameRun();
            // The same ResearchInfo is pushed twice, first as started and then as skipped. After
            // 20 frames the lab must still hold one active research, not two.
            var archery = new ResearchInfo { Research = new ResearchWithLevel("Research_Archery", 0), State = ResearchState.InProcess,
                TimerId = new TimerId { Id = "research-1" } };
            run.Server.Notify("ResearchChanged", new ResearchChangedNotification { ResearchInfo = archery, ResearchAction = ResearchAction.ResearchStarted });
            run.Server.Notify("ResearchChanged", new ResearchChangedNotification { ResearchInfo = archery, ResearchAction = ResearchAction.Skip });
            run.Host.Frames(20);

            Assert.Single(Game.State.ResearchLab.ActiveResearches);
        }
        [Fact]
        public void HeroTalentMasteredSkinChangedRenamedAndATooShortNameRefused()
        {
            using var run = new GameRun();
            TapPlace(run, 5);
            ShowTab(run, 3);
            run.Tap(Pages + "HeroHouse(Clone)/HeroMainSkillsTreeTab(Clone)/itemsContainer/cardPrefab(Clone).ShowTalentInformation");
            run.Tap(Pages + "HeroSkillsUpgrade(Clone)/HeroSkillUpgradeTab(Clone).Upgrade");
            // Upgrade on the talent card's upgrade tab sends MasterTalent with the talent's id.
            Assert.Equal("Talent_Cutlass", run.Call<TalentId>("MasterTalent").Id);
            run.Tap(Pages + "HeroSkillsUpgrade(Clone).OnBackClick");

            // The bonuses tab lists what the learned talents give.
            ShowTab(run, 5);
            // The bonus row carries the mastered talent's name term and its value.
            Assert.Contains("HeroBonusesTab(Clone)/itemsContainer/item2Prefab(Clone)  [tap] .Title \"Talent_Cutlass_Name\" .Value \"25%\"", run.Host.Show());

            ShowTab(run, 2);
            var doll = Pages + "HeroHouse(Clone)/HeroDollTab(Clone)";
            // The second item in the skin scroll list is saved and goes out as skin 1.
            run.Tap(doll + "/changeSkinPanel/group/scrollItemRef(Clone)#2.OnClick");
            run.Tap(doll + "/changeSkinPanel.OnSaveButtonClick");
            Assert.Equal(1u, run.Call<HeroSkinInfo>("ChangeHero").Skin);

            var popup = Popups + "HeroChangeNamePopup(Clone)";
            run.Tap(doll + ".ChangeName");
            // The name input is filled through TypeText, and Apply on the rename card sends
            // ChangeHeroName with that name.
            Assert.True(run.Host.TypeText(popup + ".NameInput", "Barbossa"));
            run.Tap(popup + "/cardContainer/renameHeroItem(Clone).Apply");
            Assert.Equal("Barbossa", run.Call<ChangeNameRequest>("ChangeHeroName").Name);

            run.Tap(doll + ".ChangeName");
            // "Bo" is refused: after 20 frames an OK dialog is showing, and the only
            // ChangeHeroName call is the earlier one for Barbossa.
            Assert.True(run.Host.TypeText(popup + ".NameInput", "Bo"));
            run.Tap(popup + "/cardContainer/renameHeroItem(Clone).Apply");
            run.Host.Frames(20);
            Assert.NotNull(run.Host.Find(Popups + "OkDialogPopUp(Clone)"));
            Assert.Single(run.Server.Calls, call => call.MethodName == "ChangeHeroName");
        }
        [Fact]
        public void HudShowsTheTimeTheHeroTakesToRefillHisEnergy()
        {
            // 20 energy of the 100 the server's boosts allow, one a minute: 80 minutes to go.
            using var run = new GameRun();
            // The remaining time is shown with the hour and minute format terms; 80 minutes split
            // into 1 hour and 20 minutes.
            Assert.Contains("HudHeroControl  [OnpenHeroInfo] [OpenRanking] .HeroLevel \"1\" .EnergyRemainTimeText \" 1HourFormat 20MinuteFormat", run.Host.Show());
        }
        [Fact]
        public void GemsFusedDestroyedAndEmbeddedMaterialsCombinedTooFewRefusedAnItemDismantledAndEquipped()
        {
            using var run = new GameRun();
            // Four of Gem1 fuse in the workshop's fuse tab.
            TapPlace(run, 17);
            ShowTab(run, 2);
            run.Tap(Pages + "Workshop(Clone)/Workshop_FuseGemsTab(Clone).Fuse");
            // Fuse on the fuse tab sends FuseGems with the gem id Gem1_1.
            Assert.Equal("Gem1_1", run.Call<GemId>("FuseGems").Id);
            run.Tap(Pages + "Workshop(Clone).OnBackClick");

            TapPlace(run, 12);
            ShowTab(run, 2);
            var tab = Pages + "Forge(Clone)/Forge_MaterialsTab(Clone)";
            // The tab selects the material with the most to fuse: five of Material1.
            run.Tap(tab + ".Craft");
            // The Craft tap sends CombineMaterials for Material1_1 without any card being tapped
            // first.
            Assert.Equal("Material1_1", run.Call<MaterialId>("CombineMaterials").Id);

            // Two of Material2 are fewer than the four a combination takes.
            run.Tap(tab + "/Materials/MaterialCard(Clone)#2.OnWidgetButtonClick");
            run.Tap(tab + ".Craft");
            Assert.NotNull(run.Host.Find(Popups + "NotEnoughMaterialsPopup(Clone)"));
            // A single CombineMaterials call proves that the refused attempt sent nothing after
            // the first combination.
            Assert.Single(run.Server.Calls, call => call.MethodName == "CombineMaterials");

            run.Tap(Popups + "NotEnoughMaterialsPopup(Clone).OnBackClick");
            ShowTab(run, 4);
            run.Tap(Pages + "Forge(Clone)/Forge_StockTab(Clone).EnableInventory");
            // The first entry's button in the stock tab's scroll list, tapped again later to
            // reopen the same item.
            var stockItem = Pages + "Forge(Clone)/Forge_StockTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).OnWidgetButtonClick";
            run.Tap(stockItem);
            // The item's first gem slot holds Gem1_2: the slot's button offers to extract or destroy it.
            run.Tap(Pages + "EquipmentItemInfoWide(Clone)/EquipmentItemInfoTab(Clone)/equipmentItemWidget.RemoveGem(1)");
            run.Tap(Popups + "GemExtractPopup(Clone).OnDestroyGemClicked");
            var destroy = run.Call<DestroyGemRequest>("DestroyGem");
            // The button was RemoveGem(1), yet the request sends slot 0 for item 101, so the
            // request counts slots from zero.
            Assert.Equal(101, destroy.EquipmentItemUid.Uid);
            Assert.Equal(0, destroy.GemSlot);
            run.Host.Frames(20);
            // Its second slot is free: Gem2 from the gem cache goes in.
            run.Tap(Pages + "EquipmentItemInfoWide(Clone)/EquipmentItemInfoTab(Clone)/equipmentItemWidget.OpenInsertWindow(2)");
            run.Tap(Pages + "GemsCache(Clone)/Workshop_CacheTab(Clone)/itemsContainer/itemPrefab(Clone).OnWidgetButtonClick");
            run.Tap(Popups + "GemInfoPopUp(Clone).Insert");
            var embed = run.Call<EmbedGemRequest>("EmbedGem");
            Assert.Equal("Gem2_1", embed.GemId.Id);
            // OpenInsertWindow(2) likewise goes out as slot 1.
            Assert.Equal(1, embed.GemSlot);
            // Waits up to 1000 frames for the item's info tab to return after the insertion.
            run.Shows(Pages + "EquipmentItemInfoWide(Clone)/EquipmentItemInfoTab(Clone)", 1000);
            run.Tap(Pages + "EquipmentItemInfoWide(Clone)/EquipmentItemInfoTab(Clone).Dismantle");
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");
            // Dismantling asks for confirmation, and Accept sends DismantleItem for item 101.
            Assert.Equal(101, run.Call<EquipmentItemUid>("DismantleItem").Uid);
            // The stand-in server keeps the item: it is still in the stock to equip.
            run.Host.Frames(20);
            // The stock tab switches to materials and back to inventory before the first item is
            // tapped again.
            run.Tap(Pages + "Forge(Clone)/Forge_StockTab(Clone).EnableMaterials");
            run.Tap(Pages + "Forge(Clone)/Forge_StockTab(Clone).EnableInventory");
            run.Tap(stockItem);
            run.Tap(Pages + "EquipmentItemInfoWide(Clone)/EquipmentItemInfoTab(Clone).Equip");
            // Equip on the reopened item sends EquipItem with the same id 101.
            Assert.Equal(101, run.Call<EquipmentItemUid>("EquipItem").Uid);
        }

        [Fact]
        public void MaterialsTabKeepsWorkingOnceTheLastMaterialsAreGone()
        {
            using var run = new GameRun();
            TapPlace(run, 12);
            ShowTab(run, 2);
            var tab = Pages + "Forge(Clone)/Forge_MaterialsTab(Clone)";
            var errors = new System.Collections.Generic.List<string>();
            // Only exceptions are collected here, so that a failure while the tab rebuilds with
            // nothing in it shows up.
            UnityEngine.Application.logMessageReceived += (text, stack, type) => { if (type == UnityEngine.LogType.Exception) errors.Add(text); };
            // The server takes both materials away while the tab is open; the tab is then opened again.
            run.Server.Notify("InventoryChanged", new InventoryItems { Items = {
                new InventoryItem { Itemid = "Material1_1", Count = 0 }, new InventoryItem { Itemid = "Material2_1", Count = 0 } } });
            // Counts of 0 for both materials empty the materials stock. Twenty frames let the
            // change land before the tab is left and opened again.
            run.Host.Frames(20);
            ShowTab(run, 1);
            ShowTab(run, 2);
            Assert.Empty(errors);
            run.Tap(tab + ".Craft");
            Assert.NotNull(run.Host.Find(Popups + "NotEnoughMaterialsPopup(Clone)"));
            // With no materials left, Craft shows the not-enough popup, and no CombineMaterials
            // call is made at all.
            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "CombineMaterials");
        }
        [Fact]
        public void ItemCraftedFromTheForgesRecipeTheHelmetTakenOffTheHeroDollAndKeptOnWhileHeMarches()
        {
            using var run = new GameRun();
            TapPlace(run, 12);
            ShowTab(run, 3);
            run.Tap(Pages + "Forge(Clone)/Forge_EquipmentTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).Craft");
            run.Tap(Pages + "CraftEquipmentItem(Clone)/CraftEquipmentItemTab(Clone).CraftForTime");
            // The recipe's slots take the best of each material owned.
            var craft = run.Call<FilledCraftRequest>("CraftItem");
            Assert.Equal("Equipment1", craft.EquipmentDescriptorCroppedId);
            // The ingredients are listed in the recipe's slot order.
            Assert.Equal(new[] { "Material1_1", "Material2_1" }, craft.Ingredients);
            run.Tap(Pages + "CraftEquipmentItem(Clone).OnBackClick");
            run.Tap(Pages + "Forge(Clone).OnBackClick");

            TapPlace(run, 5);
            ShowTab(run, 2);
            // The doll's third slot is the helmet: its list starts with the one worn.
            run.Tap(Pages + "HeroHouse(Clone)/HeroDollTab(Clone).EquipSlot(2)");
            // Opens the first item in the helmet list, the one worn, so Equip on it sends
            // UnequipItem for item 102.
            run.Tap(Pages + "EquipmentItems(Clone)/EquipmentItemsTab(Clone)/itemsContainer/itemPrefab(Clone).OpenEquipmentInfo");
            run.Tap(Pages + "EquipmentItemInfoWide(Clone)/EquipmentItemInfoTab(Clone).Equip");
            Assert.Equal(102, run.Call<EquipmentItemUid>("UnequipItem").Uid);

            // The hero sails off on a march: what he wears stays on, with a warning and no call.
            run.Server.Notify("HeroChanged", new HeroInfo { NameInfo = new HeroNameInfo { Name = "Jack" }, Level = 1,
                InMarch = new MarchId { Id = new ProtoGuid { FirstPart = 13, SecondPart = 1 }, UserId = new UserId { Id = 1 } } });
            // Waits up to 1000 frames for the hero state to report InMarch from the pushed march
            // id.
            Assert.True(run.Host.FramesUntil(() => Game.State.Hero.InMarch, 1000));
            run.Tap(Pages + "EquipmentItemInfoWide(Clone)/EquipmentItemInfoTab(Clone).Equip");
            Assert.NotNull(run.Host.Find(Popups + "OkDialogPopUp(Clone)"));
            // The single UnequipItem call is the earlier one, so Equip during the march sent
            // nothing, and the OK dialog is the only response.
            Assert.Single(run.Server.Calls, call => call.MethodName == "UnequipItem");
        }
        [Fact]
        public void HeroLevelUpPushedShowsTheNewLevelsRewardsAndLeadsToTheTalents()
        {
            using var run = new GameRun();
            run.Server.Notify("HeroLevelChanged", new HeroLevelInfo { NewLevel = 2 });
            var window = "UIRoot/Manager/topWindowsShell/LevelUpWindow(Clone)";
            // The level-up window opens in the top windows shell, not among the pages, and the
            // wait allows up to 1000 frames.
            run.Shows(window, 1000);
            Assert.Equal(2u, Game.State.Hero.HeroInfo.Level);
            // The window shows the pushed level and that level's influence and gold rewards.
            Assert.Contains(".NewLevel \"2\" .Influence \"+50\" .Gold \"+20\"", run.Host.Show());
            run.Tap(window + ".OpenHeroSkillTab");
            // OpenHeroSkillTab leads to the hero's talent tree tab.
            run.Shows(Pages + "HeroSkills(Clone)/HeroMainSkillsTreeTab(Clone)", 1000);
        }
        [Fact]
        public void HeroLevelByXpStartsALevelAtItsThreshold()
        {
            // A run is built although nothing is tapped, since the level thresholds come from its
            // game data.
            using var run = new GameRun();
            // Level 1 starts at 0 XP and level 2 at 100 in the server's game data.
            Assert.Equal(1, 0UL.GetLevelByXP());
            Assert.Equal(2, 100UL.GetLevelByXP());
        }
        [Fact]
        public void TroopSkinShownUnderTheUnitsNameWithNoCall()
        {
            using var run = new GameRun();
            TapPlace(run, 1);
            ShowTab(run, 2);
            // Snapshot of the call count before the skin opens, compared after the window shows
            // and 20 more frames have run.
            var calls = run.Server.Calls.Count;
            run.Tap(Pages + "Barracks(Clone)/BarracksTroopsTab(Clone)/Troops/TroopTier(Clone)/TroppTypeItemCollection/TroopCard(Clone)#2.OpenSkin");
            Assert.NotNull(run.Host.Find(Pages + "CombatUnitSkin(Clone)/CombatUnitSkinTab(Clone)"));
            // The skin window's title is the unit's name term, Infantry1 for card #2.
            Assert.Contains("windowsShell/title/title  \"Infantry1_name\"", run.Host.Show());
            run.Host.Frames(20);
            Assert.Equal(calls, run.Server.Calls.Count);
        }
    }
}
