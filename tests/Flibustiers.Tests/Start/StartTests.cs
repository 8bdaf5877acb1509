using System;
using System.IO;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using UnityEngine;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// The start as a new player makes it: the Player host boots the game on the engine stand-in
    /// against the game-server stand-in on a loopback port, and the game registers, logs in, loads
    /// its state and enters the city.
    /// </summary>
    [Collection("Engine")]
    public class StartTests
    {
        [Fact]
        public void NewPlayerReachesTheCity()
        {
            StandIn.Reset();
            var server = new GameServer.Server { Log = _ => { } };
            server.Start(0);
            var data = Path.Combine(Path.GetTempPath(), "flib-start-" + Guid.NewGuid().ToString("N"));
            try
            {
                var host = new Player.Host(data, Player.Host.FindResources(), GameServer.Server.Host, server.Port) { FrameMilliseconds = 2 };
                host.Start();

                var reached = host.FramesUntil(() => Game.Manager != null && Game.Manager.CurrentState == GameState.City
                    && server.Calls.Any(call => call.MethodName == "ClientInitialized"), 3000);

                var calls = server.Calls.Select(call => call.MethodName).ToList();
                Assert.True(reached, "calls: " + string.Join(", ", calls));
                Assert.True(calls.IndexOf("Register") < calls.IndexOf("Login"));
                Assert.True(calls.IndexOf("GetFullState") < calls.IndexOf("ClientInitialized"));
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
