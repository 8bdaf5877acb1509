/*
 * Pushes one server notification into a running game and checks what the player is told. A
 * CityArmyChanged push, marked Trained and adding five infantry to the city, must raise an
 * ArmyTrained client notification within 1000 frames.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// A trained army, as the server pushes it (the action the protocol carries is Trained), gives
    /// the player the army-trained notice.
    /// </summary>
    [Collection("Engine")]
    public class ArmyNoticeTests
    {
        [Fact]
        public void TrainedArmyGivesTheNotice()
        {
            using var run = new GameRun();
            var notices = Game.State.NotificationManager;
            // Emptying the queue first keeps GetNextNotification from handing back an older notice
            // instead of the one this push raises.
            notices.Clear();
            var shown = new List<ClientNotification>();
            notices.SubscribeOnNewNotification(Game.Lifetime, () => shown.Add(notices.GetNextNotification()));
            // Every part of the delta is set to an empty ArmyDelta, and only the city part gets a
            // troop entry.
            var delta = new UserArmyStateDelta
            {
                CityDelta = new ArmyDelta(), OutOfCityDelta = new ArmyDelta(), TrainQueueDelta = new ArmyDelta(),
                BeastsTrainQueueDelta = new ArmyDelta(), WoundedDelta = new ArmyDelta(), DeadDelta = new ArmyDelta()
            };
            delta.CityDelta.Troops.Add(new TroopDelta { CombatUnitType = new CombatUnitType(CombatUnitKind.Infantry, "Infantry1"), Delta = 5 });
            run.Server.Notify("CityArmyChanged", new CityArmyChangedNotification { Action = UserArmyStateChangeType.Trained, Delta = delta });

            Assert.True(run.Host.FramesUntil(() => shown.Count > 0, 1000));
            Assert.Equal(NotificationEvent.ArmyTrained, shown[0].NotificationEvent);
        }
    }
}
