/*
 * Sends request/response calls and receives server notifications over one asynchronous TCP
 * transport. Connect builds the transport under a lifetime shared with the owner and wires its
 * error, frame and connection signals. Send stores each call under an increasing call id before
 * writing the frame, and ProcessResponse later matches a response to that id and resolves the
 * waiting task. Incoming frames must carry consecutive message ids; notification frames are
 * forwarded to the notification processor. CheckTimeouts has to be polled by the caller; an
 * overdue call, a transport error and ForceClose all go through OnErrorInternal, which fires
 * OnError and OnClosed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using DateTime = System.DateTime;
using Debug = UnityEngine.Debug;
using IDispatcher = UnityTools.Threading.IDispatcher;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.RPC;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.RPC.Channel;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.System.Scripts.RPC
{
    public class RpcClient2 : ActionServiceClient
    {
        private readonly Lifetime _ownerLifetime;
        /// <summary>
        /// Timeouts are in seconds, since CheckTimeouts compares them with differences of
        /// UnityEngine.Time.time; Register and long calls get 30 instead of 15.
        /// </summary>
        private const int CallTimeout = 15;
        private const int RegisterCallTimeout = 30;
        private const int LongGetCallTimeout = 30;

        private readonly NotifyServiceNotificationProcessor _notificationProcessor;

        private IAsyncTcpTransport _tcpTransport;
        /// <summary>
        /// Outstanding calls keyed by call id; an entry leaves when its response arrives, and the
        /// whole map is emptied on a timeout or when the transport lifetime ends.
        /// </summary>
        private readonly Dictionary<int, RpcCallInfo> _calls = new Dictionary<int, RpcCallInfo>();

        private struct RpcCallInfo
        {
            public readonly string MethodName;
            public readonly UnityTools.Threading.IUnityTask Task;
            public readonly Type ResponseType;
            /// <summary>
            /// UnityEngine.Time.time at the moment of sending, the baseline CheckTimeouts measures
            /// age from.
            /// </summary>
            public readonly float Time;

            public RpcCallInfo(string methodName, UnityTools.Threading.IUnityTask task, Type responseType, float time)
            {
                MethodName = methodName;
                Task = task;
                ResponseType = responseType;
                Time = time;
            }
        }

        private Stopwatch _sw;
        private int _callId;
        /// <summary>
        /// Message id the next incoming frame must carry; reset to 0 by Connect and advanced by one
        /// per accepted frame.
        /// </summary>
        private int _expectedMessageId;
        private bool _connected;

        public RpcClient2(Lifetime ownerLifetime, IDispatcher dispatcher)
            : base(dispatcher)
        {
            _ownerLifetime = ownerLifetime;

            OnConnected = new Signal<bool>(ownerLifetime);
            OnClosed = new Signal<bool>(ownerLifetime);
            OnError = new Signal<string>(ownerLifetime);

            // The global subscriber logs every notification to NetLogs with call id -1, which sets
            // it apart from request and response entries that carry real call ids.
            _notificationProcessor = new NotifyServiceNotificationProcessorImpl(ownerLifetime)
                .Subscribe(ownerLifetime, (methodName, data) =>
                {
                    Game.NetLogs.Push(-1, methodName, data, Utils.Tools.PacketLogIO.Notify);
                });
        }

        public bool Connected
        {
            get { return _connected; }
        }

        public Signal<bool> OnConnected { get; private set; } // Signal will be fired on any connection attempt result.
        public Signal<bool> OnClosed { get; private set; }	// Signal will be fired only after valid connection had been established and then closed.
        public Signal<string> OnError { get; private set; }
        public INotifyServiceListener Notifications
        {
            get { return _notificationProcessor; }
        }

        public void Connect(Lifetime lifetime, string address)
        {
            // The transport reference is cleared only by the lifetime end action registered below,
            // so Connect can run again only after the previous transport lifetime has ended.
            if (_tcpTransport != null)
            {
                Debug.LogError("RpcClient2: Already connected!");
                throw new Exception("Already connected!");
            }
            // The transport lives no longer than both the caller's lifetime and the client's owner
            // lifetime.
            var transportLifetime = Lifetimes.CreateIntersection(lifetime, _ownerLifetime).Lifetime;
            _sw = Stopwatch.StartNew();
            _callId = 0;
            _expectedMessageId = 0;

            Debug.Log("[RpcClient] - Connect: " + address);

            string host;
            int port;
            // Example: "host:7000" splits into two parts, giving host "host" and port 7000. A port
            // that fails to parse leaves 0, because TryParse writes 0 on failure. A string with no
            // colon, or with more than one, is used whole as the host with port 443.
            var addressSplit = address.Split(':');
            if (addressSplit.Length == 2)
            {
                host = addressSplit[0];
                int.TryParse(addressSplit[1], out port);
            }
            else
            {
                host = address;
                port = 443;
            }
            // Registered before the transport is created, so ending the lifetime drops the
            // transport reference and forgets all pending calls, which is what lets Connect run
            // again.
            transportLifetime.AddAction(() =>
            {
                _tcpTransport = null;
                _calls.Clear();
                _sw = null;
            });

            _tcpTransport = new AsyncTcpTransport(transportLifetime, _dispatcher, host, port, false);
            _tcpTransport.OnError.Subscribe(transportLifetime, OnErrorInternal);
            // Any exception while handling a frame, including a message id mismatch, goes down the
            // error path instead of escaping the transport callback.
            _tcpTransport.OnFrameReceived.Subscribe(transportLifetime, frame =>
            {
                try
                {
                    OnFrameReceivedInternal(frame);
                }
                catch (Exception ex)
                {
                    OnErrorInternal(ex.Message);
                }
            });
            _tcpTransport.OnConnected.Subscribe(transportLifetime, b =>
            {
                // _connected follows the transport's reported result, so a failed attempt leaves
                // it false while OnConnected still fires with false.
                _connected = b;
                OnConnected.Fire(b);
            });
			_tcpTransport.Connect();
        }

        protected override void Send(string methodName, object request, Type responseType, UnityTools.Threading.IUnityTask task)
        {
            // Without a transport the call is neither recorded nor sent; the connection watcher is
            // told the connection was lost instead.
            if (_tcpTransport == null)
            {
                Debug.LogError("Send: _tcpTransport in NULL");
                Game.ConnectionManager.ActiveWatcher.ConnectionLost();
                return;
            }
            // The entry is stored before the frame goes out, so a response can always find it by
            // call id.
            var callId = _callId++;
            _calls[callId] = new RpcCallInfo(methodName, task, responseType, UnityEngine.Time.time);
            Game.NetLogs.Push(callId, methodName, request, Utils.Tools.PacketLogIO.Call);
            using (var memoryStream = new MemoryStream())
            {
                OurSerializer.Serialize(memoryStream, request);
                var rpcRequest = new RpcFrame
                {
                    MethodName = methodName,
                    MessageType = RpcMessageType.Request,
                    CallId = callId,
                    Data = memoryStream.ToArray(),
                };
                _tcpTransport.Send(rpcRequest);
            }
            Debug.LogFormat("<b>RPC Call:</b> {0} {1}\n", callId, methodName);
        }

        private void OnErrorInternal(string reason)
        {
            // The inner try keeps a throwing OnError subscriber from stopping the close sequence;
            // the outer one keeps failures in OnClosed or analytics from escaping to the transport
            // callback or the timeout poll.
            try
            {
                try
                {
                    OnError.Fire(reason);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                _connected = false;
                OnClosed.Fire(true);
                Debug.LogError(reason);
                LogDisconnectedEvent(reason);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public void CheckTimeouts()
        {
            if (_tcpTransport == null)
            {
                return;
            }
            var now = UnityEngine.Time.time;
            // Only the first overdue entry the enumeration reaches decides the outcome, and the
            // method returns after it whether or not it timed out. Example: a call named GetX that
            // is 20 seconds old counts as long, is under 30, so the loop returns without looking
            // at any other call. Each _calls.Clear() inside the foreach is followed at once by
            // return, so the enumeration never resumes over the changed dictionary.
            foreach (var callInfoKVP in _calls)
            {
                var call = callInfoKVP.Value;
                var dt = now - call.Time;
                if (dt > CallTimeout)
                {
                    if (call.MethodName == "Register")
                    {
                        // Register can take more than 15 seconds
                        if (dt >= RegisterCallTimeout)
                        {
                            OnErrorInternal("RPC call timeout: " + call.MethodName);
                            _calls.Clear();
                            return;
                        }
                    }
                    else if (IsLongCall(call))
                    {
                        // Long calls can take more than 15 seconds
                        if (dt >= LongGetCallTimeout)
                        {
                            OnErrorInternal("RPC call timeout: " + call.MethodName);
                            _calls.Clear();
                            return;
                        }
                    }
                    else
                    {
                        OnErrorInternal("RPC call timeout: " + call.MethodName);
                        _calls.Clear();
                        return;
                    }
                    return;
                }
            }
        }

        private static bool IsLongCall(RpcCallInfo callInfo)
        {
            // Plain substring checks, so "LoginWithVKWebGLClient" counts as long through "Login"
            // and any name starting with "Get" does too.
            return callInfo.MethodName.StartsWith("Get") ||
                callInfo.MethodName.Contains("Chat") ||
                callInfo.MethodName.Contains("Login");
        }
        
        private void LogDisconnectedEvent(string reason)
        {
            AnalyticsContext.LogServerDisconnectedEvent(reason);
        }

        private void OnFrameReceivedInternal(RpcFrame rpcFrame)
        {
            // Ids must arrive in exact order from 0; a gap or a repeat throws, and the frame
            // subscriber in Connect turns that into OnErrorInternal.
            if (rpcFrame.MessageId != _expectedMessageId)
            {
                throw new Exception(string.Format("Expected {0} messageId, but receiver {1}",
                    _expectedMessageId, rpcFrame.MessageId));
            }
            ++_expectedMessageId;

            switch (rpcFrame.MessageType)
            {
                case RpcMessageType.Request:
                    // The client never serves requests, so a request frame is a protocol error
                    // that ends in the error path.
                    throw new NotSupportedException();
                case RpcMessageType.Response:
                    ProcessResponse(rpcFrame);
                    break;
                case RpcMessageType.Notification:
                    ProcessNotification(rpcFrame);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ProcessResponse(RpcFrame rpcFrame)
        {
            RpcCallInfo callInfo;
            var callId = rpcFrame.CallId;
            // A response whose call id is no longer tracked, for example after a timeout cleared
            // _calls, is dropped.
            if (!_calls.TryGetValue(callId, out callInfo))
            {
                // Hack. We have no way to abort request. So, we can receive responce which is no longer interesting (We know how to ignore it)
                return;
            }
            // Removing before deserializing means a payload that fails to deserialize still ends
            // the call; the exception then reaches the frame subscriber in Connect.
            _calls.Remove(callId);
            using (var memoryStream = new MemoryStream(rpcFrame.Data))
            {
                var responseObject = OurSerializer.Deserialize(callInfo.ResponseType, memoryStream);
                Game.NetLogs.Push(rpcFrame.CallId, callInfo.MethodName, responseObject, Utils.Tools.PacketLogIO.Response);
                callInfo.Task.Resolve(responseObject);
            }
        }

        private void ProcessNotification(RpcFrame rpcFrame)
        {
            // The raw frame bytes are passed on unchanged; the processor's Deserialize casts
            // exactly this byte array.
            _notificationProcessor.Process(rpcFrame.MethodName, rpcFrame.Data);
        }

        public void ForceClose()
        {
            // Closing by hand reuses the error path, so subscribers see OnError with "ForceClose"
            // and then OnClosed, as with any failure.
            OnErrorInternal("ForceClose");
        }
    }
}
