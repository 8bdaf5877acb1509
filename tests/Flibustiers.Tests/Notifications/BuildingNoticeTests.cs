using BelneVo.Flibustiers.Common.Api;
using UnityEngine.UI;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// A building the server finishes (its build timer ends and its cell reaches level 1) gives the player the
    /// building's notice on the HUD's notice panel, which hides a few seconds later.
    /// </summary>
    [Collection("Engine")]
    public class BuildingNoticeTests
    {
        const string Message = "HudController/Hud/ClientNotificationController/notificationPanel/message";

        [Fact]
        public void FinishedBuildingShowsItsNoticeThenHides()
        {
            using var run = new GameRun();
            var timer = run.SawmillBuildStartsAtPlace30(System.TimeSpan.FromSeconds(1));

            run.Server.Notify("TimerFinished", timer);
            run.Server.Notify("BuildingChanged", new BuildingChangedNotification { CellId = new CityCellId(30), Action = BuildAction.UpdateLevel,
                Building = new CityCell { Building = new BuildingWithLevel { BuildingType = BuildingType.Sawmill, Level = 1 }, State = BuildingCellState.Normal } });

            Assert.True(run.Host.FramesUntil(() => run.Host.Find(Message) != null, 500), "no notice:\n" + run.Host.Show());
            Assert.Equal("NotifBuildingBuilded", run.Host.Find(Message).GetComponent<Text>().text);
            Assert.True(run.Host.FramesUntil(() => run.Host.Find(Message) == null, 500), "the notice stays:\n" + run.Host.Show());
        }
    }
}
