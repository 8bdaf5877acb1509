using BelneVo.Flibustiers.Common.Api;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>Alliance jobs (18-25) as a player runs them from the HUD's alliance button.</summary>
    [Collection("Engine")]
    public class AllianceTests
    {
        const string Pages = "UIRoot/Manager/pagesContainer/";
        const string Popups = "UIRoot/Manager/popupsContainer/";
        const string MyAlliance = Pages + "Alliance(Clone)/Alliance_MyAllianceTab(Clone)";

        static GameRun OpenAlliance()
        {
            var run = new GameRun();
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
            Assert.Equal(7, post.AllianceId.Id);
        }
            [Fact]
        public void HelpGoesToTheMemberWhoseTimerWasTapped()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenHelpAllianceMembers");
            run.Host.Frames(20);
            run.Tap(Pages + "AllianceHelpUpgrade(Clone)/Alliance_HelpUpgradeTab(Clone)/itemsContainer/itemPrefab(Clone)#2.HelpClick");

            var help = run.Call<AllianceHelpId>("HelpAllianceMember");
            Assert.Equal(3, help.UserId.Id);
        }
            [Fact]
        public void ShopSellsTheCountChosenOnTheSlider()
        {
            using var run = OpenAlliance();
            run.Tap(MyAlliance + ".OpenAllianceStore");
            run.Host.Frames(20);
            run.Tap(Pages + "AllianceStore(Clone)/AllianceShopTab(Clone)/infiniteScroll/m_Content/itemPrefab(Clone).Buy");
            run.Tap(Popups + "AllianceShopItemPopup(Clone)/slider.Increase");
            run.Tap(Popups + "AllianceShopItemPopup(Clone).BuyAllianceShopItem");

            var bought = run.Call<AllianceShopItemBought>("BuyAllianceShopItems");
            Assert.Equal("CardStone_1K", bought.ItemId);
            Assert.Equal(2UL, bought.Quantity);
        }
    }
}
