/*
 * Exercises RpcClient2 end to end against a GameServer.Server on a loopback port. The constructor
 * starts the server and connects the client, each test then sends calls or has the server push,
 * and Dispose ends the client lifetime before stopping the server. Answers arrive only as frames
 * are stepped, so Await and FramesUntil step StandIn frames, sleeping a millisecond between them,
 * until a condition holds or ten seconds pass.
 */
using System;
using System.Diagnostics;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts.RPC;
using UnityEngine;
using UnityTools.Threading;
using Xunit;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Tests
{
    /// <summary>
    /// The client's RpcClient2 over a real loopback connection to the game-server stand-in, with
    /// the Unity dispatcher running its queue each frame.
    /// </summary>
    [Collection("Engine")]
    public class RpcClientTests : IDisposable
    {
        private readonly GameServer.Server _server;
        private readonly LifetimeDefinition _lifetime;
        private readonly RpcClient2 _rpc;

        public RpcClientTests()
        {
            // Reset runs both before setup and after teardown, so each test starts from a fresh
            // engine state whatever the previous test left behind.
            StandIn.Reset();
            new GameObject("UnityDispatcher").AddComponent<UnityDispatcher>();
            _server = new GameServer.Server { Log = _ => { } };
            // Port 0 lets the server take a free port; the client connects to whatever
            // _server.Port then reports, and the registration token is expected to echo that port.
            _server.Start(0);
            _lifetime = Lifetimes.Define(EternalLifetime.Instance, "RpcClientTests");
            _rpc = new RpcClient2(_lifetime.Lifetime, UnityDispatcher.Instance);
            _rpc.Connect(_lifetime.Lifetime, GameServer.Server.Host + ":" + _server.Port);
        }

        public void Dispose()
        {
            _lifetime.Terminate();
            _server.Stop();
            StandIn.Reset();
        }

        [Fact]
        public void RegisterThenLogin()
        {
            var registration = Await(_rpc.Register(new RegistrationRequest
            {
                UserName = "new-player",
                ClientVersion = new ClientVersionRequest { ApiVersion = ApiVersionProvider.ApiVersion, Platform = "android", ClientVersion = "1.0" },
            }));
            Assert.True(registration.RegistrationResult.Result);
            // The token carries the port as text, so the number is turned into a string for the
            // comparison.
            Assert.Equal(_server.Port.ToString(), registration.Token.Port);

            var login = Await(_rpc.Login(new LoginRequest { Token = registration.Token.Token, ClientVersion = new ClientVersionRequest() }));
            Assert.True(login.LoginResult.Result);
            Assert.Equal(_server.User.State.UserInfo.UserId, login.MyUserId);

            var calls = _server.Calls;
            // Calls holds the server-side method names in arrival order, and exactly these two
            // must appear.
            Assert.Equal(new[] { "Register", "Login" }, calls.Select(call => call.MethodName));
            Assert.Equal("new-player", ((RegistrationRequest)calls[0].Request).UserName);
        }

        [Fact]
        public void LoginWithAnUnknownTokenAnswersAnError()
        {
            var login = Await(_rpc.Login(new LoginRequest { Token = "not-a-token", ClientVersion = new ClientVersionRequest() }));

            Assert.False(login.LoginResult.Result);
            Assert.Equal(ErrorMessageId.InvalidLoginToken, login.LoginResult.ErrorMessageId);
        }

        [Fact]
        public void NotificationReachesItsSubscriber()
        {
            var notifications = _rpc.Notifications;
            UserNameChangedNotification received = null;
            notifications.SubscribeUserNameChanged(_lifetime.Lifetime, notification => received = notification);
            // A first call makes sure the connection is up before the server pushes.
            Await(_rpc.ClientInitialized(Void.Instance));

            _server.Notify("UserNameChanged", new UserNameChangedNotification { NewName = "Blackbeard" });

            Assert.True(FramesUntil(() => received != null));
            Assert.Equal("Blackbeard", received.NewName);
        }

        private static T Await<T>(IUnityTask<T> task)
        {
            // A task that never finishes fails the test with "no answer" once FramesUntil's
            // ten-second limit runs out, rather than hanging.
            Assert.True(FramesUntil(() => task.Finished), "no answer");
            return task.Result;
        }

        private static bool FramesUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The limit is checked before each frame, so a condition that already holds
                // returns true at once without stepping any frame.
                if (watch.ElapsedMilliseconds > 10000)
                {
                    return false;
                }
                StandIn.Frame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }
    }
}
