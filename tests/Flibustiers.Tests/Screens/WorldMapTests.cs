/*
 * Drives the client's world-map and neighbouring screens end to end, as a player would. Most facts
 * start a GameRun that has reached the city, tap objects by the paths Show prints, wait frames for
 * popups and lists to appear, and then check either the request the server recorded under a call
 * name or the client's own state in Game.State. TapUntil, ToKingdomMap and MapObject share that
 * flow: retrying taps, entering the kingdom map once its grids are read, and finding the object
 * standing on a cell. Two facts run without a GameRun: the march prefab paths are a plain lookup,
 * and the map editor fact starts its own Host and resets engine state in a finally block.
 */
using System.Linq;
using System.Reflection;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// World map jobs as a player does them: from the city's HUD to the kingdom map,
    /// a tap on a cell, the popup's action and the window it opens, down to the call the server gets.
    /// The server stand-in's kingdom (data/kingdom.json) has the user's city at 100,200.
    /// </summary>
    [Collection("Engine")]
    public class WorldMapTests
    {
        /// <summary>
        /// Path of the army picker tab that Capture, Spy, Onslaught, SendReinforcement and the
        /// watchtower's Attack all open. Facts tap its ChooseAll and Attack actions, and treat the
        /// tab disappearing as the sign that the server accepted the march.
        /// </summary>
        const string ChooseArmyTab = "UIRoot/Manager/pagesContainer/ChooseArmy(Clone)/ChooseArmyTab(Clone)";

        /// <summary>
        /// xUnit builds a new instance for every fact, so this reset runs before each one,
        /// including facts that never start a GameRun. Clearing the static _instance by reflection
        /// means the next use creates a new loader instead of handing out the destroyed one.
        /// </summary>
        public WorldMapTests()
        {
            // The map's prefabs load through a loader kept on a DontDestroyOnLoad object that a
            // previous run's reset destroyed; the game makes it again on first use.
            typeof(UnityEngine.AsyncPrefabResourceLoaderManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>Taps and runs frames until the object at path is on screen.</summary>
        static void TapUntil(GameRun run, string tap, string path)
        {
            // As a person taps the map again when a busy frame let the first touch pass.
            for (var i = 0; i < 4 && run.Host.Find(path) == null; i++)
            {
                // Tap asserts that the tapped object exists, so a wrong tap path fails here rather
                // than at the final check. If the target is already on screen, the loop body never
                // runs and nothing is tapped.
                run.Tap(tap);
                // Each try waits at most 250 frames. With four tries, the target gets roughly 1000
                // frames, plus the 5 frames each Tap runs.
                run.Host.FramesUntil(() => run.Host.Find(path) != null, 250);
            }
            // With one frame, this only reports: it passes at once when the loop found the target,
            // and fails with the screen dump when all four tries ran out.
            run.Shows(path, 1);
        }

        /// <summary>
        /// Switches to the kingdom map and waits until its cells came in and the lock and decor grids,
        /// which the map's taps wait for, are read (the first read in a process can take seconds).
        /// </summary>
        static void ToKingdomMap(GameRun run)
        {
            // From the city, this HUD button switches the game to the kingdom map, which the first
            // fact checks through GameState.Kingdom.
            run.Tap("HudController/Hud/BottomHud/HudBottomMain");
            // The user's city stands on 100,200, so a printed line tagged with that cell means the
            // server's cells have been placed on the map. The wait allows up to 1000 frames.
            Assert.True(run.Host.FramesUntil(() => MapObject(run, "100,200") != null, 1000), "the map shows no cells:\n" + run.Host.Show());
            // Both grids are requested directly. Each callback sets a captured local, and
            // FramesUntil polls those locals, so the wait ends only once both reads have
            // completed.
            var map = Game.State.MapManager.Context;
            bool locks = false, decor = false;
            // The lock grid reports through a callback tied to the map's lifetime.
            map.GameProvider.LockCellProvider.GetGridAsync(map.Lifetime, _ => locks = true);
            // The decor grid returns a promise, and Then runs when it resolves.
            map.GameProvider.DecorProvider.GetGrid().Then(_ => decor = true);
            // The budget is 5000 frames because, as noted above, the first read in a process can
            // be slow.
            Assert.True(run.Host.FramesUntil(() => locks && decor, 5000), "the map's grids were not read");
        }

        /// <summary>The path of the map object standing on a cell, as show prints it.</summary>
        static string MapObject(GameRun run, string cell)
        {
            // Show prints one object per line. The first line carrying the tag "[cell x,y]"
            // belongs to the object on that cell. If no object stands there, the result is null.
            var line = run.Host.Show().Split('\n').FirstOrDefault(l => l.Contains("[cell " + cell + "]"));
            // Show separates the path from the rest of the line with two spaces, as in
            // "NpcTooltip(Clone)/name  \"...\"". Cutting at the first double space leaves just the
            // path.
            return line?.Substring(0, line.IndexOf("  "));
        }

        [Fact]
        public void KingdomMapHoldsTheCellsTheServerPackedAroundTheCity()
        {
            // Disposal at the end of the fact stops the server, resets engine state and deletes
            // the run's temporary data folder.
            using var run = new GameRun();

            ToKingdomMap(run);

            Assert.Equal(GameState.Kingdom, Game.Manager.CurrentState);
            // Call returns the last GetKingdomObjects request. The bounds are inclusive, running
            // from X to X+Width-1. For example, X=90 with Width=21 covers 90 to 110, and that
            // range contains 100.
            var area = run.Call<KingdomArea>("GetKingdomObjects");
            Assert.InRange(100, area.X, area.X + area.Width - 1);
            Assert.InRange(200, area.Y, area.Y + area.Height - 1);
            var grid = Game.State.MapManager.Context.CurrentKingdom.Grid;
            // The grid is the client's view of the kingdom, built from the server's packed cells.
            // The city at 104,198 carries its name in Data.
            Assert.Equal("Port Royal", grid.Get(new KingdomLocation(104, 198)).Data.CityName);
            Assert.Equal(KingdomCellObjectType.Monster, grid.Get(new KingdomLocation(98, 202)).ObjectType);
            // The ?. lets the check pass whether the cell is absent from the grid or present with
            // no data.
            Assert.Null(grid.Get(new KingdomLocation(101, 201))?.Data);
            // The NPC village and camp are named by their kind.
            Assert.Contains("NpcTooltip(Clone)/name  \"C_FriendVillageNpc_Name\"", run.Host.Show());
            // A "#2" suffix marks the second object printed with the same path; a bare path means
            // the first.
            Assert.Contains("NpcTooltip(Clone)/name#2  \"C_OrcVillageNpc_Name\"", run.Host.Show());

            // Go to coordinates: the map asks for the area around them.
            const string popup = "UIRoot/Manager/popupsContainer/KingdomMoveByCoordinatesPopUp(Clone)";
            // The navigation button opens the go-to-coordinates popup. TapUntil retries in case
            // the first touch is missed.
            TapUntil(run, "HudController/Hud/TopKingdomHud/NavigationUI", popup);
            // TypeText returns false when no input field exists at the path, so the assert catches
            // a wrong path.
            Assert.True(run.Host.TypeText(popup + "/xPosition", "300"));
            Assert.True(run.Host.TypeText(popup + "/yPosition", "600"));
            // A path followed by ".Name" taps the named action on that object, as Show lists
            // actions in brackets.
            run.Tap(popup + ".Move");
            // Waiting for exactly two calls means the call made when the map was entered cannot
            // satisfy the wait. Only the move's request can.
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Count(call => call.MethodName == "GetKingdomObjects") == 2, 1000));
            // Last picks the move's request, which must cover 300,600 with the same inclusive
            // bounds as above.
            area = (KingdomArea)run.Server.Calls.Last(call => call.MethodName == "GetKingdomObjects").Request;
            Assert.InRange(300, area.X, area.X + area.Width - 1);
            Assert.InRange(600, area.Y, area.Y + area.Height - 1);

            // The mini-map: the watchtower's answer for the ruins' kind marks the ruins at 96,196.
            const string ruins = "UIRoot/Manager/pagesContainer/MiniMapWindow(Clone)/MiniMapTab(Clone)/watchTowerObjects/miniMapObjectPrefab(Clone)";
            // The minimap button opens the minimap window. Its watchTowerObjects list holds one
            // marker for each object the watchtower reported.
            TapUntil(run, "HudController/Hud/TopKingdomHud/HudButtonMinimap", ruins);
            // Info carries the marked object's kind and location.
            var marked = run.Host.Find(ruins).GetComponent<MiniMapObject>().Info;
            Assert.Equal(KingdomCellObjectType.PassiveRuins, marked.type);
            // Locations are compared through KingdomLocation.Equals.
            Assert.True(new KingdomLocation(96, 196).Equals(marked.location));
            // No second marker exists, so the ruins are the only object marked.
            Assert.Null(run.Host.Find(ruins + "#2"));
        }

        [Fact]
        public void MapLoadListenersSeeTheMapLoaded()
        {
            using var run = new GameRun();
            // The view is taken and subscribed to before the map is entered, so the load event
            // cannot be missed.
            var view = Game.State.MapManager.View;
            // Null means the listener never ran. Assert.True on a nullable bool fails on null as
            // well as on false, so one check covers both a missing call and a call made before
            // Loaded was set.
            bool? loadedSeen = null;
            // The subscription is scoped to Game.Lifetime.
            view.SubscribeOnLoad(Game.Lifetime, () => loadedSeen = view.Loaded);

            ToKingdomMap(run);

            Assert.True(loadedSeen);
        }

        [Fact]
        public void AttackAndScoutingOnAnotherCitySendTheTroopsOfEachKind()
        {
            using var run = new GameRun();
            ToKingdomMap(run);

            // The city on 104,198 belongs to another user, and that cell is the march destination
            // checked below.
            TapUntil(run, MapObject(run, "104,198"), "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone)");
            TapUntil(run, "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone).Capture", ChooseArmyTab);
            // ChooseAll fills the picker with every troop it offers. The headcount reads 50
            // against a capacity of 100.
            run.Tap(ChooseArmyTab + ".ChooseAll");
            Assert.Contains(".HeadcountText \"50/100\"", run.Host.Show());
            // The troop row's slider dragged down from all 50 to 17.
            Assert.True(run.Host.TypeText(ChooseArmyTab + "/troops/TroopSelectItem(Clone)/slider", "17"));
            // Two frames are enough for the headcount text to follow the slider.
            run.Host.Frames(2);
            Assert.Contains(".HeadcountText \"17/100\"", run.Host.Show());
            run.Tap(ChooseArmyTab + ".Attack");

            // Call waits up to 500 frames for the server to receive StartArmyMarch.
            var march = run.Call<StartArmyMarchRequest>("StartArmyMarch");
            Assert.NotNull(march);
            Assert.Equal(104, march.ArmyChars.Destination.X);
            Assert.Equal(198, march.ArmyChars.Destination.Y);
            // The army march carries one troop kind, the infantry, at the amount the slider set.
            var troop = Assert.Single(march.ArmyChars.Army.Troops);
            Assert.Equal("Infantry1", troop.CombatUnitType.Name);
            Assert.Equal(17ul, troop.Amount);
            // The server took the march: the picker closes.
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(ChooseArmyTab) == null, 500));

            // The same city is tapped again, this time for scouting.
            TapUntil(run, MapObject(run, "104,198"), "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone)");
            TapUntil(run, "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone).Spy", ChooseArmyTab);
            run.Tap(ChooseArmyTab + ".ChooseAll");
            run.Tap(ChooseArmyTab + ".Attack");

            // The scouting request must carry the spies alone, all 10 of them, as ChooseAll
            // selected.
            var scouting = run.Call<StartEspionageMarchRequest>("StartEspionageMarch");
            Assert.Equal(104, scouting.ArmyChars.Destination.X);
            var spies = Assert.Single(scouting.ArmyChars.Army.Troops);
            Assert.Equal(CombatUnitKind.Spies, spies.CombatUnitType.Kind);
            Assert.Equal(10ul, spies.Amount);
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(ChooseArmyTab) == null, 500));
        }

        [Fact]
        public void OnslaughtOnAnEnemyAlliancesCitySendsTheJointAttackWithTheStartChosen()
        {
            using var run = new GameRun();
            // Rows of the onslaught popup, one for each start span.
            const string rows = "UIRoot/Manager/popupsContainer/OnslaughtBeginPopup(Clone)/itemsContainer/itemPrefab(Clone)";
            ToKingdomMap(run);
            TapUntil(run, MapObject(run, "104,198"), "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone)");

            // A row a start span, the last one (Long) on; the second chosen, then the fourth (in an hour): one start stays on.
            TapUntil(run, "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone).Onslaught", rows + "#7");
            // Choosing the second row and then the fourth must leave the fourth chosen. The
            // request below carries In1Hour.
            run.Tap(rows + "#2");
            run.Tap(rows + "#4");
            // OnSelectClick confirms the start span and opens the army picker.
            TapUntil(run, "UIRoot/Manager/popupsContainer/OnslaughtBeginPopup(Clone).OnSelectClick", ChooseArmyTab);
            run.Tap(ChooseArmyTab + ".ChooseAll");
            run.Tap(ChooseArmyTab + ".Attack");

            var attack = run.Call<JointAttackRequest>("InitiateJointAttack");
            Assert.Equal(JointAttackStartSpan.In1Hour, attack.StartIn);
            // The target is the city's owner, user 2.
            Assert.Equal(2, attack.TargetId.UserId.Id);
            Assert.Equal(104, attack.Destination.X);
            Assert.Equal(198, attack.Destination.Y);
            // All the troops the picker offers: the 50 infantry and the 10 spies.
            Assert.Equal(60ul, attack.Army.Count);
            // Infantry must be present at its full 50, alongside the spies counted in the total.
            Assert.Contains(attack.Army.Troops, troop => troop.CombatUnitType.Name == "Infantry1" && troop.Amount == 50);
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(ChooseArmyTab) == null, 500), "the picker stayed open");
        }

        [Fact]
        public void MarchUnderWayIsRecalledFromTheMarchList()
        {
            using var run = new GameRun();
            // First row of the marches list on the Staff page.
            const string row = "UIRoot/Manager/pagesContainer/Staff(Clone)/StaffMarchesTab(Clone)/Marches/MarchItem(Clone)";
            const string popup = "UIRoot/Manager/popupsContainer/RecallMarchPopup(Clone)";
            // The menu button on the bottom HUD opens the menu tab, which is the entry point for
            // the later taps.
            TapUntil(run, "HudController/Hud/BottomHud/HudBottomMenu", "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)");
            // ShowMarches opens the Staff page on its marches tab. The wait ends when a march row
            // is present.
            TapUntil(run, "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone).ShowMarches", row);

            // DismissMarch opens the recall popup. The wait targets its item card because Apply is
            // tapped on that card.
            TapUntil(run, row + ".DismissMarch", popup + "/cardContainer/itemWidget(Clone)");
            run.Tap(popup + "/cardContainer/itemWidget(Clone).Apply");

            // The RecallMarch request is the MarchId of the row that was shown, owned by user 1.
            var recalled = run.Call<MarchId>("RecallMarch");
            Assert.Equal(13, recalled.Id.FirstPart);
            Assert.Equal(1, recalled.UserId.Id);

            // Back home, the server says the march returned: it leaves the map and the list.
            run.Server.Notify("MarchStatusChanged", new MarchInfo { MarchId = recalled, MarchKind = (int)MarchKind.ArmyMarch,
                MarchState = (int)MarchState.Returned, SourceLocation = new KingdomLocation(100, 200), DestinationLocation = new KingdomLocation(102, 204) });
            // One wait covers both effects of the Returned status: the map's march list empties
            // and the row leaves the list.
            Assert.True(run.Host.FramesUntil(() => Game.State.MapManager.Context.UserMarches.Count == 0 && run.Host.Find(row) == null, 1000));
        }

        [Fact]
        public void StaffTroopsTabCountsEveryKindInTheCity()
        {
            using var run = new GameRun();
            // Opens the Staff page on its troops tab, as in OpenStaffTroopsTab below.
            OpenStaffTroopsTab(run);

            // Unfiltered, the tab counts the 50 infantry and the 10 spies.
            Assert.Contains(".TotalTroopsCountText \"60\"", run.Host.Show());
        }

        [Fact]
        public void StaffTroopsTabAddsUpTheSameUnitOfTwoAlliesOnceHoweverOftenItRefreshes()
        {
            using var run = new GameRun();
            OpenStaffTroopsTab(run);

            // Anne's 20 infantry are stationed; Calico brings 30 more of that unit, then another change refreshes the tab.
            var calico = new MarchId { Id = new ProtoGuid { FirstPart = 16, SecondPart = 1 }, UserId = new UserId { Id = 4 } };
            // The same entry and the same id are used for both notifications, so the update refers
            // to the reinforcement that was added.
            var entry = new ReinforcementEntry { ReinforcementId = calico, OwnerInfo = new UserInfoCropped { UserId = new UserId { Id = 4 }, UserName = "Calico" },
                Army = new ArmyState { Troops = { new Troop(new CombatUnitType(CombatUnitKind.Infantry, "Infantry1"), 30) } } };
            // ADDED brings 30 more infantry to the 20 already stationed, giving 50.
            run.Server.Notify("ReceivedReinforcementUpdated", new ReinforcementNotification { ReinforcementId = calico, Action = ReinforcementUpdateActionKind.ADDED, Data = entry });
            // The wait ends as soon as the total shows 50. On failure, the screen dump is the
            // message.
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains(".TotalReinforcementsCountText \"50\""), 500), run.Host.Show());
            // UPDATED with unchanged data triggers a refresh of the tab.
            run.Server.Notify("ReceivedReinforcementUpdated", new ReinforcementNotification { ReinforcementId = calico, Action = ReinforcementUpdateActionKind.UPDATED, Data = entry });
            // Thirty frames give the refresh time to redraw the total.
            run.Host.Frames(30);

            // Still 50, not 80: the refresh must recount the entries rather than add the update on
            // top of the earlier sum.
            Assert.Contains(".TotalReinforcementsCountText \"50\"", run.Host.Show());
            // The stationed entry still holds its own 20, so summing must not write into that
            // entry's army.
            Assert.Equal(20ul, Game.State.ReinforcementManager.StationedReinforcementsList[0].Army.Troops[0].Amount);
        }

        private static void OpenStaffTroopsTab(GameRun run)
        {
            // Toggle of the window shell's tab strip. Suffixes pick the second and third tabs.
            const string toggle = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";
            TapUntil(run, "HudController/Hud/BottomHud/HudBottomMenu", "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)");
            TapUntil(run, "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone).ShowMarches", "UIRoot/Manager/pagesContainer/Staff(Clone)/StaffMarchesTab(Clone)");
            // The third tab is tapped first, then the second, and the wait below expects the
            // troops info tab.
            run.Tap(toggle + "#3");
            run.Tap(toggle + "#2");
            // Shows waits up to 200 frames for the troops tab.
            run.Shows("UIRoot/Manager/pagesContainer/Staff(Clone)/StaffTroopsInfoTab(Clone)", 200);
        }

        [Fact]
        public void MarchWithEveryMarchSlotUsedIsRefusedBeforeTheServer()
        {
            using var run = new GameRun();
            ToKingdomMap(run);
            // A second march under way fills the user's two march slots.
            run.Server.Notify("MarchStatusChanged", new MarchInfo
            {
                MarchId = new MarchId { Id = new ProtoGuid { FirstPart = 14, SecondPart = 1 }, UserId = new UserId { Id = 1 } },
                MarchKind = 1, MarchState = (int)MarchState.MovingForward,
                TimerInfo = new TimerInfo("march14", 639331488000000000, 641868192000000000, TimerKind.MarchTimer),
                SourceLocation = new KingdomLocation(100, 200), DestinationLocation = new KingdomLocation(98, 198),
            });
            // Two user marches mean the existing one plus the one just announced.
            Assert.True(run.Host.FramesUntil(() => Game.State.MapManager.Context.UserMarches.Count == 2, 1000));
            TapUntil(run, MapObject(run, "104,198"), "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone)");

            // With every slot used, Capture opens an OK dialog instead of the army picker.
            TapUntil(run, "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone).Capture", "UIRoot/Manager/popupsContainer/OkDialogPopUp(Clone)");

            // Thirty more frames give a wrongly opened picker or a stray call time to show up
            // before the negative checks.
            run.Host.Frames(30);
            Assert.Null(run.Host.Find(ChooseArmyTab));
            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "StartArmyMarch");
        }

        [Fact]
        public void HudShowsTheIncomingAttackAndTheFreeShieldGoesToTheServer()
        {
            using var run = new GameRun();

            // The incoming-attack button opens the list, and the wait ends at its first item.
            TapUntil(run, "HudController/Hud/TopCityHud/HudButtonIncomingAttack", "UIRoot/Manager/pagesContainer/IncomingAttackList(Clone)/IncomingAttackListTab(Clone)/itemsContainer/item(Clone)");
            // Single requires exactly one incoming attack in the map context, made by user 2.
            Assert.Equal(2, Game.State.MapManager.Context.IncomingAttack.GetDatas().Single().AttackerInfo.UserId.Id);
            // The attacker's card opens his profile.
            TapUntil(run, "UIRoot/Manager/pagesContainer/IncomingAttackList(Clone)/IncomingAttackListTab(Clone)/itemsContainer/item(Clone)/userInfoAttackerWidget.OnInfoClick", "UIRoot/Manager/pagesContainer/PlayerInfo(Clone)/PlayerInfoTab(Clone)");
            // Closing the profile returns to the city HUD. The free shield button being present
            // again ends the wait.
            TapUntil(run, "UIRoot/Manager/windowsShell/title/closeButton", "HudController/Hud/TopCityHud/HudButtonFreeShield");

            TapUntil(run, "HudController/Hud/TopCityHud/HudButtonFreeShield", "UIRoot/Manager/popupsContainer/FreeShieldPopup(Clone)");
            // ApplyShield on the free shield popup asks the server to activate the shield.
            run.Tap("UIRoot/Manager/popupsContainer/FreeShieldPopup(Clone).ApplyShield");
            // Call returns null when no ActivateFreeShield call arrives within its frames, so a
            // non-null request proves the call was made.
            Assert.NotNull(run.Call<Void>("ActivateFreeShield"));
        }

        [Fact]
        public void FreeShieldPopupShownAgainRebindsOnceOnAShieldChange()
        {
            using var run = new GameRun();
            const string popup = "UIRoot/Manager/popupsContainer/FreeShieldPopup(Clone)";
            TapUntil(run, "HudController/Hud/TopCityHud/HudButtonFreeShield", popup);
            // The popup's content component is both the binding source and the parent of the
            // test's binder.
            var content = run.Host.Find(popup).GetComponent<FreeShieldPopupContent>();
            // What the prefab holds: a binder under the popup showing its cooldown timer.
            var label = new UnityEngine.GameObject("shieldTimer");
            // In Unity, AddComponent on an inactive object defers Awake, so the binder's source
            // can be set before Awake runs.
            label.SetActive(false);
            label.transform.SetParent(content.transform, false);
            var binder = label.AddComponent<CountingBinder>();
            // Points the binder at the content's ShieldTimer member.
            BindingTests.SetSource(binder, content, "ShieldTimer");
            // Activating the object runs Awake, and Awake's Init reads the source set above.
            label.SetActive(true);

            // Closed and opened twice more in the same session.
            for (var i = 0; i < 2; i++)
            {
                // Escape closes the popup. The wait below confirms it has gone before it is
                // reopened.
                UnityEngine.StandIn.PressKey(UnityEngine.KeyCode.Escape);
                Assert.True(run.Host.FramesUntil(() => run.Host.Find(popup) == null, 250), "the popup did not close");
                TapUntil(run, "HudController/Hud/TopCityHud/HudButtonFreeShield", popup);
            }
            // Assert.Same proves the reopened popup reuses the same content object, so the test's
            // binder is still under it.
            Assert.Same(content, run.Host.Find(popup).GetComponent<FreeShieldPopupContent>());
            // Zeroing the count leaves only rebinds caused by the shield change below.
            binder.Binds = 0;

            // The notification sets the last activation time to now.
            run.Server.Notify("FreeShieldActivationTicksChanged", new FreeShieldActivationTicksChangedNotification { LastActivationTicks = System.DateTime.UtcNow.Ticks });
            run.Host.Frames(10);
            // Exactly one rebind after three showings: reopening must not leave extra
            // subscriptions that each rebind on the change.
            Assert.Equal(1, binder.Binds);
        }

        /// <summary>A binder that counts how often its popup rebinds it.</summary>
        class CountingBinder : Binding.ABinder
        {
            /// <summary>
            /// Public so the fact can read it and reset it to zero.
            /// </summary>
            public int Binds;
            /// <summary>
            /// Filled by Init.
            /// </summary>
            System.Func<string> _getter;

            void Awake()
            {
                // Init is the base binder's setup call and receives the getter field by reference.
                Init(ref _getter);
            }

            protected override void Bind(bool init)
            {
                // Counts every bind, whether or not it is the initial one.
                Binds++;
            }
        }

        [Fact]
        public void EnemyArmyMarchOnTheUsersCityIsDrawnRed()
        {
            // The provider is built with null and no game running. The fact checks only the path
            // lookup.
            var paths = new Map.Providers.MapPrefabPathProvider(null);

            // Enemy army marches toward the user's city use the red march line.
            Assert.Equal("Prefabs/MarcheLines/MarcheLineRed", paths.GetMarchLinePrefabPath(Map.Objects.MapMarchOwnerType.Enemy, MarchKind.ArmyMarch, Map.Objects.MarchMoveType.MoveToSelf));
            // The march center for an enemy army march moving away from the user is also red.
            Assert.Equal("Prefabs/MarchesCenter/MarchCenterRed", paths.GetMarchCenterPrefabPath(Map.Objects.MapMarchOwnerType.Enemy, MarchKind.ArmyMarch, Map.Objects.MarchMoveType.MoveFromSelf));
        }

        [Fact]
        public void EmptyCellMovesTheCityThere()
        {
            using var run = new GameRun();
            ToKingdomMap(run);

            // A "cell x,y" path taps the map cell directly. 101,203 has nothing on it, so the
            // empty-cell popup opens.
            TapUntil(run, "cell 101,203", "UIRoot/Manager/popupsContainer/EmptyCellPopUp(Clone)");
            run.Tap("UIRoot/Manager/popupsContainer/EmptyCellPopUp(Clone).MoveCity");

            // The TeleportCity request is the target location itself.
            var to = run.Call<KingdomLocation>("TeleportCity");
            Assert.Equal(101, to.X);
            Assert.Equal(203, to.Y);
        }

        [Fact]
        public void ConvoyToAnAllyCarriesTheAmountsSetOnTheResourceRows()
        {
            using var run = new GameRun();
            ToKingdomMap(run);
            // Calico's city is of the user's alliance, as the map's packed alliance table says (Blackbeard's, first, of Sea Dogs).
            Assert.Contains("CityTooltip(Clone)/allianceName#2  \"[BLK] Black Flags\"", run.Host.Show());
            const string popup = "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone)";
            // The city on 104,200 belongs to an alliance member, user 4.
            TapUntil(run, MapObject(run, "104,200"), popup);
            // Reading the popup's action component checks the reasons the send-help action is
            // offered.
            var actions = run.Host.Find(popup).GetComponent<Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom.UserCityAction>();
            Assert.True(actions.SameAlliance);
            Assert.True(actions.CanSendResources);
            const string tab = "UIRoot/Manager/pagesContainer/MarketResourcesHelp(Clone)/MarketResourcesHelpTab(Clone)";

            // SendHelp opens the market's resource help tab for that city.
            TapUntil(run, popup + ".SendHelp", tab);
            // One row for each of the six resources.
            Assert.NotNull(run.Host.Find(tab + "/itemsContainer/itemPrefab(Clone)#6"));
            Assert.Null(run.Host.Find(tab + "/itemsContainer/itemPrefab(Clone)#7"));
            // The bare path is the first row, food. The "#2" row is stone.
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone)/amount", "300"));
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone)/amount#2", "200"));
            run.Tap(tab + ".SendResources");

            var convoy = run.Call<StartTradeConvoyRequest>("StartTradeConvoy");
            Assert.Equal(4, convoy.Receiver.Id);
            Assert.Equal(104, convoy.Destination.Location.X);
            Assert.Equal(200, convoy.Destination.Location.Y);
            // Only the two rows with amounts are sent. Rows left at zero do not appear in the
            // request.
            Assert.Equal(2, convoy.Resources.Resources.Count);
            Assert.Contains(convoy.Resources.Resources, r => r.ResourceType == ResourceType.Food && r.Amount == 300);
            Assert.Contains(convoy.Resources.Resources, r => r.ResourceType == ResourceType.Stone && r.Amount == 200);
        }

        [Fact]
        public void ConvoyOverTheSendLimitIsCutDownToTheLimitAlsoWhenASmallRowCannotGiveItsShare()
        {
            using var run = new GameRun();
            ToKingdomMap(run);
            const string popup = "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone)";
            const string tab = "UIRoot/Manager/pagesContainer/MarketResourcesHelp(Clone)/MarketResourcesHelpTab(Clone)";
            TapUntil(run, MapObject(run, "104,200"), popup);
            TapUntil(run, popup + ".SendHelp", tab);
            // Rows: food, stone, iron, wood, silver, gold; the limit is 10,000. Stone, wood and gold come first.
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone)/amount#2", "2000"));
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone)/amount#4", "4000"));
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone)/amount#6", "10"));
            // 5,000 food makes 11,010: the 1,010 over comes off the others, the 10 gold wholly.
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone)/amount", "5000"));
            run.Tap(tab + ".SendResources");

            var convoy = run.Call<StartTradeConvoyRequest>("StartTradeConvoy");
            // The amounts are summed as long and compared as ulong. The cut must land on exactly
            // the limit.
            Assert.Equal(10000ul, (ulong)convoy.Resources.Resources.Sum(r => (long)r.Amount));
            // Food, the row set last, keeps its full 5000.
            Assert.Contains(convoy.Resources.Resources, r => r.ResourceType == ResourceType.Food && r.Amount == 5000);
            // The 10 gold cannot give its share and is removed entirely. The rest of the cut,
            // 1000, comes off stone and wood.
            Assert.DoesNotContain(convoy.Resources.Resources, r => r.ResourceType == ResourceType.Gold);
        }

        [Fact]
        public void MarketFromTheMenuListsTheMembersAndOpensTheConvoyToTheOneChosen()
        {
            using var run = new GameRun();
            const string menu = "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)";
            const string toggle = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";
            // Fourth member row of the market's aid tab, the ally who receives the convoy.
            const string calico = "UIRoot/Manager/pagesContainer/Market(Clone)/MarketAidTab(Clone)/itemsContainer/MemberPrefab(Clone)#4";
            TapUntil(run, "HudController/Hud/BottomHud/HudBottomMenu", menu);
            TapUntil(run, menu + ".OpenMarket", "UIRoot/Manager/pagesContainer/Market(Clone)/GeneralInfoTab(Clone)");
            // Taps the first tab, then the second below, which lists the members.
            run.Tap(toggle);
            TapUntil(run, toggle + "#2", calico);

            // The member's SendResourcesHelp opens the same resource help tab as the map popup.
            TapUntil(run, calico + ".SendResourcesHelp", "UIRoot/Manager/pagesContainer/MarketResourcesHelp(Clone)/MarketResourcesHelpTab(Clone)");

            // The tab is addressed to the chosen member.
            Assert.Contains(".PlayerName \"Calico\"", run.Host.Show());
        }

        [Fact]
        public void ReinforcementGoesToTheAllyWithTheChosenTroops()
        {
            using var run = new GameRun();
            ToKingdomMap(run);
            TapUntil(run, MapObject(run, "104,200"), "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone)");

            // SendReinforcement on the ally's city opens the army picker.
            TapUntil(run, "UIRoot/Manager/popupsContainer/UserCityPopUp(Clone).SendReinforcement", ChooseArmyTab);
            run.Tap(ChooseArmyTab + ".ChooseAll");
            run.Tap(ChooseArmyTab + ".Attack");

            var reinforcement = run.Call<StartReinforcementMarchRequest>("StartReinforcementMarch");
            // The receiver is user 4, the same ally who received the convoy.
            Assert.Equal(4, reinforcement.ReceiverId.UserId.Id);
            // 60 is the 50 infantry plus the 10 spies that ChooseAll picks.
            Assert.Equal(60ul, reinforcement.Army.Count);
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(ChooseArmyTab) == null, 500));
        }

        [Fact]
        public void HeroAttacksTheMonsterItHasTheEnergyForAndIsRefusedTheOtherBeforeTheServer()
        {
            const string popup = "UIRoot/Manager/popupsContainer/MonsterPopUp(Clone)";
            using var run = new GameRun();
            ToKingdomMap(run);
            // 98,202 holds the monster found in the grid in the first fact.
            TapUntil(run, "cell 98,202", popup);

            // OneHitAttack sends the hero at once, with no army picker.
            run.Tap(popup + ".OneHitAttack");

            var march = run.Call<StartHeroMarchRequest>("StartHeroMarch");
            Assert.Equal(98, march.Destination.X);
            Assert.Equal(202, march.Destination.Y);
            // The single hit goes out as the protocol's usual attack.
            Assert.Equal(HeroAttackType.UsualAttack, march.HeroAttackType);
            // The popup closes once the march has gone out.
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(popup) == null, 500));

            // The level-5 monster costs 50 energy, the hero has 20.
            TapUntil(run, "cell 96,204", popup);
            // For the level-5 monster at 96,204, the hero lacks energy, so the remaining-energy
            // popup opens instead.
            TapUntil(run, popup + ".OneHitAttack", "UIRoot/Manager/popupsContainer/RemainEnergyPopUp(Clone)");

            run.Host.Frames(30);
            // Still a single StartHeroMarch, the first attack's. The refused attack made no call.
            Assert.Single(run.Server.Calls, call => call.MethodName == "StartHeroMarch");
        }

        [Fact]
        public void MonsterRestrictionGoesOnceTheResearchThatUnlocksItsLevelFinishes()
        {
            const string popup = "UIRoot/Manager/popupsContainer/MonsterPopUp(Clone)";
            using var run = new GameRun();
            ToKingdomMap(run);
            // The level-5 monster is above the attack level 1 the user has learned.
            TapUntil(run, "cell 96,204", popup);
            // The restrictions widget sits inside the monster popup.
            var restrictions = run.Host.Find(popup).GetComponentInChildren<Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom.MonsterRestrictionsInfo>();
            Assert.True(restrictions.HaveRestrictions);

            // The research finishes: its boost raises the attack level to 5, then the research is done.
            var gunnery = new ResearchWithLevel("Research_Gunnery", 1);
            var boosts = new ExtendedBoostList();
            // The research provides a boost of 4. Added to the user's attack level of 1, that
            // gives 5.
            boosts.Boosts.Add(new BoostValueWithProvider(new BoostWithProvider(new BoostProviderId(gunnery), BoostKind.MonsterAttackLevelValue), 4));
            // The boost arrives before the research completes, so the level is already raised when
            // completion is handled.
            run.Server.Notify("BoostChanged", boosts);
            run.Server.Notify("ResearchChanged", new ResearchChangedNotification { ResearchInfo = new ResearchInfo { Research = gunnery, State = ResearchState.Completed } });
            run.Host.Frames(30);

            // 1 + 4 = 5 is the current monster attack level.
            Assert.Equal(5ul, Game.State.BoostsBag.GetCurrentValue(BoostKind.MonsterAttackLevelValue));
            // With level 5 reached, the level-5 monster has no restriction left.
            Assert.False(restrictions.HaveRestrictions);
        }

        [Fact]
        public void MarkersListCountsTheMarkersAgainstTheLimitTheServerGives()
        {
            using var run = new GameRun();
            TapUntil(run, "HudController/Hud/BottomHud/HudBottomMenu", "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)");
            // ShowLandmarks opens the markers list. The wait ends at its first row.
            TapUntil(run, "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone).ShowLandmarks", "UIRoot/Manager/pagesContainer/Markers(Clone)/MarkersTab(Clone)/itemsContainer/markerItemPrefab(Clone)");

            // One marker against a limit of 5, printed with the tab's actions.
            Assert.Contains("MarkersTab(Clone)  [Open] [OpenShop] [OnBackClick] .CurrentLandmarkAmount \"1/5\"", run.Host.Show());
            // Its shop sells the card that raises the limit.
            TapUntil(run, "UIRoot/Manager/pagesContainer/Markers(Clone)/MarkersTab(Clone).OpenShop", "UIRoot/Manager/pagesContainer/PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)/itemsContainer/itemPrefab(Clone)");
            // The shop row is named by its text key.
            Assert.Contains(".Name \"CardIncreaseLandmarksLimit_Name\"", run.Host.Show());
        }

        [Fact]
        public void EditedMarkerGoesToTheServerWithItsComment()
        {
            using var run = new GameRun();
            TapUntil(run, "HudController/Hud/BottomHud/HudBottomMenu", "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)");
            const string row = "UIRoot/Manager/pagesContainer/Markers(Clone)/MarkersTab(Clone)/itemsContainer/markerItemPrefab(Clone)";
            const string popup = "UIRoot/Manager/popupsContainer/MarkerInfoPopUp(Clone)";
            TapUntil(run, "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone).ShowLandmarks", row);

            // EditMarker on the first row opens its info popup.
            TapUntil(run, row + ".EditMarker", popup);
            // Sets the comment field before saving.
            Assert.True(run.Host.TypeText(popup + "/comment", "Pirate nest"));
            run.Tap(popup + ".SaveMarker");

            // SetMarker carries the edited marker's location, 104,198, and the typed comment.
            var marker = run.Call<KingdomMarkerRequest>("SetMarker");
            Assert.Equal(104, marker.Location.X);
            Assert.Equal(198, marker.Location.Y);
            Assert.Equal("Pirate nest", marker.Comment);
        }

        [Fact]
        public void MarkerAddedFromACellGoesToTheServerWithThatCell()
        {
            using var run = new GameRun();
            ToKingdomMap(run);
            const string popup = "UIRoot/Manager/popupsContainer/MarkerInfoPopUp(Clone)";
            TapUntil(run, "cell 101,203", "UIRoot/Manager/popupsContainer/EmptyCellPopUp(Clone)");

            run.Tap("UIRoot/Manager/popupsContainer/EmptyCellPopUp(Clone).OpenMarkerInfo");
            // The marker's popup shows once the cell's popup has hidden.
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains(".LocationText \"1:101:203\""), 1000), run.Host.Show());
            Assert.True(run.Host.TypeText(popup + "/comment", "Cove"));
            run.Tap(popup + ".SaveMarker");

            // The wait matches the request by content, a marker request for 101,203, rather than
            // by method name.
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Any(call => call.Request is KingdomMarkerRequest { Location: { X: 101, Y: 203 } }), 500));
            // The last SetMarker is the one just saved.
            var marker = (KingdomMarkerRequest)run.Server.Calls.Last(call => call.MethodName == "SetMarker").Request;
            Assert.Equal("Cove", marker.Comment);
            // Saving closes the marker popup.
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(popup) == null, 200), "the marker's popup stayed open");
        }

        [Fact]
        public void NavigatorListsTheObjectsOfTheChosenKindAndLevelAndSavesTheRangeAsTheQuickSearchFilter()
        {
            using var run = new GameRun();
            const string menu = "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)";
            const string tab = "UIRoot/Manager/pagesContainer/Watchtower(Clone)/WatchtowerNavigatorTab(Clone)";
            const string levels = "UIRoot/Manager/popupsContainer/ToggleListSelectorPopup(Clone)/itemsContainer/itemPrefab(Clone)";
            // Shared prefix of the navigator's scroll rows. It ends in a slash so row names can be
            // appended.
            const string rows = tab + "/infiniteScroll/m_Content/";
            TapUntil(run, "HudController/Hud/BottomHud/HudBottomMenu", menu);
            TapUntil(run, menu + ".ShowNavigator", tab);

            // The cities the watchtower finds, the user's own left out: Calico's, an ally's, and Blackbeard's.
            run.Shows(rows + "itemCity(Clone)#2", 500);
            Assert.Contains(rows + "itemCity(Clone)/textUserName  \"Calico\"", run.Host.Show());
            Assert.Contains(rows + "itemCity(Clone)/textUserName#2  \"Blackbeard\"", run.Host.Show());

            // The level filter opens the selector popup. Its second row is the second level range.
            TapUntil(run, tab + ".LocationLevelFilterClick", levels + "#2");
            run.Tap(levels + "#2");
            // Saving the current kind and range sends them to the server.
            run.Tap(tab + ".SaveCurrentToFastFilter");

            // The cities of levels 1 to 3, the second of the level ranges.
            var filter = run.Call<WatchTowerRequest>("SetWatchTowerFilter");
            Assert.Equal((int)KingdomCellObjectType.UserCity, filter.ObjectType);
            Assert.Equal(1, filter.Range.MinimalLevel);
            Assert.Equal(3, filter.Range.MaximalLevel);

            // The monsters (the eighth kind) of the first level: the level-1 monster alone, not the level-5 one.
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(levels) == null, 200), "the level popup stayed open");
            // The kind selector's eighth row is the monsters.
            TapUntil(run, tab + ".LocationTypeFilterClick", levels + "#8");
            run.Tap(levels + "#8");
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(levels) == null, 200), "the kind popup stayed open");
            TapUntil(run, tab + ".LocationLevelFilterClick", levels + "#2");
            run.Tap(levels + "#2");
            // The level choice triggers a new GetWatchTowerObjects call whose range tops out at 1.
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Any(call => call.MethodName == "GetWatchTowerObjects"
                && ((WatchTowerRequest)call.Request).Range.MaximalLevel == 1), 500));
            // Exactly one monster row, at 98:202. No second row appears.
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains(rows + "itemMonster(Clone)/textLocation  \"98:202\"")
                && !run.Host.Show().Contains(rows + "itemMonster(Clone)#2"), 500), run.Host.Show());
        }

        [Fact]
        public void AttackFromTheWatchtowersCityRowOpensThePickerForThatCity()
        {
            using var run = new GameRun();
            const string menu = "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)";
            const string rows = "UIRoot/Manager/pagesContainer/Watchtower(Clone)/WatchtowerNavigatorTab(Clone)/infiniteScroll/m_Content/";
            TapUntil(run, "HudController/Hud/BottomHud/HudBottomMenu", menu);
            // Opens the navigator and waits for the second city row.
            TapUntil(run, menu + ".ShowNavigator", rows + "itemCity(Clone)#2");

            // Blackbeard's city of level 3: the user's citadel of level 1 is no threat to a newcomer, so no warning first.
            TapUntil(run, rows + "itemCity(Clone)#2.Attack", ChooseArmyTab);
            run.Tap(ChooseArmyTab + ".ChooseAll");
            run.Tap(ChooseArmyTab + ".Attack");
            // The march targets that row's city at 104,198.
            var march = run.Call<StartArmyMarchRequest>("StartArmyMarch");
            Assert.Equal(104, march.ArmyChars.Destination.X);
            Assert.Equal(198, march.ArmyChars.Destination.Y);
        }

        [Fact]
        public void MapEditorGraphLocksItsCellsOnTheEditorsMap()
        {
            // No GameRun is used here, so the engine state is reset by hand.
            UnityEngine.StandIn.Reset();
            // A unique temporary folder keeps this fact's data apart from other runs.
            var data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "flib-editor-" + System.Guid.NewGuid().ToString("N"));
            try
            {
                // This Host runs the editor scene. No GameServer is started in this fact.
                var host = new Player.Host(data, Player.Host.FindResources(), GameServer.Server.Host, 1) { FrameMilliseconds = 2 };
                // Set before Start: space-separated x,y pairs of the cells to lock.
                Player.MapEditorScene.LockCells = "100,201 101,201";
                // Starts the editor scene by its name instead of the game.
                host.Start(Player.MapEditorScene.Name);
                Map.View.Controllers.MapGridLockCellsController locks = null;
                // The chain is null until the editor's kingdom and view exist. The lambda stores
                // the controller in locks and waits for Loaded, up to 3000 frames.
                Assert.True(host.FramesUntil(() => (locks = Map.MapEditorStartBehaviour.Instance?.Kingdom.Context.Manager.View.ViewContext?
                    .Get<Map.View.Controllers.MapGridLockCellsController>())?.Loaded == true, 3000));

                // Runs the editor's graph, which must lock the two cells.
                Player.MapEditorScene.Run();

                // Both listed cells are locked, and the next cell in the row is not.
                Assert.True(locks.IsLocked(100, 201));
                Assert.True(locks.IsLocked(101, 201));
                Assert.False(locks.IsLocked(102, 201));
            }
            finally
            {
                // The finally block resets engine state even when an assertion fails, so later
                // facts start clean.
                UnityEngine.StandIn.Reset();
                // Removes the editor's temporary folder.
                System.IO.Directory.Delete(data, true);
            }
        }

        [Fact]
        public void KingdomsOverviewMigratesToTheChosenKingdom()
        {
            using var run = new GameRun();
            ToKingdomMap(run);
            const string info = "UIRoot/Manager/pagesContainer/KingdomInfo(Clone)/KingdomInfoTab(Clone)";

            // The button switches to the overview of the kingdoms. The wait ends at the kingdom1
            // tile.
            TapUntil(run, "HudController/Hud/TopKingdomHud/KingdomsMapButtonController", "KingdomsMap(Clone)/mapView/mapTile(Clone)/kingdom1");
            Assert.Equal(GameState.KingdomsMap, Game.Manager.CurrentState);
            // The overview's button lists the kingdoms.
            TapUntil(run, "HudController/Hud/TopKingdomsMapHud/KingdomsListButtonController", "UIRoot/Manager/pagesContainer/KingdomsList(Clone)/KingdomsListTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone)#2");
            // Closing the list returns to the overview map.
            run.Tap("UIRoot/Manager/windowsShell/title/closeButton");
            // ShowKingdomInfo on the tile opens that kingdom's info tab.
            TapUntil(run, "KingdomsMap(Clone)/mapView/mapTile(Clone)/kingdom1.ShowKingdomInfo", info);
            // GoToKingdom asks for confirmation first.
            TapUntil(run, info + ".GoToKingdom", "UIRoot/Manager/popupsContainer/YesNoDialogPopUp(Clone)");
            run.Tap("UIRoot/Manager/popupsContainer/YesNoDialogPopUp(Clone).Accept");

            // The migration request names kingdom 2.
            Assert.Equal(2, run.Call<KingdId>("MoveToDifferentKingdom").Id);
        }

        [Fact]
        public void StationedReinforcementIsSentBackFromTheGarrison()
        {
            using var run = new GameRun();
            const string menu = "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)";
            const string row = "UIRoot/Manager/pagesContainer/Garrison(Clone)/GarrisonReinforcementsTab(Clone)/itemsContainer/itemPrefab(Clone)";
            const string detail = "UIRoot/Manager/pagesContainer/ReinforcementDetail(Clone)/ReinforcementDetailTab(Clone)";
            TapUntil(run, "HudController/Hud/BottomHud/HudBottomMenu", menu);
            // OpenGarrison opens the garrison. The wait is for its second tab's toggle.
            TapUntil(run, menu + ".OpenGarrison", "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle#2");
            // The first tab is tapped, then the second below, which lists the stationed
            // reinforcements.
            run.Tap("UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle");
            TapUntil(run, "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle#2", row);

            // ShowDetails opens the reinforcement's detail tab.
            TapUntil(run, row + ".ShowDetails", detail);
            run.Tap(detail + ".SendBackClick");

            // ExpelReinforcements carries the reinforcement's MarchId, owned by user 3.
            var expelled = run.Call<MarchId>("ExpelReinforcements");
            Assert.Equal(3, expelled.UserId.Id);
        }
    }
}
