using System;
using System.Collections.Generic;
using System.IO;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using UnityEngine;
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
            StandIn.Reset();
            var server = new GameServer.Server { Log = _ => { } };
            server.Start(0);
            var data = Path.Combine(Path.GetTempPath(), "flib-notice-" + Guid.NewGuid().ToString("N"));
            try
            {
                var host = new Player.Host(data, Player.Host.FindResources(), GameServer.Server.Host, server.Port) { FrameMilliseconds = 2 };
                host.Start();
                Assert.True(host.FramesUntil(() => Game.Manager != null && Game.Manager.CurrentState == GameState.City, 3000));

                var notices = Game.State.NotificationManager;
                notices.Clear();
                var shown = new List<ClientNotification>();
                notices.SubscribeOnNewNotification(Game.Lifetime, () => shown.Add(notices.GetNextNotification()));
                var delta = new UserArmyStateDelta
                {
                    CityDelta = new ArmyDelta(), OutOfCityDelta = new ArmyDelta(), TrainQueueDelta = new ArmyDelta(),
                    BeastsTrainQueueDelta = new ArmyDelta(), WoundedDelta = new ArmyDelta(), DeadDelta = new ArmyDelta()
                };
                delta.CityDelta.Troops.Add(new TroopDelta { CombatUnitType = new CombatUnitType(CombatUnitKind.Infantry, "Infantry1"), Delta = 5 });
                server.Notify("CityArmyChanged", new CityArmyChangedNotification { Action = UserArmyStateChangeType.Trained, Delta = delta });

                Assert.True(host.FramesUntil(() => shown.Count > 0, 1000));
                Assert.Equal(NotificationEvent.ArmyTrained, shown[0].NotificationEvent);
            }
            finally
            {
                server.Stop();
                StandIn.Reset();
                Directory.Delete(data, true);
            }
        }
    }
}
