/*
 * Drives a running game along the paths a player takes from the HUD and checks the chat, mail,
 * report, profile, ranking, news, help and moderation screens. Each test starts a GameRun and taps
 * objects by their scene path, then checks either the request the server side recorded through
 * run.Call or the text that run.Host.Show renders for the screen. The helpers Shown, Sees and
 * TapShown wait out the frames that popups and lists need before they appear, and OpenKingdomChat
 * and OpenCityRename fix the order of taps that later steps depend on. A few tests build
 * components by hand instead, or listen on Unity's log for exceptions. The "Engine" collection
 * keeps these tests from running in parallel with the other tests in that collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.Imported_Systems.Binding;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// Communication screens as a player reaches them from the HUD: chat, moderation, private mail,
    /// reports, profile, rankings, news and help.
    /// </summary>
    [Collection("Engine")]
    public class CommunicationTests
    {
        /// <summary>
        /// In a path, "/" steps down to a child and "." names an action or field on the object.
        /// This is the common tab of the kingdom chat once it is open.
        /// </summary>
        const string ChatTab = "UIRoot/Manager/pagesContainer/Chat(Clone)/ChatCommonTab(Clone)";

        /// <summary>Waits until the object is on screen: popups and lists come a few frames late.</summary>
        static void Shown(GameRun run, string path)
        {
            // After the wait for the path, with 1000 as its limit, ten more frames pass so the
            // object can finish building before it is tapped or read.
            run.Shows(path, 1000);
            run.Host.Frames(10);
        }

        /// <summary>Whether the screen comes to show the text within a few hundred frames.</summary>
        static bool Sees(GameRun run, string text)
        {
            // Show renders the whole screen as text, and this polls it each frame for up to 1000
            // frames. A timeout returns false rather than throwing, so callers wrap it in
            // Assert.True.
            return run.Host.FramesUntil(() => run.Host.Show().Contains(text), 1000);
        }

        /// <summary>Taps the object, or calls its action, once it is on screen.</summary>
        static void TapShown(GameRun run, string path)
        {
            // The member after the last path segment is dropped so Shown waits for the object
            // itself. For ".../popupsContainer/ChatRulesPopup(Clone).OnAcceptClick" the first dot
            // after the last '/' precedes "OnAcceptClick", so Shown gets
            // ".../ChatRulesPopup(Clone)". A path such as ".../toggle#2" has no dot after its last
            // slash, so dot is -1 and the whole path is awaited.
            var dot = path.IndexOf('.', path.LastIndexOf('/') + 1);
            Shown(run, dot < 0 ? path : path.Substring(0, dot));
            run.Tap(path);
        }

        static void OpenKingdomChat(GameRun run)
        {
            // Tapping the HUD chat strip first brings up the rules popup, and the chat tab is only
            // used after it is accepted.
            run.Tap("HudController/Hud/BottomHud/ClientChatController");
            TapShown(run, "UIRoot/Manager/popupsContainer/ChatRulesPopup(Clone).OnAcceptClick");
        }

        [Fact]
        public void KingdomChatPostsTheTypedMessageAndShowsItAndAnotherPlayersMessage()
        {
            using var run = new GameRun();
            OpenKingdomChat(run);
            Assert.True(run.Host.TypeText(ChatTab + ".MessageText", "Ahoy, kingdom"));
            run.Tap(ChatTab + ".SendChatMessage");

            // The recorded request holds the typed text unchanged and has no language set.
            var post = run.Call<ChatMessageRequest>("PostKingdomChatMessage");
            Assert.Equal("Ahoy, kingdom", post.Text);
            Assert.Null(post.Language);
            // The player's own message comes back under the name "Captain".
            Assert.True(Sees(run, ".Message \"Ahoy, kingdom\" .Name \"Captain\""));

            // A server push, with no request from the client, has to add another player's message
            // to the open chat.
            run.Server.Notify("KingdomChatMessageReceived", new ChatMessageEntry
            {
                UserId = new UserId { Id = 7 }, UserName = "Calico", Text = "Sails on the horizon", TimeUtcTicks = 639331860000000000
            });
            Assert.True(Sees(run, ".Message \"Sails on the horizon\" .Name \"Calico\""));
        }

        [Fact]
        public void ChatStripDestroyedIsNotRefilledByALaterMessage()
        {
            using var run = new GameRun();
            var errors = new List<string>();
            // Every exception Unity logs from here on is collected, so an error thrown inside a
            // frame still fails the test.
            UnityEngine.Application.logMessageReceived += (text, stack, type) => { if (type == UnityEngine.LogType.Exception) errors.Add(text); };
            // The HUD's chat strip goes, as on a scene change; then a message comes to the active chat.
            UnityEngine.Object.Destroy(run.Host.Find("HudController/Hud/BottomHud/ClientChatController"));
            run.Host.Frames(5);
            run.Server.Notify("KingdomChatMessageReceived", new ChatMessageEntry
            {
                UserId = new UserId { Id = 7 }, UserName = "Calico", Text = "Sails on the horizon", TimeUtcTicks = 639331860000000000
            });
            run.Host.Frames(20);
            // The push must not reach the destroyed strip, which would show here as a logged
            // exception.
            Assert.Empty(errors);
        }

        /// <summary>
        /// The chat's send panel as its prefab holds it: a mobile input field whose text a binder ties
        /// both ways to the panel's InputMessage.
        /// </summary>
        static MobileInput ChatSendPanel(out ChatBottomSendPanel panel)
        {
            panel = new GameObject("ChatBottomSendPanel").AddComponent<ChatBottomSendPanel>();
            var field = new GameObject("input");
            // The field stays inactive while its components are added, so none of them wakes
            // before the private text component and the binder's source are set. Activating it at
            // the end starts them with everything in place.
            field.SetActive(false);
            field.transform.SetParent(panel.transform, false);
            var label = new GameObject("text");
            label.transform.SetParent(field.transform, false);
            var input = field.AddComponent<MobileInput>();
            // The input's private _textComponent is set by reflection to a TextEx on the child
            // label, the way the prefab holds it.
            typeof(MobileInput).GetField("_textComponent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(input, label.AddComponent<TextEx>());
            var binder = field.AddComponent<MobileInputBinder>();
            // Ties the binder to the panel's InputMessage, so text moves between the field and the
            // panel in both directions.
            BindingTests.SetSource(binder, panel, "InputMessage");
            field.SetActive(true);
            return input;
        }

        [Fact]
        public void AMarkerPickedForTheChatMessageShowsItsTagInTheInputField()
        {
            using var run = new GameRun();
            OpenKingdomChat(run);
            var input = ChatSendPanel(out var panel);
            // Asks the panel for a marker, which opens the marker list. The tapped marker's tag,
            // with its position, must then appear in the field through the binding.
            panel.AddMarkerToMessage();
            TapShown(run, "UIRoot/Manager/pagesContainer/Markers(Clone)/MarkersTab(Clone)/itemsContainer/markerItemPrefab(Clone).SelectMarker");

            Assert.Equal("<loc pos=104,198>", input.text);
        }

        [Fact]
        public void TextPastedIntoTheChatInputIsShownAndSent()
        {
            using var run = new GameRun();
            var input = ChatSendPanel(out var panel);
            string sent = null;
            // The sent text is captured here instead of going to a server.
            panel.OnSendMessage = text => sent = text;
            // The pasted text has to pass through the binding into the panel, or SendChatMessage
            // would have nothing to send.
            input.Paste("Ahoy");
            panel.SendChatMessage();

            Assert.Equal("Ahoy", input.text);
            Assert.Equal("Ahoy", sent);
        }

        [Fact]
        public void EmptyChatMessageIsNotSent()
        {
            using var run = new GameRun();
            OpenKingdomChat(run);
            // A message of spaces only. The twenty frames after the tap give any request time to
            // be recorded before the check.
            Assert.True(run.Host.TypeText(ChatTab + ".MessageText", "   "));
            run.Tap(ChatTab + ".SendChatMessage");
            run.Host.Frames(20);

            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "PostKingdomChatMessage");
        }

        const string Mail = "UIRoot/Manager/pagesContainer/Mail(Clone)/";
        /// <summary>
        /// A "#n" suffix picks the nth of several objects sharing one path, and the bare path is
        /// the first of them.
        /// </summary>
        const string Tabs = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";

        [Fact]
        public void PrivateMailToAFavouriteReachesTheServer()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMail");
            // The first tab is tapped before the third, which holds the contacts and their
            // favourites.
            run.Tap(Tabs);
            run.Tap(Tabs + "#3");
            TapShown(run, Mail + "MailContactsTab(Clone)/contentContainer/MailFavoritesTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).OpenDetailInfo");
            // Taking this call lets the conversation with the favourite load before its first item
            // is awaited.
            run.Call<UserId>("GetPrivateMailList");
            const string chat = "UIRoot/Manager/pagesContainer/PrivateChat(Clone)/ChatPrivateTab(Clone)";
            Shown(run, chat + "/infiniteScroll/m_Content/chatItemResp(Clone)");
            Assert.True(run.Host.TypeText(chat + ".MessageText", "See you at dawn"));
            run.Tap(chat + ".SendChatMessage");

            var mail = run.Call<PrivateMailRequest>("PostPrivateMail");
            // The favourite opened above is the user with id 2 in the test data.
            Assert.Equal(2, mail.ToUserId.Id);
            Assert.Equal("See you at dawn", mail.Text);
            Assert.True(Sees(run, ".Message \"See you at dawn\""));
        }

        [Fact]
        public void OpeningABattleReportShowsItAndMarksItRead()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMail");
            Assert.True(Sees(run, ".Type \"SuccessfulDefence\""));
            // Each line of Show is an object path, two spaces, then its text. The line for the
            // defence report is found by its type.
            var siege = run.Host.Show().Split('\n').First(line => line.Contains(".Type \"SuccessfulDefence\""));
            // Cutting the line at the two spaces leaves the row's path, on which OpenDetailInfo is
            // tapped.
            run.Tap(siege.Substring(0, siege.IndexOf("  ")) + ".OpenDetailInfo");

            // Opening the report must mark it read on the server, and 101 is the defence report's
            // id.
            Assert.Equal(101UL, run.Call<ReportId>("MarkReportAsRead").Id);
            Assert.True(Sees(run, ".Title \"SuccessfulDefence\""));
            // The siege's details: the defender's and the attacker's panels, then the losses.
            Assert.True(Sees(run, "PersonalReportInfoTab(Clone)/topPanel/itemsContainer/userInfo(Clone)/textName#2  \"Edward\""));
            Assert.Contains("PersonalReportInfoTab(Clone)/content/horizontalBlockWithTitle(Clone)/textHeader#2  \"Losses\"", run.Host.Show());
        }

        [Fact]
        public void ReportDeletedAloneAndTwoDeletedTogetherAreGoneFromTheReloadedList()
        {
            const string reports = "UIRoot/Manager/pagesContainer/Mail(Clone)/ReportsTab(Clone)";
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMail");
            Assert.True(Sees(run, ".Type \"FailedAttack\""));
            // The first row of the list is a report with id 102, which the detail screen's Remove
            // deletes on its own.
            run.Tap(reports + "/infiniteScroll/m_Content/itemPrefab(Clone).OpenDetailInfo");
            TapShown(run, "UIRoot/Manager/pagesContainer/PersonalReportInfo(Clone)/PersonalReportInfoTab(Clone).Remove");
            Assert.Equal(102UL, run.Call<ReportId>("DeleteReport").Id);
            // After the single delete the reports tab must be back on screen before rows are
            // checked.
            Shown(run, reports);

            // The two battle reports checked on the list and removed together.
            foreach (var type in new[] { "SuccessfulDefence", "FailedAttack" })
            {
                var row = run.Host.Show().Split('\n').First(line => line.Contains(".Type \"" + type + "\""));
                // Writing "true" to a row's Checked field ticks it, as the checkbox would.
                Assert.True(run.Host.TypeText(row.Substring(0, row.IndexOf("  ")) + ".Checked", "true"));
            }
            run.Tap(reports + ".Remove");

            // Both ticked reports go in one DeleteReports call: 101 for the defence and 100 for
            // the other attack.
            Assert.Equal(new ulong[] { 101, 100 }, run.Call<ReportIds>("DeleteReports").Ids);
            // The reloaded list must end with no rows at all.
            Assert.True(run.Host.FramesUntil(() => !run.Host.Show().Contains(reports + "/infiniteScroll/m_Content/itemPrefab(Clone)"), 1000));
        }

        [Fact]
        public void LadderGoalReportTheServerPushesIsFetchedByItsIdAndGivesTheLadderNotice()
        {
            using var run = new GameRun();
            var notices = Game.State.NotificationManager;
            // Earlier notices are cleared so the first one collected comes from this push.
            notices.Clear();
            var shown = new List<ClientNotification>();
            // Each new notice is taken off the manager as soon as it is raised.
            notices.SubscribeOnNewNotification(Game.Lifetime, () => shown.Add(notices.GetNextNotification()));
            // The push carries only the report's id and kind, so the client must ask for the
            // report itself.
            run.Server.Notify("ReportAcquired", new ReportAcquiredNotification
            {
                ReportId = 200, ReportKind = (int)ReportKind.PersonalEventGoalReportKind, ReportStats = new ReportStats { UnreadSystemReports = 1 },
            });

            Assert.Equal(200UL, run.Call<ReportId>("GetReport").Id);
            // The notice may come some frames after the fetch, so this waits up to 1000 frames and
            // names the failure.
            Assert.True(run.Host.FramesUntil(() => shown.Count > 0, 1000), "no notice");
            Assert.Equal(NotificationEvent.Ladder, shown[0].NotificationEvent);
        }

        const string CityName = "UIRoot/Manager/popupsContainer/CityChangeNamePopUp(Clone)";

        static void OpenCityRename(GameRun run)
        {
            // Menu, then profile, then the citadel's rename action. The popup's name input is only
            // used once the popup is shown.
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap("UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone).ShowProfile");
            TapShown(run, "UIRoot/Manager/pagesContainer/Citadel(Clone)/CitadelProfileTab(Clone).ChangeCityName");
            Shown(run, CityName);
        }

        [Fact]
        public void TheProfileShowsTheCitadelsLevelAndRenamingTheCityWithTheCardSendsTheNewName()
        {
            using var run = new GameRun();
            OpenCityRename(run);
            Assert.True(Sees(run, ".PalacesLevel \"1\""));
            Assert.True(run.Host.TypeText(CityName + ".NameInput", "Port Skull"));
            // Apply is tapped on the rename card inside the popup, not on the popup itself.
            run.Tap(CityName + "/genericItemContainer/RenameCityItem(Clone).Apply");

            Assert.Equal("Port Skull", run.Call<ChangeNameRequest>("ChangeCityName").Name);
            Assert.True(Sees(run, ".CityName \"Port Skull\""));
        }

        [Fact]
        public void AnEmptyCityNameIsRefusedWithoutACall()
        {
            using var run = new GameRun();
            OpenCityRename(run);
            // An empty name must be refused by the client with the "Error_length_name" text and no
            // server call.
            Assert.True(run.Host.TypeText(CityName + ".NameInput", ""));
            run.Tap(CityName + "/genericItemContainer/RenameCityItem(Clone).Apply");

            Assert.True(Sees(run, ".InfoText \"Error_length_name\""));
            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "ChangeCityName");
        }

        [Fact]
        public void AttackStatisticsDetailListsThePlayersAttacks()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap("UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone).ShowProfile");
            const string toggle = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";
            // The second tab and then the third lead to the citadel statistics tab.
            run.Tap(toggle + "#2");
            run.Tap(toggle + "#3");
            // The statistics must be asked for as soon as the tab opens.
            Assert.NotNull(run.Call<Void>("GetMyStatistics"));
            // A row tapped before the answer is back opens with no statistics: wait for the answer.
            const string statistics = "UIRoot/Manager/pagesContainer/Citadel(Clone)/CitadelStaticticsTab(Clone)";
            // The tab's private _myStatistics is read by reflection. It is null until the answer
            // has been applied.
            var answer = typeof(Citadel_StatisticsTab).GetField("_myStatistics", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Assert.True(run.Host.FramesUntil(() => answer.GetValue(run.Host.Find(statistics).GetComponent<Citadel_StatisticsTab>()) != null, 1000));
            // The sixth statistics row opens the detail list of attack figures.
            TapShown(run, statistics + "/itemsContainer/item(Clone)#6");

            const string rows = "UIRoot/Manager/pagesContainer/CitadelStatisticsInfo(Clone)/CitadelStatInfoTab(Clone)/itemsContainer/";
            Shown(run, rows + "item2Prefab(Clone)");
            var screen = run.Host.Show();
            // The category header comes first, then the total of the player's three attacks from
            // the test data.
            Assert.Contains(rows + "categoryPrefab(Clone)  [tap] .Title \"Attack_Stat\"", screen);
            Assert.Contains(rows + "item2Prefab(Clone)  [tap] .Title \"AttackTotalStat\" .Value \"3\"", screen);
        }

        const string Menu = "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)";

        [Fact]
        public void RankingListsTheKingdomsPlayersAndOpensAnotherPlayersProfile()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowRatings");

            // The ranking asks for the top users of kingdom 1.
            Assert.Equal(1, run.Call<RequestRange>("GetTopUsers").Kingdom);
            TapShown(run, "UIRoot/Manager/pagesContainer/Ranking(Clone)/RankingKingdomUsersTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).ShowUserInfo");

            // Tapping the first row asks for the profile of user 3, shown as Edward.
            Assert.Equal(3, run.Call<UserId>("GetUserInfoEx").Id);
            Assert.True(Sees(run, ".Name \"Edward\" .Kingdom \"Kingdom1_Name\""));
        }

        [Fact]
        public void ProfileTabSwitchedToTheHeroAndBackBeforeTheStatsArriveOpensWithoutAnError()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowRatings");
            Shown(run, "UIRoot/Manager/pagesContainer/Ranking(Clone)/RankingKingdomUsersTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone)");
            // Host.Tap is called directly, without Shown's extra ten frames, so the tab switching
            // below happens before the stats arrive.
            Assert.True(run.Host.Tap("UIRoot/Manager/pagesContainer/Ranking(Clone)/RankingKingdomUsersTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).ShowUserInfo"));
            // The profile shows in the frame that asks for Edward's stats; they are taken in a later one.
            Assert.True(run.Host.FramesUntil(() => run.Host.Find("UIRoot/Manager/pagesContainer/PlayerInfo(Clone)/PlayerInfoTab(Clone)") != null, 1000));
            // The listener starts only after the profile is open, so only errors raised by the tab
            // switching are counted.
            var errors = new List<string>();
            UnityEngine.Application.logMessageReceived += (message, stack, type) =>
            {
                if (type == UnityEngine.LogType.Exception)
                    errors.Add(message);
            };
            const string toggle = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";
            // First tab, the hero tab twice, then the first tab again, with no frames between the
            // taps.
            foreach (var tab in new[] { toggle, toggle + "#2", toggle + "#2", toggle })
                Assert.True(run.Host.Tap(tab));

            // None of the switches may throw while the stats are still on their way.
            Assert.Empty(errors);
            // Once the stats arrive, the profile still shows the player's name and kingdom.
            Assert.True(Sees(run, ".Name \"Edward\" .Kingdom \"Kingdom1_Name\""));
        }

        [Fact]
        public void NewsFromTheMenuShowsTheActiveNewsAndMarksTheFirstRead()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowNews");

            // Opening news marks the first active item read, which is news 11 in the test data.
            Assert.Equal(11, run.Call<NewsId>("NewsRead").Id);
            var show = run.Host.Show();
            Assert.Contains(".Title \"Regatta week\"", show);
            Assert.Contains(".Title \"New shores charted\"", show);
        }

        [Fact]
        public void HelpArticleShowsThePictureEachImageTagNames()
        {
            using var run = new GameRun();
            // The help tab is built on its own, outside any screen, and then shown one entry
            // directly.
            var tab = new UnityEngine.GameObject("HelpInfoTab").AddComponent<Flibustiers.Client.System.Scripts.Components.GUI.Tabs.HelpInfoTab>();
            UnityEngine.StandIn.Fill(tab);

            tab.Show(new HelpEntry { Item = "Ships", Parent = "Basics" });

            // The sprite names of each picture in the article, in the order the tab created them.
            var pictures = tab.ItemsContainer.GetComponentsInChildren<UnityEngine.UI.AsyncImage>().Select(image => image.Sprite.Name);
            Assert.Equal(new[] { "0_hero", "1_hero", "2_hero" }, pictures);
        }

        [Fact]
        public void ReportingAChatMessageSendsItWithTheComment()
        {
            using var run = new GameRun();
            OpenKingdomChat(run);
            // Opens the action menu on another player's message, then the complaint action.
            TapShown(run, ChatTab + "/infiniteScroll/m_Content/prefabOtherMessage(Clone).OpenMenu");
            TapShown(run, "UIRoot/Manager/popupsContainer/ChatActionsPopup(Clone).OnСomplainClick");
            const string report = "UIRoot/Manager/popupsContainer/ChatUserReportPopup(Clone)";
            Shown(run, report);
            Assert.True(run.Host.TypeText(report + ".Comment", "Rude words"));
            run.Tap(report + ".SendReport");

            // The report carries the complained-of message and the typed comment.
            var blame = run.Call<ChatMessageInfo>("BlameMessageForModerator");
            Assert.Equal("We do.", blame.Message.Text);
            Assert.Equal("Rude words", blame.Comment);
        }

        [Fact]
        public void AModeratorBansAReportedPlayerForTheChosenTime()
        {
            // This data set makes the player a moderator, so the menu offers chat moderation.
            using var run = new GameRun("data-moderator");
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".OpenChatModeration");
            TapShown(run, "UIRoot/Manager/pagesContainer/ChatModeration(Clone)/ChatModerationTab(Clone).GetUserForBan");
            TapShown(run, "UIRoot/Manager/popupsContainer/ChatUserReportDetailPopup(Clone).BanUser");
            // The second duration in the ban popup, which the check below shows to be 24 hours.
            TapShown(run, "UIRoot/Manager/popupsContainer/ChatBanPopup(Clone)/itemsContainer/itemPrefab(Clone)/toggle#2");
            run.Tap("UIRoot/Manager/popupsContainer/ChatBanPopup(Clone).OnBanClick");

            var ban = run.Call<BanInfo>("InstantChatBan");
            // The banned user is the one in the reported message, id 5.
            Assert.Equal(5, ban.UserId.Id);
            Assert.Equal(System.TimeSpan.FromHours(24).Ticks, ban.TimeSpan);
        }
    }
}
