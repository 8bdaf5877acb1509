using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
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
        const string Pages = "UIRoot/Manager/pagesContainer/";
        const string Popups = "UIRoot/Manager/popupsContainer/";
        const string Places = "CityRoot/Places/Place";

        static void TapPlace(GameRun run, int place)
        {
            // A place answers its tap a fifth of a second later, and none while a screen is open.
            Assert.True(run.Host.FramesUntil(() => !Game.UI.Manager.HasActiveController, 100));
            run.Tap(Places + place);
            run.Host.Frames(30);
        }

        static bool Sent(GameRun run, string method) => run.Server.Calls.Any(call => call.MethodName == method);

        [Fact]
        public void BuildOnAFreePlaceDemolishAndAnUpgradeShortOfIron()
        {
            using var run = new GameRun();
            TapPlace(run, 30);
            run.Tap(Pages + "ConstructionWindow(Clone)/ConstructionTab(Clone)/upgradePanel.ResourceButtonClick");
            var build = run.Call<BuildRequest>("Build");
            Assert.Equal(30, build.Cell.Id);
            Assert.Equal(BuildingType.Sawmill, build.BuildingType);

            TapPlace(run, 21);
            run.Tap(Pages + "GeneralInformation(Clone)/GeneralInfoTab(Clone).DestroyBuilding");
            run.Tap(Popups + "DestroyBuildingPopup(Clone).DestroyInTime");
            Assert.Equal(21, run.Call<CityCellId>("DeconstructBuilding").Id);

            // The hospital's next level wants 5000 iron, the user holds 1000: the shop opens instead.
            run.Tap(Pages + "GeneralInformation(Clone)/GeneralInfoTab(Clone).OnBackClick");
            TapPlace(run, 7);
            run.Tap(Pages + "Hospital(Clone)/GeneralInfoTab(Clone)/upgradePanel.ResourceButtonClick");
            Assert.NotNull(run.Host.Find(Pages + "PurchaseShopItems(Clone)/PurchaseShopItemsTab(Clone)"));
            Assert.False(Sent(run, "Upgrade"));
        }
    }
}
