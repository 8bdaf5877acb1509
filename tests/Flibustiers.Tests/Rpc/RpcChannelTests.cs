using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts.RPC;
using Flibustiers.Client.System.Scripts.RPC.Channel;
using UnityEngine;
using UnityTools.Threading;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// The client's TCP channel over a real loopback connection to the game-server stand-in, with
    /// the Unity dispatcher running its queue each frame: calls framed as the client frames them,
    /// answers numbered from 0, and a pushed notification through the client's notification
    /// processor to an INotifyServiceListener subscriber.
    /// </summary>
    [Collection("Engine")]
    public class RpcChannelTests : IDisposable
    {
        private readonly GameServer.Server _server;
        private readonly LifetimeDefinition _lifetime;
        private readonly AsyncTcpTransport _transport;
        private readonly List<RpcFrame> _received = new List<RpcFrame>();
        private int _callId;

        public RpcChannelTests()
        {
            StandIn.Reset();
            new GameObject("UnityDispatcher").AddComponent<UnityDispatcher>();
            _server = new GameServer.Server { Log = _ => { } };
            _server.Start(0);
            _lifetime = Lifetimes.Define(EternalLifetime.Instance, "RpcChannelTests");
            _transport = new AsyncTcpTransport(_lifetime.Lifetime, UnityDispatcher.Instance, GameServer.Server.Host, _server.Port, false);
            _transport.OnFrameReceived.Subscribe(_lifetime.Lifetime, _received.Add);
            _transport.Connect();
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
            var registration = Call<RegistrationResponse>("Register", new RegistrationRequest { UserName = "new-player", ClientVersion = new ClientVersionRequest() });
            Assert.True(registration.RegistrationResult.Result);
            Assert.Equal(_server.Port.ToString(), registration.Token.Port);

            var login = Call<LoginResponse>("Login", new LoginRequest { Token = registration.Token.Token, ClientVersion = new ClientVersionRequest() });
            Assert.True(login.LoginResult.Result);

            Assert.Equal(new[] { 0, 1 }, _received.Select(frame => frame.MessageId));
            Assert.Equal(new[] { "Register", "Login" }, _server.Calls.Select(call => call.MethodName));
            Assert.Equal("new-player", ((RegistrationRequest)_server.Calls[0].Request).UserName);
        }

        [Fact]
        public void LoginWithAnUnknownTokenAnswersAnError()
        {
            var login = Call<LoginResponse>("Login", new LoginRequest { Token = "not-a-token", ClientVersion = new ClientVersionRequest() });

            Assert.False(login.LoginResult.Result);
            Assert.Equal(ErrorMessageId.InvalidLoginToken, login.LoginResult.ErrorMessageId);
        }

        [Fact]
        public void NotificationReachesItsSubscriber()
        {
            var notifications = new NotifyServiceNotificationProcessorImpl(_lifetime.Lifetime);
            INotifyServiceListener listener = notifications;
            UserNameChangedNotification received = null;
            listener.SubscribeUserNameChanged(_lifetime.Lifetime, notification => received = notification);
            Call<BelneVo.Flibustiers.Common.Api.Void>("ClientInitialized", BelneVo.Flibustiers.Common.Api.Void.Instance);

            _server.Notify("UserNameChanged", new UserNameChangedNotification { NewName = "Blackbeard" });
            Assert.True(FramesUntil(() => _received.Count == 2));
            var frame = _received[1];
            Assert.Equal(RpcMessageType.Notification, frame.MessageType);
            notifications.Process(frame.MethodName, frame.Data);

            Assert.Equal("Blackbeard", received.NewName);
        }

        private T Call<T>(string methodName, object request)
        {
            var count = _received.Count;
            var stream = new MemoryStream();
            OurSerializer.Serialize(stream, request);
            var callId = _callId++;
            _transport.Send(new RpcFrame { MethodName = methodName, MessageType = RpcMessageType.Call, CallId = callId, Data = stream.ToArray() });
            Assert.True(FramesUntil(() => _received.Count > count), "no answer to " + methodName);
            var frame = _received[count];
            Assert.Equal(RpcMessageType.Response, frame.MessageType);
            Assert.Equal(callId, frame.CallId);
            return OurSerializer.Deserialize<T>(new MemoryStream(frame.Data));
        }

        private static bool FramesUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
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
