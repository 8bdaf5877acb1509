using System;
using System.IO;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using UnityEngine;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// The game as the Player runs it, in-process: the server stand-in on a loopback port (the data
    /// folder of that name shipped beside it, such as "data-tutorial", or its default one) and the client on the engine stand-in, started until
    /// it is in the city. Screen tests tap through it as a person would and read the server's calls.
    /// Tests using it go in the "Engine" collection.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        private readonly string _data = Path.Combine(Path.GetTempPath(), "flib-run-" + Guid.NewGuid().ToString("N"));

        public GameRun(string serverData = null)
        {
            StandIn.Reset();
            Server = new GameServer.Server(serverData == null ? null : Path.Combine(AppContext.BaseDirectory, serverData)) { Log = _ => { } };
            Server.Start(0);
            Host = new Player.Host(_data, Player.Host.FindResources(), GameServer.Server.Host, Server.Port) { FrameMilliseconds = 2 };
            Host.Start();
            Assert.True(Host.FramesUntil(() => Game.Manager != null && Game.Manager.CurrentState == GameState.City
                && Server.Calls.Any(call => call.MethodName == "ClientInitialized"), 3000), "the game did not reach the city");
        }

        public GameServer.Server Server { get; }
        public Player.Host Host { get; }

        /// <summary>Taps an object by its path as show prints it, then runs a few frames.</summary>
        public void Tap(string path)
        {
            Assert.True(Host.Tap(path), "no object " + path + " on screen:\n" + Host.Show());
            Host.Frames(5);
        }

        /// <summary>Runs frames until the object is on screen (popups and lists come a few frames late); fails if it never is.</summary>
        public void Shows(string path, int frames)
        {
            Assert.True(Host.FramesUntil(() => Host.Find(path) != null, frames), "no " + path + " on screen:\n" + Host.Show());
        }

        /// <summary>Runs frames until the server has had the named call; its request, or null.</summary>
        public T Call<T>(string method, int frames = 500) where T : class
        {
            Host.FramesUntil(() => Server.Calls.Any(call => call.MethodName == method), frames);
            return Server.Calls.LastOrDefault(call => call.MethodName == method)?.Request as T;
        }

        /// <summary>
        /// The server starts building a sawmill at place 30, due in the time given: it sends the build timer and
        /// the place's new cell, then a few frames run. Returns the timer.
        /// </summary>
        public TimerId SawmillBuildStartsAtPlace30(TimeSpan left)
        {
            var timer = new TimerId { Id = "build-30" };
            Server.Notify("TimerAdded", new TimerInfo { Id = timer, TimerKind = TimerKind.BuildTimer,
                StartTime = DateTime.UtcNow.Ticks, FinishTime = DateTime.UtcNow.Add(left).Ticks });
            Server.Notify("BuildingChanged", new BuildingChangedNotification { CellId = new CityCellId(30), Action = BuildAction.AddedToEnity,
                Building = new CityCell { Building = new BuildingWithLevel { BuildingType = BuildingType.Sawmill, Level = 0 },
                    State = BuildingCellState.UnderConstruction, TimerId = timer } });
            Host.Frames(20);
            return timer;
        }

        public void Dispose()
        {
            Server.Stop();
            StandIn.Reset();
            Directory.Delete(_data, true);
        }
    }
}
