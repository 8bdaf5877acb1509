using System.Linq;
using BelneVo.Flibustiers.Common.Api;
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
        const string ChatTab = "UIRoot/Manager/pagesContainer/Chat(Clone)/ChatCommonTab(Clone)";

        static void OpenKingdomChat(GameRun run)
        {
            run.Tap("HudController/Hud/BottomHud/ClientChatController");
            run.Tap("UIRoot/Manager/popupsContainer/ChatRulesPopup(Clone).OnAcceptClick");
        }

        [Fact]
        public void KingdomChatPostsTheTypedMessageAndShowsAnotherPlayersMessage()
        {
            using var run = new GameRun();
            OpenKingdomChat(run);
            Assert.True(run.Host.TypeText(ChatTab + ".MessageText", "Ahoy, kingdom"));
            run.Tap(ChatTab + ".SendChatMessage");

            var post = run.Call<ChatMessageRequest>("PostKingdomChatMessage");
            Assert.Equal("Ahoy, kingdom", post.Text);
            Assert.Null(post.Language);

            run.Server.Notify("KingdomChatMessageReceived", new ChatMessageEntry
            {
                UserId = new UserId { Id = 7 }, UserName = "Calico", Text = "Sails on the horizon", TimeUtcTicks = 639331860000000000
            });
            run.Host.Frames(20);
            Assert.Contains(".Message \"Sails on the horizon\" .Name \"Calico\"", run.Host.Show());
        }

        [Fact]
        public void EmptyChatMessageIsNotSent()
        {
            using var run = new GameRun();
            OpenKingdomChat(run);
            Assert.True(run.Host.TypeText(ChatTab + ".MessageText", "   "));
            run.Tap(ChatTab + ".SendChatMessage");
            run.Host.Frames(20);

            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "PostKingdomChatMessage");
        }
    
        const string Mail = "UIRoot/Manager/pagesContainer/Mail(Clone)/";
        const string Tabs = "UIRoot/Manager/windowsShell/tabs/tabsContainer/tabPrefab(Clone)/toggle";

        [Fact]
        public void PrivateMailToAFavouriteReachesTheServer()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMail");
            run.Tap(Tabs);
            run.Tap(Tabs + "#3");
            run.Tap(Mail + "MailContactsTab(Clone)/contentContainer/MailFavoritesTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).OpenDetailInfo");
            run.Call<UserId>("GetPrivateMailList");
            run.Host.Frames(10);
            const string chat = "UIRoot/Manager/pagesContainer/PrivateChat(Clone)/ChatPrivateTab(Clone)";
            Assert.True(run.Host.TypeText(chat + ".MessageText", "See you at dawn"));
            run.Tap(chat + ".SendChatMessage");

            var mail = run.Call<PrivateMailRequest>("PostPrivateMail");
            Assert.Equal(2, mail.ToUserId.Id);
            Assert.Equal("See you at dawn", mail.Text);
        }

        [Fact]
        public void OpeningABattleReportShowsItAndMarksItRead()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMail");
            run.Host.FramesUntil(() => run.Host.Show().Contains("SuccessfulDefence"), 200);
            var siege = run.Host.Show().Split('\n').First(line => line.Contains(".Type \"SuccessfulDefence\""));
            run.Tap(siege.Substring(0, siege.IndexOf("  ")) + ".OpenDetailInfo");

            Assert.Equal(101UL, run.Call<ReportId>("MarkReportAsRead").Id);
            Assert.Contains(".Title \"SuccessfulDefence\"", run.Host.Show().Split('\n').Single(line => line.Contains("PersonalReportInfoTab(Clone)  ")));
        }
    
        const string CityName = "UIRoot/Manager/popupsContainer/CityChangeNamePopUp(Clone)";

        static void OpenCityRename(GameRun run)
        {
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap("UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone).ShowProfile");
            run.Tap("UIRoot/Manager/pagesContainer/Citadel(Clone)/CitadelProfileTab(Clone).ChangeCityName");
        }

        [Fact]
        public void RenamingTheCityWithTheCardSendsTheNewNameAndTheProfileShowsIt()
        {
            using var run = new GameRun();
            OpenCityRename(run);
            Assert.True(run.Host.TypeText(CityName + ".NameInput", "Port Skull"));
            run.Tap(CityName + "/genericItemContainer/RenameCityItem(Clone).Apply");

            Assert.Equal("Port Skull", run.Call<ChangeNameRequest>("ChangeCityName").Name);
            run.Host.Frames(20);
            Assert.Contains(".CityName \"Port Skull\"", run.Host.Show());
        }

        [Fact]
        public void AnEmptyCityNameIsRefusedWithoutACall()
        {
            using var run = new GameRun();
            OpenCityRename(run);
            Assert.True(run.Host.TypeText(CityName + ".NameInput", ""));
            run.Tap(CityName + "/genericItemContainer/RenameCityItem(Clone).Apply");
            run.Host.Frames(20);

            Assert.Contains(".InfoText \"Error_length_name\"", run.Host.Show());
            Assert.DoesNotContain(run.Server.Calls, call => call.MethodName == "ChangeCityName");
        }
    
        const string Menu = "UIRoot/Manager/pagesContainer/MenuUIController(Clone)/MenuTab(Clone)";

        [Fact]
        public void RankingListsTheKingdomsPlayersAndOpensAnotherPlayersProfile()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowRatings");

            Assert.Equal(1, run.Call<RequestRange>("GetTopUsers").Kingdom);
            run.Host.FramesUntil(() => run.Host.Show().Contains("\"Edward\""), 200);
            run.Tap("UIRoot/Manager/pagesContainer/Ranking(Clone)/RankingKingdomUsersTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).ShowUserInfo");

            Assert.Equal(3, run.Call<UserId>("GetUserInfoEx").Id);
            run.Host.Frames(20);
            Assert.Contains(".Name \"Edward\" .Kingdom \"Kingdom1_Name\"", run.Host.Show());
        }

        [Fact]
        public void NewsFromTheMenuShowsTheActiveNewsAndMarksTheFirstRead()
        {
            using var run = new GameRun();
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".ShowNews");

            Assert.Equal(11, run.Call<NewsId>("NewsRead").Id);
            var show = run.Host.Show();
            Assert.Contains(".Title \"Regatta week\"", show);
            Assert.Contains(".Title \"New shores charted\"", show);
        }
    
        [Fact]
        public void ReportingAChatMessageSendsItWithTheComment()
        {
            using var run = new GameRun();
            OpenKingdomChat(run);
            run.Tap(ChatTab + "/infiniteScroll/m_Content/prefabOtherMessage(Clone).OpenMenu");
            run.Host.Frames(20);
            run.Tap("UIRoot/Manager/popupsContainer/ChatActionsPopup(Clone).OnСomplainClick");
            run.Host.Frames(20);
            const string report = "UIRoot/Manager/popupsContainer/ChatUserReportPopup(Clone)";
            Assert.True(run.Host.TypeText(report + ".Comment", "Rude words"));
            run.Tap(report + ".SendReport");

            var blame = run.Call<ChatMessageInfo>("BlameMessageForModerator");
            Assert.Equal("We do.", blame.Message.Text);
            Assert.Equal("Rude words", blame.Comment);
        }

        [Fact]
        public void AModeratorBansAReportedPlayerForTheChosenTime()
        {
            using var run = new GameRun(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data-moderator"));
            run.Tap("HudController/Hud/BottomHud/HudBottomMenu");
            run.Tap(Menu + ".OpenChatModeration");
            run.Tap("UIRoot/Manager/pagesContainer/ChatModeration(Clone)/ChatModerationTab(Clone).GetUserForBan");
            run.Call<ModeratorChat>("GetUserForBan");
            run.Host.Frames(10);
            run.Tap("UIRoot/Manager/popupsContainer/ChatUserReportDetailPopup(Clone).BanUser");
            run.Host.Frames(20);
            run.Tap("UIRoot/Manager/popupsContainer/ChatBanPopup(Clone)/itemsContainer/itemPrefab(Clone)/toggle#2");
            run.Tap("UIRoot/Manager/popupsContainer/ChatBanPopup(Clone).OnBanClick");

            var ban = run.Call<BanInfo>("InstantChatBan");
            Assert.Equal(5, ban.UserId.Id);
            Assert.Equal(System.TimeSpan.FromHours(24).Ticks, ban.TimeSpan);
        }
    }
}
