/*
 * Runs alliance jobs in a GameRun. OpenAlliance starts the game, taps the HUD alliance button and
 * steps twenty frames; this lands in the user's alliance, or in the creation window with the
 * data-noalliance set. OpenBannerEditor continues from there into the management tab. Each test
 * taps through paths built from the page, popup and tab constants, then checks the request the
 * client sent for a named server call or text in the screen dump. Some tests reach alliance
 * screens from the menu, the events button or a pushed notification instead.
 */
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using Xunit;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Tests
{
    /// <summary>Alliance jobs as a player runs them from the HUD's alliance button.</summary>
    [Collection("Engine")]
    public class AllianceTests
    {
        const string Pages = "UIRoot/Manager/pagesContainer/";
        const string Popups = "UIRoot/Manager/popupsContainer/";
        const string MyAlliance = Pages + "Alliance(Clone)/Alliance_MyAllianceTab(Clone)";

        /// <summary>
        /// The creation tab, shown instead of the user's alliance when the user has none.
        /// </summary>
        const string Create = Pages + "AllianceCreate(Clone)/Alliance_CreateTab(Clone)";
        /// <summary>
        /// First tab toggle of the window shell; "#2", "#3" and "#4" reach the later tabs, and
        /// tests tap the first one before the one they want.
        /// </summary>
        const string Toggle = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";

        /// <summary>The game in the city, the alliance button tapped: the user's alliance, or with no alliance the creation window.</summary>
        static GameRun OpenAlliance(bool inAlliance = true)
        {
            // A null data name keeps the default data, in which the alliance requests below carry
            // alliance 7; data-noalliance starts the user in no alliance.
            var run = new GameRun(inAlliance ? null : "data-noalliance");
            run.Tap("HudController/Hud/BottomHud/HudBottomAlliance");
            run.Host.Frames(20);
            return run;
        }

        [Fact]
        public void WallMessageReachesTheServerWithTheTextTyped()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenMessageWall");
            run.Tap(Pages + "AllianceMessageWall(Clone)/Alliance_MessageWallTab(Clone).WriteWallMessage");
            Assert.True(run.Host.TypeText(Popups + "AllianceWriteWallMessagePopup(Clone).Input", "Ahoy mates"));
            run.Tap(Popups + "AllianceWriteWallMessagePopup(Clone).ApplyMessage");

            var post = run.Call<AlliancePostWallMessageRequest>("PostAllianceWallMessage");
            Assert.Equal("Ahoy mates", post.Text);
            // Alliance 7 is the user's alliance in the default data, and most requests below echo
            // it.
            Assert.Equal(7, post.AllianceId.Id);
        }

        [Fact]
        public void WallMessageDeletedLeavesTheWall()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenMessageWall");
            run.Host.Frames(20);
            run.Tap(Pages + "AllianceMessageWall(Clone)/Alliance_MessageWallTab(Clone)/itemsContainer/MessagePrefab(Clone).DeleteMessage");
            run.Host.Frames(20);
            // Deleting asks for a yes/no confirmation; after Accept, message 11 of alliance 7 is
            // deleted and its text must leave the screen.
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");

            var deleted = run.Call<AllianceWallMessageIds>("DeleteAllianceWallMessage");
            Assert.Equal(7, deleted.AllianceId.Id);
            Assert.Equal(new long[] { 11 }, deleted.MessageIds);
            Assert.True(run.Host.FramesUntil(() => !run.Host.Show().Contains("Meet at the shrine tonight"), 500));
        }

        [Fact]
        public void MatesBattlesListTheMemberAndTheEnemy()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenAllianceMembersBattles");
            // Opening the mates' battles asks for reports from offset 0; the first row must name
            // the member Anne and the enemy Edward.
            Assert.Equal(0, run.Call<ReportRangeRequest>("GetMyAllianceMatesReports").StartOffset);
            const string row = Pages + "AllianceClansmensBattles(Clone)/Alliance_ClansmensBattlesTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone)";
            run.Shows(row + "/textName", 200);
            var screen = run.Host.Show();
            Assert.Contains(row + "/textName  \"Anne\"", screen);
            Assert.Contains(row + "/textEnemyName  \"Edward\"", screen);
        }

        [Fact]
        public void StatisticsListTheFiguresTheServerAnswers()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenStatistic");
            Assert.Equal(7, run.Call<AllianceId>("GetAllianceStatistic").Id);
            const string rows = Pages + "AllianceStatistics(Clone)/Alliance_StatisticTab(Clone)/_statistics/AllianceStatItem(Clone)";
            run.Shows(rows + "#40", 500);
            var screen = run.Host.Show();
            // The first statistic row is AskedHelps with value 40, and the third is RatioHelps
            // with 0.9, as the screen dump renders them.
            Assert.Contains(rows + "  .Key \"AlStat_AskedHelps\" .Value \"40\"", screen);
            Assert.Contains(rows + "#3  .Key \"AlStat_RatioHelps\" .Value \"0.9\"", screen);
        }
            [Fact]
        public void HelpGoesToTheMemberWhoseTimerWasTapped()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenHelpAllianceMembers");
            run.Host.Frames(20);
            // The second member row's timer is tapped, so the help must go to user 3.
            run.Tap(Pages + "AllianceHelpUpgrade(Clone)/Alliance_HelpUpgradeTab(Clone)/itemsContainer/itemPrefab(Clone)#2.HelpClick");

            var help = run.Call<AllianceHelpId>("HelpAllianceMember");
            Assert.Equal(3, help.UserId.Id);
        }

        [Fact]
        public void HelpIsAskedForTheUsersRunningBuild()
        {
            using var run = OpenAlliance();
            // A one-hour sawmill build at place 30 gives a running timer, build-30, for which help
            // is asked from the second tab.
            run.SawmillBuildStartsAtPlace30(System.TimeSpan.FromHours(1));
            run.Tap(MyAlliance + ".OpenHelpAllianceMembers");
            run.Host.Frames(20);
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            run.Tap(Pages + "AllianceHelpUpgrade(Clone)/Alliance_HelpMeUpgradeTab(Clone)/itemsContainer/itemPrefab(Clone).AskHelpClick");

            Assert.Equal("build-30", run.Call<TimerId>("RequestAllianceHelp").Id);
        }
            [Fact]
        public void ShopSellsTheCountChosenOnTheSlider()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenAllianceStore");
            run.Host.Frames(20);
            run.Tap(Pages + "AllianceStore(Clone)/AllianceShopTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).Buy");
            // After one Increase tap on the slider, the purchase request carries quantity 2 of
            // CardStone_1K.
            run.Tap(Popups + "AllianceShopItemPopup(Clone)/slider.Increase");
            run.Tap(Popups + "AllianceShopItemPopup(Clone).BuyAllianceShopItem");

            var bought = run.Call<AllianceShopItemBought>("BuyAllianceShopItems");
            Assert.Equal("CardStone_1K", bought.ItemId);
            Assert.Equal(2UL, bought.Quantity);
        }

        [Fact]
        public void ShopListsOnlyTheItemsHeldWhileTheExistingItemsToggleIsOn()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenAllianceStore");
            run.Host.Frames(20);
            const string shop = Pages + "AllianceStore(Clone)/AllianceShopTab(Clone)";
            run.Shows(shop + "/infiniteScroll/m_Content/itemPrefab(Clone)", 200);
            // The user holds no stone card, the shop's one item.
            run.Tap(shop + ".SwitchExistsFilterState");
            // With the filter on, the shop's only item must disappear within 100 frames; switching
            // the filter off must list it again.
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(shop + "/infiniteScroll/m_Content/itemPrefab(Clone)") == null, 100));
            run.Tap(shop + ".SwitchExistsFilterState");
            run.Shows(shop + "/infiniteScroll/m_Content/itemPrefab(Clone)", 100);
        }

        [Fact]
        public void ShopHistoryListsThePurchaseBeforeTheStocking()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenAllianceStore");
            run.Host.Frames(20);
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            const string rows = Pages + "AllianceStore(Clone)/AllianceShopHistoryTab(Clone)/infiniteScroll/m_Content/";
            run.Shows(rows + "itemAddPrefab(Clone)", 200);
            var screen = run.Host.Show();
            // Anne's purchase row must come before Captain's stocking row in the dump; InRange
            // from 0 also fails when the purchase row is missing and IndexOf gives -1.
            var bought = screen.IndexOf(rows + "itemRemovePrefab(Clone)  [OnUserInfoClick] .UserName \"Anne\"");
            Assert.InRange(bought, 0, screen.IndexOf(rows + "itemAddPrefab(Clone)  [OnUserInfoClick] .UserName \"Captain\""));
        }
            [Fact]
        public void NewAllianceIsCreatedWithTheNameAndTagTyped()
        {
            using var run = OpenAlliance(inAlliance: false);
            run.Host.TypeText(Create + ".AllianceName", "Brethren");
            run.Host.TypeText(Create + ".AllianceTag", "BRT");
            run.Tap(Create + ".CreateAlliance");

            var created = run.Call<CreateAllianceParams>("CreateAlliance");
            Assert.Equal("Brethren", created.AllianceName);
            Assert.Equal("BRT", created.AllianceTag);

            // Told their rank, the chief gets their new alliance from the alliance button.
            run.Host.Frames(20);
            // After creating the alliance, the window is closed and reopened from the HUD, and the
            // button now shows the user's alliance with the typed name.
            run.Tap("UIRoot/Manager/windowsShell/title/closeButton");
            run.Tap("HudController/Hud/BottomHud/HudBottomAlliance");
            run.Shows(MyAlliance + "/infoWidget", 200);
            Assert.Contains(".AllianceName \"Brethren\"", run.Host.Show());
        }

        [Fact]
        public void DescriptionSectionShowsTheAlliancesDescription()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OnDescriptionClick");
            Assert.Contains(".AllianceDescription \"Free men of the sea\" .JointAttacksCount", run.Host.Show());
        }

        [Fact]
        public void EmptyAllianceNameIsRefusedAndNothingIsSent()
        {
            using var run = OpenAlliance(inAlliance: false);
            run.Host.TypeText(Create + ".AllianceTag", "BRT");
            run.Tap(Create + ".CreateAlliance");
            run.Host.Frames(20);

            // With the name left empty, an OK dialog shows and no CreateAlliance call is made.
            Assert.Contains("OkDialogPopUp", run.Host.Show());
            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "CreateAlliance");
        }

        [Fact]
        public void AllianceSearchListsOnlyTheAlliancesWhoseNameHoldsTheWord()
        {
            const string list = Pages + "AllianceCreate(Clone)/Alliance_ListTab(Clone)";
            using var run = OpenAlliance(inAlliance: false);
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            run.Host.Frames(20);

            Assert.True(run.Host.TypeText(list + ".SearchText", "dog"));
            run.Tap(list + ".Search");

            // The search is done once Black Flags leaves the list; the last
            // GetAlliancesListExtended request must carry the keyword, and Sea Dogs must stay
            // listed.
            Assert.True(run.Host.FramesUntil(() => !run.Host.Show().Contains(".AllianceName \"Black Flags\""), 500));
            Assert.Equal("dog", ((GetAlliancesRequest)run.Server.Calls.Last(call => call.MethodName == "GetAlliancesListExtended").Request).SearchKeyWord);
            Assert.Contains(".AllianceName \"Sea Dogs\"", run.Host.Show());
        }

        [Fact]
        public void OpenAllianceFromTheListIsJoined()
        {
            using var run = OpenAlliance(inAlliance: false);
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            run.Host.Frames(20);
            run.Tap(Pages + "AllianceCreate(Clone)/Alliance_ListTab(Clone)/itemsContainer/itemPrefab(Clone).JoinToAlliance");

            // Joining the first listed alliance sends id 8; reopening the HUD button then shows
            // Sea Dogs as the user's alliance.
            Assert.Equal(8, run.Call<AllianceId>("JoinAlliance").Id);
            run.Host.Frames(20);
            run.Tap("UIRoot/Manager/windowsShell/title/closeButton");
            run.Tap("HudController/Hud/BottomHud/HudBottomAlliance");
            run.Shows(MyAlliance + "/infoWidget", 200);
            Assert.Contains(".AllianceName \"Sea Dogs\"", run.Host.Show());
        }

        [Fact]
        public void DeclinedInvitationLeavesTheInvitations()
        {
            using var run = OpenAlliance(inAlliance: false);
            run.Tap(Toggle);
            run.Tap(Toggle + "#3");
            run.Host.Frames(20);
            run.Tap(Pages + "AllianceCreate(Clone)/Alliance_RequestsTab(Clone)/itemsContainer/itemPrefab(Clone).Decline");
            run.Host.Frames(20);
            // Declining asks for confirmation; after Accept, the invitation of alliance 8 is
            // declined and Rackham's row must leave the list.
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");

            Assert.Equal(8, run.Call<AllianceId>("DeclineIncomingAllianceInvitation").Id);
            Assert.True(run.Host.FramesUntil(() => !run.Host.Show().Contains(".SenderName \"Rackham\""), 500));
        }
            [Fact]
        public void ChiefRenamesTheAllianceWithTheRenameCard()
        {
            using var run = OpenAlliance();
            run.Tap(Toggle);
            run.Tap(Toggle + "#3");
            run.Tap(Pages + "Alliance(Clone)/Alliance_ManagementTab(Clone).ChangeAllianceName");
            Assert.True(run.Host.TypeText(Popups + "AllianceChangeNamePopup(Clone).NameInput", "Red Flags"));
            // The rename card sends the typed name while the tag BLK stays; the popup must then
            // close within 500 frames.
            run.Tap(Popups + "AllianceChangeNamePopup(Clone)/cardContainer/RenameAllianceItem(Clone).Apply");

            var renamed = run.Call<AllianceName>("ChangeAllianceName");
            Assert.Equal("Red Flags", renamed.Name);
            Assert.Equal("BLK", renamed.Tag);
            // Renamed: the popup closes and the alliance's own tab shows the new name.
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(Popups + "AllianceChangeNamePopup(Clone)") == null, 500));
            // Moving to the third tab and back to the first brings the alliance's own tab back,
            // where the new name must show.
            run.Tap(Toggle + "#3");
            run.Tap(Toggle);
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains(".AllianceName \"Red Flags\""), 500));
        }

        [Fact]
        public void MemberIsExpelledFromTheMemberMenuWithTheMessageTyped()
        {
            using var run = OpenAlliance();
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            run.Host.Frames(20);
            // The fifth member row is opened, and the expel popup gets sixty frames before the
            // message is typed; the request must name member 5.
            run.Tap(Pages + "Alliance(Clone)/Alliance_MembershipTab(Clone)/infiniteScroll/m_Content/MemberPrefab(Clone)#5.OpenUserMenuPopup");
            run.Tap(Popups + "UserMenuPopup(Clone).ExpelFromAllianceClick");
            run.Host.Frames(60);
            Assert.True(run.Host.TypeText(Popups + "AllianceExpelMemberPopup(Clone).Message", "Deserter"));
            run.Tap(Popups + "AllianceExpelMemberPopup(Clone).ExpelMember");

            var expel = run.Call<ExpelMemberRequest>("ExpelMember");
            Assert.Equal(5, expel.MemberId.Id);
            Assert.Equal("Deserter", expel.OptionalMessage);
        }
            [Fact]
        public void AMatesJointAttackShowsItsTargetAndJoiningSendsThatAttack()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenOnslaughts");
            run.Host.Frames(20);
            // The same target text must show on the list row, in the full info, and again after
            // the info refreshes.
            const string target = "/infoDefencerWidget  [ShowInfo] [GoToLocation] .TargetName \"Blackbeard\" .TargetLocation \"120:220\"";
            Assert.Contains(Pages + "JointAttackList(Clone)/ShrineOfWarJointAttacksTab(Clone)/itemsContainer/itemPrefab(Clone)" + target, run.Host.Show());
            run.Tap(Pages + "JointAttackList(Clone)/ShrineOfWarJointAttacksTab(Clone)/itemsContainer/itemPrefab(Clone).OnClick_ShowAttackFullInfo");
            Assert.Contains(Pages + "JointAttackInfo(Clone)/JointAttackInfoTab(Clone)/attackInfoWidget" + target, run.Host.Show());

            // The attack changes on the server: the open info asks for that attack again and shows it.
            var attack = new MarchId { Id = new ProtoGuid { FirstPart = 2, SecondPart = 1 }, UserId = new UserId { Id = 2 } };
            // The push names attack 2/1 of user 2; the open info must then ask GetJointAttackInfo
            // for that same id, compared with Equals.
            run.Server.Notify("JointAttackStateChanged", new JointAttackStateChangedNotification { JointAttackId = attack, CurrentNumberOfAttacks = 1 });
            Assert.True(attack.Equals(run.Call<MarchId>("GetJointAttackInfo")));
            run.Host.Frames(20);
            Assert.Contains(Pages + "JointAttackInfo(Clone)/JointAttackInfoTab(Clone)/attackInfoWidget" + target, run.Host.Show());
            // Joining from the info's second row and attacking from ChooseArmy sends
            // ParticipateInJointAttack for the same attack: user 2, second part 1.
            run.Tap(Pages + "JointAttackInfo(Clone)/JointAttackInfoTab(Clone)/itemsContainer/itemPrefab(Clone)#2.JoinClick");
            run.Tap(Pages + "ChooseArmy(Clone)/ChooseArmyTab(Clone).Attack");

            var join = run.Call<JointAttackParticipantCharacteristics>("ParticipateInJointAttack");
            Assert.Equal(2, join.JointAttackId.UserId.Id);
            Assert.Equal(1, join.JointAttackId.Id.SecondPart);
        }
            [Fact]
        public void HallTaxIsChangedToTheValueOnTheSlider()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Pages + "MenuUIController(Clone)/MenuTab(Clone).ShowAllianceHalls");
            run.Tap(Pages + "AllianceHallListWindow(Clone)/AllianceHallListTab(Clone)/container/itemPrefab(Clone).ShowInfo");
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            run.Host.Frames(20);
            var tab = Pages + "AllianceHallInfoWindow(Clone)/AllianceHallResourcesTab(Clone)";
            // After one Increase tap on the tax slider, the ChangeTax request for hall 1 carries 6
            // percent.
            run.Tap(tab + "/smartSlider.Increase");
            run.Tap(tab + ".OnSetTaxClick");

            var tax = run.Call<ChangeAHTaxRequest>("ChangeTax");
            Assert.Equal(1, tax.HallId.Id);
            Assert.Equal(6, tax.NewTaxPercent);
        }

        [Fact]
        public void HallSendsTheMemberChosenTheAmountsSetOnTheResourceRows()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Pages + "MenuUIController(Clone)/MenuTab(Clone).ShowAllianceHalls");
            run.Tap(Pages + "AllianceHallListWindow(Clone)/AllianceHallListTab(Clone)/container/itemPrefab(Clone).ShowInfo");
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            run.Host.Frames(20);
            run.Tap(Pages + "AllianceHallInfoWindow(Clone)/AllianceHallResourcesTab(Clone).OnSendResourcesClick");
            // The fourth member row, Calico, receives the convoy, sent as TransferTo 4 from hall
            // 1.
            var calico = Pages + "AllianceHallResourcesAid(Clone)/AllianceHallResourcesAidTab(Clone)/itemsContainer/MemberPrefab(Clone)#4";
            run.Shows(calico, 100);
            run.Tap(calico + ".SendResourcesHelp");
            var tab = Pages + "AllianceHallResourcesHelp(Clone)/AllianceHallResourcesHelpTab(Clone)";
            run.Shows(tab + "/itemsContainer/itemPrefab(Clone)#6", 100);
            // Six resource rows are listed, the sixth shown and the seventh absent; amounts go
            // into the first and fourth rows and are sent as Food 300 then Wood 200.
            Assert.Null(run.Host.Find(tab + "/itemsContainer/itemPrefab(Clone)#7"));
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone)/amount", "300"));
            Assert.True(run.Host.TypeText(tab + "/itemsContainer/itemPrefab(Clone)/amount#4", "200"));
            run.Tap(tab + ".SendResources");

            var convoy = run.Call<StartAHTradeConvoyRequest>("StartAHConvoy");
            Assert.Equal(1, convoy.From.Id);
            Assert.Equal(4, convoy.TransferTo.Id);
            Assert.Equal(new[] { "Food:300", "Wood:200" }, convoy.LootToTransfer.Items.Select(i => i.Itemid + ":" + i.Count));
        }
            [Fact]
        public void LadderFromTheEventsCalendarAsksForTheUsersLeague()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/TopCityHud/HudButtonEvents");
            run.Host.Frames(20);
            run.Tap(Pages + "Events(Clone)/EventsTab(Clone)/itemsContainer/itemPrefab(Clone).ShowDetailClick");

            // Opening the event's details asks for the user's league in ladder 1, with a resources
            // goal, and the event info tab then shows.
            var ladder = run.Call<LadderId>("GetMyLadderLeague");
            Assert.Equal(1, ladder.Id);
            Assert.Equal(LadderGoalKind.ResourcesGoal, ladder.DescriptorId.GoalKind);
            run.Host.Frames(20);
            Assert.Contains("EventInfo(Clone)/EventsInfoTab(Clone)", run.Host.Show());
        }

        [Fact]
        public void ClanWarsCardOfTheEventsCalendarCountsDownTheStageAndOpensTheRivals()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/TopCityHud/HudButtonEvents");
            run.Host.Frames(20);
            const string card = Pages + "Events(Clone)/EventsTab(Clone)/clanWarsEventPrefab";
            // The card's long and short descriptions are matched whole, but only the start of its
            // timer text.
            Assert.Contains("clanWarsEventPrefab  [Init] [OnItemClick_ShowEventInfo] .EventDescriptionLong \"EventInProcess\" .EventDescriptionShort \"Active\" .EventTimer \" 1548WeekFormat", run.Host.Show());

            run.Tap(card + ".OnItemClick_ShowEventInfo");
            Assert.Equal(3, run.Call<CvCAllianceAndStageInfo>("CvCGetRivalsInfoForAlliance").TournamentId.Id);
        }

        [Fact]
        public void ClanWarsShowsTheRivalsOfTheAllianceInTheCurrentStage()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Pages + "MenuUIController(Clone)/MenuTab(Clone).ShowClanWars");

            // Opening clan wars from the menu asks for the rivals of alliance 7 in tournament 3,
            // stage 1.
            var rivals = run.Call<CvCAllianceAndStageInfo>("CvCGetRivalsInfoForAlliance");
            Assert.Equal(7, rivals.Alliance.Id);
            Assert.Equal(3, rivals.TournamentId.Id);
            Assert.Equal(1, rivals.StageNumber.StageNumber);

            // The starter pack is claimed without an error.
            run.Host.Frames(20);
            run.Tap(Pages + "ClanWarsInfo(Clone)/ClanWars_CompetitionTab(Clone).ClaimTeleport");
            Assert.NotNull(run.Call<Void>("CvCClaimStarterPack"));
            run.Host.Frames(20);
            // A claimed starter pack must raise no OK dialog, the client's way of showing an
            // error.
            Assert.DoesNotContain("OkDialogPopUp", run.Host.Show());

            // The rival's info is Sea Dogs', and its members' tab lists none of the user's mates.
            run.Tap(Pages + "ClanWarsInfo(Clone)/ClanWars_CompetitionTab(Clone).ShowEnemyAllianceInfo");
            // The rival is alliance 8, Sea Dogs; its members tab, the third one, must then list no
            // member rows.
            Assert.Equal(8, run.Call<AllianceId>("GetAllianceInfo").Id);
            run.Shows(Pages + "AllianceInfo(Clone)/Alliance_InfoTab(Clone)/infoWidget", 200);
            Assert.Contains("/infoWidget  [ShowAllianceInfo] [SendRequest] [JoinToAlliance] .AllianceName \"Sea Dogs\"", run.Host.Show());
            run.Tap(Toggle);
            run.Tap(Toggle + "#3");
            Assert.Equal(8, run.Call<AllianceId>("GetAllianceMembers").Id);
            run.Host.Frames(20);
            Assert.DoesNotContain("Alliance_MembershipTab(Clone)/infiniteScroll/m_Content/MemberPrefab(Clone)", run.Host.Show());
        }
            [Fact]
        public void ChiefSeesJacksRequestAmongTheIncomingAndNotAmongTheInvitationsSent()
        {
            using var run = OpenAlliance();
            const string rows = Pages + "AllianceInvitations(Clone)/Alliance_InvitationTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone)";
            run.Tap(MyAlliance + ".ViewIncomingRequests");
            // The incoming view asks for Incoming submissions and lists Jack with accept, reject
            // and recall actions.
            Assert.Equal(SubmissionType.Incoming, run.Call<GetAllianceSubmissionsRequest>("GetAllianceSubmissionRequests").SubmissionType);
            run.Shows(rows, 200);
            Assert.Contains(rows + "  [Accept] [Reject] [Recall] .Name \"Jack\"", run.Host.Show());

            run.Tap(Pages + "AllianceInvitations(Clone).OnBackClick");
            run.Tap(MyAlliance + ".ViewSentInvitations");
            // The request for the sent view is picked out by its type and SubmissionType, because
            // the same call serves both views.
            Assert.True(run.Host.FramesUntil(() => run.Server.Calls.Any(call => call.Request is GetAllianceSubmissionsRequest asked
                && asked.SubmissionType == SubmissionType.Sent), 200));
            run.Host.Frames(20);
            Assert.DoesNotContain(rows, run.Host.Show());
        }

        [Fact]
        public void ChiefMayNotLeaveUntilLeadershipGoesToTheMemberChosen()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".QuitAlliance");
            run.Host.Frames(20);
            Assert.Contains("YesNoDialogPopUp", run.Host.Show());
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");
            run.Host.Frames(20);
            // The chief's confirmed first attempt to quit sends no QuitAlliance; the
            // transfer-power page follows instead.
            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "QuitAlliance");

            run.Tap(Pages + "AllianceTransferPower(Clone)/Alliance_TransferPowerTab(Clone)/itemsContainer/MemberPrefab(Clone)#4.AppointChief");
            run.Host.Frames(20);
            run.Tap(Popups + "AllianceTransferPowerPopup(Clone).AppointChief");

            // Appointing the fourth member row hands the chief's role to user 2, and only then is
            // QuitAlliance sent.
            Assert.Equal(2, run.Call<UserId>("ChangeAllianceChief").Id);
            // Leadership handed over, the former chief leaves.
            Assert.NotNull(run.Call<Void>("QuitAlliance"));
        }

        [Fact]
        public void ExpelledMemberIsNotOfferedTheLeadershipAndOnceLeftTheButtonOpensTheCreationWindow()
        {
            using var run = OpenAlliance();
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            run.Host.Frames(20);
            run.Tap(Pages + "Alliance(Clone)/Alliance_MembershipTab(Clone)/infiniteScroll/m_Content/MemberPrefab(Clone)#4.OpenUserMenuPopup");
            run.Tap(Popups + "UserMenuPopup(Clone).ExpelFromAllianceClick");
            run.Host.Frames(60);
            run.Tap(Popups + "AllianceExpelMemberPopup(Clone).ExpelMember");
            // Member 4 is expelled with no message; the transfer list fetched afterwards must not
            // include Calico.
            Assert.Equal(4, run.Call<ExpelMemberRequest>("ExpelMember").MemberId.Id);

            // Leaving, the chief hands over to one of the members fetched again: Calico is not among them.
            run.Tap(Toggle);
            run.Tap(MyAlliance + ".QuitAlliance");
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");
            run.Shows(Pages + "AllianceTransferPower(Clone)/Alliance_TransferPowerTab(Clone)/itemsContainer/MemberPrefab(Clone)#3", 200);
            Assert.DoesNotContain("Calico", run.Host.Show());
            run.Tap(Pages + "AllianceTransferPower(Clone)/Alliance_TransferPowerTab(Clone)/itemsContainer/MemberPrefab(Clone)#3.AppointChief");
            run.Host.Frames(20);
            run.Tap(Popups + "AllianceTransferPowerPopup(Clone).AppointChief");
            Assert.NotNull(run.Call<Void>("QuitAlliance"));

            // Told their new rank, the user in no alliance gets the creation window from the alliance button.
            run.Host.Frames(20);
            run.Tap("HudController/Hud/BottomHud/HudBottomAlliance");
            // Having left, the user gets the creation tab from the alliance button within 200
            // frames.
            run.Shows(Create, 200);
        }

        [Fact]
        public void MemberDemotedFromChiefHasNoManagementTabAndLeavesAfterConfirming()
        {
            using var run = new GameRun();
            // The push makes the user a plain member of alliance 7 with no role, so the fourth tab
            // toggle is absent and quitting opens no transfer-power page.
            run.Server.Notify("AllianceRankChanged", new AllianceMemberStatusNotification(new AllianceId { Id = 7 }, AllianceMemberRank.Member, AllianceMemberRole.NoRole));
            run.Host.Frames(20);
            run.Tap("HudController/Hud/BottomHud/HudBottomAlliance");
            run.Host.Frames(20);
            Assert.DoesNotContain(Toggle + "#4", run.Host.Show());
            run.Tap(MyAlliance + ".QuitAlliance");
            run.Host.Frames(20);
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");

            Assert.NotNull(run.Call<Void>("QuitAlliance"));
            Assert.DoesNotContain("AllianceTransferPower(Clone)", run.Host.Show());
        }

        [Fact]
        public void PlayerWhoseProfileIsOpenIsInvitedToTheAlliance()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Pages + "MenuUIController(Clone)/MenuTab(Clone).ShowRatings");
            run.Host.Frames(20);
            run.Tap(Pages + "Ranking(Clone)/RankingKingdomUsersTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).ShowUserInfo");
            Assert.Equal(3, run.Call<UserId>("GetUserInfoEx").Id);
            run.Host.Frames(20);
            run.Tap(Pages + "PlayerInfo(Clone)/PlayerInfoTab(Clone).SendInviteToAlliance");

            Assert.Equal(3, run.Call<UserId>("InviteUser").Id);
        }

        [Fact]
        public void MemberGetsTheRankChosenInTheRankPopup()
        {
            const string rankPopup = Popups + "AllianceHallChangeMemberRankPopup(Clone)";
            using var run = OpenAlliance();
            run.Tap(Toggle);
            run.Tap(Toggle + "#2");
            run.Host.Frames(20);
            run.Tap(Pages + "Alliance(Clone)/Alliance_MembershipTab(Clone)/infiniteScroll/m_Content/MemberPrefab(Clone)#5.OpenUserMenuPopup");
            run.Host.Frames(20);
            run.Tap(Popups + "UserMenuPopup(Clone).ChangeRankClick");
            run.Host.Frames(20);
            // The ranks below the chief's, down to Billy's own, the lowest (checked); no undefined rank.
            Assert.Contains(rankPopup + "/itemsContainer/itemPrefab(Clone)#3  [tap] [x]", run.Host.Show());
            Assert.DoesNotContain(rankPopup + "/itemsContainer/itemPrefab(Clone)#4", run.Host.Show());
            run.Tap(rankPopup + "/itemsContainer/itemPrefab(Clone)#2");
            run.Tap(rankPopup + ".ChangeRank");

            var change = run.Call<ChangeMemberRankRequest>("ChangeAllianceMemberRank");
            Assert.Equal(5, change.UserId.Id);
            Assert.Equal(AllianceMemberRank.CAPTAIN, change.NewRank);
        }

        const string BannerEditor = Pages + "AllianceBannerEditor(Clone)/Alliance_BannerEditorTab(Clone)";

        /// <summary>
        /// Opens the banner editor from the user's alliance, through the third tab's
        /// ChangeAllianceBanner.
        /// </summary>
        static GameRun OpenBannerEditor()
        {
            var run = OpenAlliance();
            run.Tap(Toggle);
            run.Tap(Toggle + "#3");
            run.Tap(Pages + "Alliance(Clone)/Alliance_ManagementTab(Clone).ChangeAllianceBanner");
            return run;
        }

        [Fact]
        public void BannerTakesTheColourAndLogoChosenInTheEditor()
        {
            using var run = OpenBannerEditor();
            // Colour toggle 5, logo tab 1 and one SetNext tap must send colour code 5, logo skin 3
            // and shield skin 1.
            run.Tap(BannerEditor + "/colorToggles5");
            run.Tap(BannerEditor + "/tabToggles1");
            run.Tap(BannerEditor + ".SetNext");
            run.Tap(BannerEditor + "/cardContainer/cardWidget(Clone).Apply");

            var banner = run.Call<AllianceBanner>("ChangeAllianceBanner");
            Assert.Equal(5, banner.AllianceColorCode);
            Assert.Equal(3, banner.AllianceLogoSkin);
            Assert.Equal(1, banner.AllianceShieldSkin);
        }

        [Fact]
        public void BannerSavedUnchangedSendsNothing()
        {
            using var run = OpenBannerEditor();
            // Applying with nothing changed closes the editor and sends no ChangeAllianceBanner.
            run.Tap(BannerEditor + "/cardContainer/cardWidget(Clone).Apply");
            run.Host.Frames(20);

            Assert.DoesNotContain("AllianceBannerEditor(Clone)", run.Host.Show());
            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "ChangeAllianceBanner");
        }

        [Fact]
        public void DisbandsSecondConfirmationIsGoneAfterItsAccept()
        {
            using var run = OpenAlliance();
            run.Tap(Toggle);
            run.Tap(Toggle + "#3");
            run.Tap(Pages + "Alliance(Clone)/Alliance_ManagementTab(Clone).DisbandAlliance");
            run.Host.Frames(20);
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");
            // Disbanding asks twice; the second dialog shows Leader_Disband_Alliance_Confirm, and
            // after its Accept the dialog must be gone and DisbandAlliance sent exactly once.
            Assert.True(run.Host.FramesUntil(() => run.Host.Show().Contains(".InfoText \"Leader_Disband_Alliance_Confirm\""), 100));
            run.Tap(Popups + "YesNoDialogPopUp(Clone).Accept");

            Assert.NotNull(run.Call<Void>("DisbandAlliance"));
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(Popups + "YesNoDialogPopUp(Clone)") == null, 100), run.Host.Show());
            Assert.Single(run.Server.Calls, call => call.MethodName == "DisbandAlliance");
        }
    }
}
